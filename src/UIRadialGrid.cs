using UnityEngine;

/// <summary>Lays its active children out evenly on a circle around it, the first at the start angle (degrees, 0 to the right), going clockwise.</summary>
public class UIRadialGrid : MonoBehaviour
{
	public float radius = 150f;
	public float startAngle = 90f;

	void Start()
	{
		Reposition();
	}

	public void Reposition()
	{
		int count = 0;
		for (int i = 0; i < transform.childCount; i++)
		{
			if (transform.GetChild(i).gameObject.activeSelf)
				count++;
		}
		int placed = 0;
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform child = transform.GetChild(i);
			if (!child.gameObject.activeSelf)
				continue;
			float angle = (startAngle - 360f * placed / count) * System.MathF.PI / 180f;
			child.localPosition = new Vector3(System.MathF.Cos(angle) * radius, System.MathF.Sin(angle) * radius, child.localPosition.z);
			placed++;
		}
	}
}
