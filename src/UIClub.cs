/// <summary>The clubs' interface helpers.</summary>
public static class UIClub
{
	/// <summary>The ordinal suffix of a place.</summary>
	public static string GetOrdinal(int place)
	{
		return Ordinal.AddOrdinal(place);
	}
}
