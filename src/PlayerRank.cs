using UnityEngine;

public class PlayerRank  {

    /// <summary>
    /// aName is a sprite name in the avatar atlas.
    /// </summary>
    public PlayerRank(int index, string pName, string aName)
    {
        Index = index;
        PlayerName = pName;
        AvatarName = aName;
    }

    public int Index { get; set; }
    public string PlayerName { get; set; }
	public string AvatarName { get; set;}
}
