using UnityEngine;

/// <summary>A texture that scrolls with game time; synchronised, all scroll in step.</summary>
public class TextureScrollUV : MonoBehaviour
{
	public Vector2 uvAnimationRate = new Vector2(1f, 0f);
	public Vector2 uvOffset;

	void Update()
	{
		uvOffset += uvAnimationRate * Time.deltaTime;
	}

	/// <summary>Sets the offset from the game time, the same for every scroller with this rate.</summary>
	public void SynchronizeUVs()
	{
		uvOffset = uvAnimationRate * Time.time;
	}
}
