/*
 * Holds carousel settings for the Inspector: radius 2, tilt 30, with tilt adjusting and depth
 * sorting on and fading off.
 */
using UnityEngine;

public class UICarousel : MonoBehaviour
{
	public float radius = 2f;
	public float iconTiltAngle = 30f;
	public bool adjustTilt = true;
	public bool sortDepth = true;
	public bool alphaFading = false;
	public float alphaFocus = 1f;
	public float alphaTransparency = 1f;
}
