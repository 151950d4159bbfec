using UnityEngine;

public class FullRowGrowEffect : MonoBehaviour
{
	/// <summary>
	/// Both arrays are indexed directly by row, so row must be below their length (4 by default).
	/// </summary>
	public GameObject[] rowEffects = new GameObject[4]; // linked by row (0, 1, 2, 3)
	public GameObject[] dashEffects = new GameObject[4]; // same as above

	public void PrepBadEffects(int column, int row)
	{
		// We need to adjust the z position to be able to put the particle in front of our symbols,
		// so we cannot overwrite the position that easily.
		
		// we should "+1" to get it right, for whatever reason it's not slotted right.
		var originalPos = MonoSingleton<SymbolPositionManager>.Instance.GetPosition(
			SymbolPositionManager.E_CAMERA_SPACE.REELS,
			column,
			row + 1
		);
		// Only x and y come from the symbol position. z is taken from the parent so the effect
		// draws in front of the symbols.
		rowEffects[row].transform.position = new Vector3(originalPos.x, originalPos.y, transform.parent.position.z);  // we should adjust z for correct visibility
	}

	public void PrepDashEffects(int row)
	{
		// We need to adjust the z position to be able to put the particle in front of our symbols,
		// so we cannot overwrite the position that easily.
		
		// we should "+1" to get it right, for whatever reason it's not slotted right.
		var originalPos = MonoSingleton<SymbolPositionManager>.Instance.GetPosition(
			SymbolPositionManager.E_CAMERA_SPACE.REELS,
			0,
			row + 1
		);
		dashEffects[row].transform.position = new Vector3(originalPos.x, originalPos.y, transform.parent.position.z);  // we should adjust z for correct visibility
	}
	
	public void SetBadActive(int row, bool isActive)
	{
		NGUITools.SetActive(rowEffects[row], isActive);
	}
	
	public void SetDashActive(int row, bool isActive)
	{
		NGUITools.SetActive(dashEffects[row], isActive);
	}

	public void SetAllActive(bool isActive)
	{
		// Loops over rowEffects' length, so dashEffects must be at least as long.
		for (int i = 0; i < rowEffects.Length; i++)
		{
			SetBadActive(i, isActive);
			SetDashActive(i, isActive);

		}
	}
}
