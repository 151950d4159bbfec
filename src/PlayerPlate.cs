/*
 * Shows one winner's rank, name and avatar on a plate.
 */
using UnityEngine;

public class PlayerPlate : MonoBehaviour
{
#region Inspector_Variables
    [SerializeField] UILabel indexLabel;
    [SerializeField] UILabel playerNameLabel;
    [SerializeField] UISprite avatarLogo;
#endregion

    void Awake()
    {
        avatarLogo.atlas = AvatarAtlasLoader.Instance.AvatarsAtlas;
    }

    public void SetProfileData(PlayerRank pData)
    {
        this.gameObject.SetActive(true);
        // Rank 3 is shown as 3 followed by a period.
        indexLabel.text = pData.Index.ToString() + ".";
        playerNameLabel.text = pData.PlayerName;
        avatarLogo.spriteName = pData.AvatarName;

        // An avatar name containing fb is replaced by a profile picture whose key is the name
        // after its first three characters; any other name goes back to the atlas sprite.
        if (pData.AvatarName.Contains("fb"))
        {
            // Get Profile Pic 
            string keyId = pData.AvatarName.Substring (3); 
            FacebookPlugin.ReplaceAvatarWithProfilePic (avatarLogo, keyId);
        }
		else
			FacebookPlugin.RevertProfilePicToAvatar (avatarLogo);
    }
}
