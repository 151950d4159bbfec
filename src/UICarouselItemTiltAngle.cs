using UnityEngine;

/// <summary>
/// Yaws an item in proportion to its parent's horizontal offset from the carousel centre.
/// </summary>
public class UICarouselItemTiltAngle : MonoBehaviour {
	private UICarousel _carousel;
	
	public UICarousel carousel
	{
		get
		{
			if (_carousel == null)
			{
				_carousel = GetComponentInParent<UICarousel>();
			}
			return _carousel;
		}
		set
		{
			_carousel = value;
		}
	}
	
	//since this script allows you to disable this script at runtime, we need to keep track of what the last value was, so we can log an error when it changes
	bool lastAdjustTilt;
	
	void Start()
	{
		if (_carousel == null)
		{
			_carousel = carousel;
		}
	}
	
	/// <summary>
	/// lastAdjustTilt is never assigned here, so it stays false, and the error fires only while
	/// adjustTilt is false and differs from it.
	/// </summary>
	void FixedUpdate()
	{
		if (carousel.adjustTilt)
		{
			CalculateRotation();
		}
		else if (carousel.adjustTilt != lastAdjustTilt)
		{
			Debug.LogError("Sorry, can't adjust this at runtime, run again or implement an angle fix here");
		}
	}
	
	void CalculateRotation()
	{
		// An offset of one full radius gives a yaw of -iconTiltAngle, and the item directly at the
		// centre gets zero.
		transform.localRotation = Quaternion.Euler(new Vector3(0, -carousel.iconTiltAngle * ((_carousel.transform.position.x - (transform.parent.position.x)) / carousel.radius), 0));
	}
}
