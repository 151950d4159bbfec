// Stand-in for NGUI's UIButton.
using UnityEngine;

public class UIButton : UIButtonColor
{
	bool mIsEnabled = true;

	/// <summary>
	/// A stored flag that only switches the collider; NGUI's reads its state from the collider and
	/// also redraws the button as disabled.
	/// </summary>
	public bool isEnabled
	{
		get { return mIsEnabled; }
		set
		{
			mIsEnabled = value;
			Collider c = collider;
			if (c != null)
				c.enabled = value;
		}
	}
}
