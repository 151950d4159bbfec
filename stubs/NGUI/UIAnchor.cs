// Stand-in for NGUI's UIAnchor.
using UnityEngine;

/// <summary>
/// Holds a side but, unlike NGUI's anchor, never moves its object.
/// </summary>
public class UIAnchor : MonoBehaviour
{
	public enum Side
	{
		BottomLeft,
		Left,
		TopLeft,
		Top,
		TopRight,
		Right,
		BottomRight,
		Bottom,
		Center,
	}

	public Side side = Side.Center;
}
