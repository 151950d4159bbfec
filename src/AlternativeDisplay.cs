using UnityEngine;

/// <summary>Shows one of two looks of a window: the usual one or the alternative.</summary>
public class AlternativeDisplay : MonoBehaviour
{
	public GameObject usual;
	public GameObject alternative;

	public void ShowAlternative(bool showAlternative)
	{
		NGUITools.SetActive(usual, !showAlternative);
		NGUITools.SetActive(alternative, showAlternative);
	}
}
