using System;
using UnityEngine;

/// <summary>
/// The lobby's carousel: the machine displays under it stand in a row of spots, and the row scrolls to bring
/// one to the centre. It announces itself through RegisterForCarousel when it starts.
/// </summary>
public class CarouselRecycler : MonoBehaviour
{
	public static event Action<CarouselRecycler> RegisterForCarousel;

	private static CarouselRecycler instance;

	public string carouselID = "default";
	public float spotWidth = 0.5f;

	public bool IsReady { get; private set; }

	public static CarouselRecycler Instance()
	{
		return instance;
	}

	private void Start()
	{
		instance = this;
		if (RegisterForCarousel != null)
		{
			RegisterForCarousel(this);
		}
	}

	/// <summary>Puts the displays into the spots in their order, the first at the start of the row.</summary>
	public void InitStartingObjects()
	{
		int spot = 0;
		foreach (Transform node in transform)
		{
			node.localPosition = new Vector3(spot * spotWidth, 0f, 0f);
			spot++;
		}
		IsReady = true;
	}

	/// <summary>Scrolls the row so that the node stands at the carousel's centre.</summary>
	public void centerOnNode(GameObject node)
	{
		Vector3 position = transform.localPosition;
		transform.localPosition = new Vector3(-node.transform.localPosition.x, position.y, position.z);
	}

	/// <summary>Moves the node into the first spot; the displays that stood before it move up one spot.</summary>
	public void ForceExistingNodeToLeftSideSpot(GameObject node)
	{
		foreach (Transform other in transform)
		{
			if (other.localPosition.x < node.transform.localPosition.x)
			{
				other.localPosition = other.localPosition + new Vector3(spotWidth, 0f, 0f);
			}
		}
		node.transform.localPosition = Vector3.zero;
	}
}
