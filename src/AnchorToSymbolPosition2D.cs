using UnityEngine;

/// <summary>
/// Keeps the object on a reel cell's place, as the symbol position manager has it: the reel, and the point index
/// counted from the masked row above the top row (the top row being 1). Disabled, it stays where it is.
/// </summary>
public class AnchorToSymbolPosition2D : MonoBehaviour
{
	public int reel;
	public int pointIndex;

	/// <summary>Puts the object on the cell's place now, once the cells have their places.</summary>
	public void AnchorDown()
	{
		SymbolPositionManager positions = MonoSingleton<SymbolPositionManager>.Instance;
		if (positions != null && positions.Has(reel, pointIndex))
			transform.position = positions.GetPosition(SymbolPositionManager.E_CAMERA_SPACE.REELS, reel, pointIndex);
	}

	void LateUpdate()
	{
		AnchorDown();
	}
}
