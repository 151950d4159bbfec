// Stand-in for NGUI's UISprite.
public class UISprite : UIBasicSprite
{
	public UIAtlas atlas;
	public string spriteName;
}
