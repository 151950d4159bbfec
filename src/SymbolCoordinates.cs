/// <summary>A reel cell.</summary>
public class SymbolCoordinates
{
	public readonly int reel;
	public readonly int row;

	/// <summary>
	/// Both values are kept as given; nothing checks their range.
	/// </summary>
	public SymbolCoordinates(int reel, int row)
	{
		this.reel = reel;
		this.row = row;
	}
}
