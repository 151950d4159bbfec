using UnityEngine;

/// <summary>Where each reel cell is on screen (rows counted with the masked row above), for lines and win boxes.</summary>
public class SymbolPositionManager : MonoSingleton<SymbolPositionManager>
{
	public enum E_CAMERA_SPACE
	{
		REELS
	}

	Vector3[,] positions = new Vector3[0, 0];

	public void Init(int columns, int rows)
	{
		positions = new Vector3[columns, rows];
	}

	public void SetItem(int column, int row, Vector3 position)
	{
		positions[column, row] = position;
	}

	/// <summary>Whether the cell has a position yet.</summary>
	public bool Has(int column, int row)
	{
		return column >= 0 && row >= 0 && column < positions.GetLength(0) && row < positions.GetLength(1);
	}

	public Vector3 GetPosition(E_CAMERA_SPACE space, int column, int row)
	{
		return positions[column, row];
	}
}
