// Interim: the members of FacebookPlugin (FacebookPlugin.cs, the social issue) that the event winners' plates call, until that
// file builds; this file goes then. As there, the profile picture shows in a texture beside the avatar's sprite, which hides;
// the picture itself is not fetched here.
using UnityEngine;

public class FacebookPlugin
{
	public static void ReplaceAvatarWithProfilePic(UISprite avatarSprite, string fbid)
	{
		avatarSprite.enabled = false;
		if (avatarSprite.transform.parent.Find("fbprofilepic") == null)
			new GameObject("fbprofilepic").AddComponent<UITexture>().transform.parent = avatarSprite.transform.parent;
	}

	public static void RevertProfilePicToAvatar(UISprite avatarSprite)
	{
		avatarSprite.enabled = true;
		Transform picture = avatarSprite.transform.parent.Find("fbprofilepic");
		if (picture != null)
			Object.Destroy(picture.gameObject);
	}
}
