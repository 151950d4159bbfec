using System;
using UnityEngine;

/// <summary>
/// Runs UpdateLogic and then updateLogic once every framesToSkip frames (every frame for 1 or less).
/// </summary>
public class FrameSkipper : MonoBehaviour
{
	public int framesToSkip = 1;

	public event Action updateLogic;

	private int frameCounter;

	protected virtual void UpdateLogic()
	{
	}

	private void Update()
	{
		frameCounter++;
		if (frameCounter < framesToSkip)
		{
			return;
		}
		frameCounter = 0;
		UpdateLogic();
		if (updateLogic != null)
		{
			updateLogic();
		}
	}
}
