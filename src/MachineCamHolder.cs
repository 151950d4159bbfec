using UnityEngine;

/// <summary>Sits on the parent of the machine displays and names the camera that draws them.</summary>
public class MachineCamHolder : MonoBehaviour
{
	public Camera cameraThatDrawsItems;
}
