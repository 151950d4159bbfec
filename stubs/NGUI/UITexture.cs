// Stand-in for NGUI's UITexture.
using UnityEngine;

public class UITexture : UIBasicSprite
{
	public Texture mainTexture;
	public Shader shader;
}
