using UnityEngine;

namespace ReelFX
{
	/// <summary>A reel effect, shown while its object is on, over its reel.</summary>
	public abstract class ReelFXEffect : MonoBehaviour
	{
		public int reel;
	}
}
