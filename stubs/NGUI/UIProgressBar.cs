// Stand-in for NGUI's UIProgressBar.
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
	[SerializeField] float mValue = 1f;

	public float value
	{
		get { return mValue; }
		// Only clamps; NGUI's also fires onChange and redraws the bar.
		set { mValue = Mathf.Clamp01(value); }
	}
}
