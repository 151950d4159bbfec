using UnityEngine;

/// <summary>
/// Padding is recomputed in OnEnable only, so a change to Area or to the children shows up after
/// the component is re-enabled.
/// </summary>
[RequireComponent(typeof(UITable))]
[ExecuteInEditMode]
public class UITableFillArea : MonoBehaviour {

	[SerializeField]
	Vector2 Area;	// Area to fill in NGUI Units

	UITable table;


	// Use this for initialization
	void Awake () {
		table = GetComponent<UITable>();
	}
	
	void OnEnable () {
		table.children.Clear();

		float childsizeX = 0;
		float childsizeY = 0;
		for (int i = 0, e = table.children.Count; i < e; ++i) {
            Transform t = table.children[i];

			// Bounds in Parent coordinates.
			Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(t);

			// Accumulate total width of child objects
			Vector3 localScale = t.localScale;
			bounds.min = Vector3.Scale(bounds.min, localScale);
			bounds.max = Vector3.Scale(bounds.max, localScale);
			// Extents are half-sizes, so the sums hold half of each child's scaled width and
			// height.
			childsizeX += bounds.extents.x;
			childsizeY += bounds.extents.y;

		}

		// Calc difference between Area and child total sizes
		float spaceX = Area.x - childsizeX;
		// Clamped at zero, so children larger than Area get zero padding and are never pulled
		// closer together.
		spaceX = Mathf.Max(0f, spaceX);
		float spaceY = Area.y - childsizeY;
		spaceY = Mathf.Max(0f, spaceY);
		float xoffset = spaceX / table.children.Count;
		float yoffset = spaceY / table.children.Count;

		// Use of padding calculated to make a table fill an area
		table.padding = new Vector2(xoffset, yoffset);
		// Reposition lays the children out again with the new padding.
		table.Reposition();

	}
}
