using UnityEngine;

/// <summary>How long the reels spin: the base time, the step between the first reels, and the random steps after them.</summary>
public class ReelAnimationConfiguration : MonoBehaviour
{
	public float spinTime = 1f;
	public float spinTimeIncrement = 0.2f;
	public float[] normalSpinTimeIncrements = { 0.2f, 0.25f, 0.3f };
	public float[] scatterSpinTimeIncrements = { 0.8f, 1f, 1.2f };
}
