// Stand-in for NGUI's UIBasicSprite.
public class UIBasicSprite : UIWidget
{
}
