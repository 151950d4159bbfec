/*
 * Re-sorts an item's widgets in a carousel by how close the item is horizontally to the carousel's
 * center. Start caches the widgets when doSubWidgetFetch is set, along with each one's authored
 * depth and bounds two below and two above. Every FixedUpdate computes progress from the
 * horizontal offset and sets each widget to its upper, authored or lower depth.
 */
using UnityEngine;

public class UICarouselItemRendering : MonoBehaviour
{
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
	
	void Start()
	{
		if (_carousel == null)
		{
			// Falls back to any carousel under this object's root when none has been assigned
			// through the property setter.
			_carousel = transform.root.GetComponentInChildren<UICarousel>();
		}

		
		
		
		if (doSubPanelFetch)
		{
			uiPanels = GetComponentsInChildren<UIPanel>(true);
		}
		
		
		if (doSubWidgetFetch)
		{
			if (targets == null || targets.Length < 1)
			{
				targets = GetComponentsInChildren<UIWidget>(true);
			}
			targetsLength = targets.Length;

			if (targetsLength > 0)
			{
				depths = new int[targetsLength];
				minDepth = new int[targetsLength];
				maxDepth = new int[targetsLength];
				
				for (int i = 0; i < depths.Length; i++)
				{
					int authoredDepth = targets[i].depth;
					depths[i] = authoredDepth;
					minDepth[i] = authoredDepth - 2;
					maxDepth[i] = authoredDepth + 2;
				}
			}
		}


	}
	
	void FixedUpdate()
	{
		CalculateRotation();
	}
	
	UIWidget[] targets;
	
	//used to track original widget depth
	int[] depths;
	//used to track min/max depth
	int[] minDepth;
	int[] maxDepth;
	
	int targetsLength;
	
	
	UIPanel parentPanelForAlpha;
	[Tooltip("Get Subpanels, to do alpha on subpanels too!)")]
	public bool doSubPanelFetch = false;
	
	[Tooltip("Optimize if you are not using sorting depth ( must be true if you are doing depth sort!)")]
	public bool doSubWidgetFetch = true;
	UIPanel[] uiPanels;
	
	private float relativeXPosition;
	private float progress;
	int i;
	
	private void CalculateRotation()
	{
		if (!_carousel.alphaFading && !_carousel.sortDepth)
		{
			return;
		}
		
		// Zero when widget fetching is off or no widgets were found.
		if (targetsLength == 0)
		{
			return;
		}
		
		relativeXPosition = carousel.transform.position.x - transform.position.x;
		// Example: with alphaTransparency 1, radius 10 and alphaFocus 2, an offset of 2 gives 1 -
		// 2/8 = 0.75, so maximum depth; 4 gives 0.5, authored depth; 8 gives 0, minimum depth.
		progress = (carousel.alphaTransparency - Mathf.Abs(relativeXPosition / (carousel.radius - carousel.alphaFocus)));		
		SetVisibility();
	}
	
	void SetVisibility()
	{
		if (_carousel.sortDepth)
		{
			for (i = 0; i < targetsLength; i++)
			{
				if (progress >= 0.75f)
				{
					targets[i].depth = maxDepth[i];
				}
				else if (progress < 0.75f && progress >= 0.25f)
				{
					targets[i].depth = depths[i];
				}
				else
				{
					targets[i].depth = minDepth[i];
				}
			}
		}
	}
}
