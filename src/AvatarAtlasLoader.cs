using UnityEngine;

/// <summary>The players' avatars: their atlas, and an avatar's sprite by its number.</summary>
public class AvatarAtlasLoader : MonoSingleton<AvatarAtlasLoader>
{
	public UIAtlas AvatarsAtlas;

	/// <summary>The atlas's sprite of that number; a number past them is a Facebook id, named "fb_" and the id.</summary>
	public string GetSpriteFromIndex(decimal index)
	{
		BetterList<string> sprites = AvatarsAtlas.GetListOfSprites();
		return index >= 0 && index < sprites.size ? sprites[(int)index] : "fb_" + index;
	}
}
