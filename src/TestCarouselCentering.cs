/*
 * Centers recycler on target once each time doCenter is switched on.
 */
using UnityEngine;

public class TestCarouselCentering : MonoBehaviour {
	public bool doCenter = false;
	public GameObject target;
	public CarouselRecycler recycler;
	
	void Update()
	{
		if (doCenter)
		{
			doCenter = false;
			recycler.centerOnNode(target);
		}
	}
}
