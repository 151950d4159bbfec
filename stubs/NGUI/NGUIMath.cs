// Stand-in for NGUI's NGUIMath.
using UnityEngine;

public static class NGUIMath
{
	public static Bounds CalculateRelativeWidgetBounds(Transform t)
	{
		UIWidget[] widgets = t.GetComponentsInChildren<UIWidget>();
		Bounds bounds = new Bounds(Vector3.zero, Vector3.zero);
		bool first = true;
		foreach (UIWidget w in widgets)
		{
			for (int corner = 0; corner < 4; corner++)
			{
				// Corners assume a centred pivot; NGUI measures each widget from its own pivot.
				Vector3 p = new Vector3(((corner & 1) == 0 ? -0.5f : 0.5f) * w.width, ((corner & 2) == 0 ? -0.5f : 0.5f) * w.height, 0f);
				for (Transform c = w.transform; c != t && c != null; c = c.parent)
					p = c.localRotation * Vector3.Scale(c.localScale, p) + c.localPosition;
				if (first)
					bounds = new Bounds(p, Vector3.zero);
				else
					bounds.Encapsulate(p);
				first = false;
			}
		}
		return bounds;
	}
}
