using UnityEngine;

public class PlayerRank  {

    /// <summary>
    /// avatarName is a sprite name in the avatar atlas.
    /// </summary>
    public PlayerRank(int index, string playerName, string avatarName)
    {
        Index = index;
        PlayerName = playerName;
        AvatarName = avatarName;
    }

    public int Index { get; set; }
    public string PlayerName { get; set; }
	public string AvatarName { get; set;}
}
