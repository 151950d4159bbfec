// Stand-in for NGUI's UIPanel.
using UnityEngine;

public class UIPanel : UIRect
{
	public float alpha = 1f;
	public Vector4 clipRange;
}
