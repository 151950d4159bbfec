/*
 * Tests for small visual and logging components, each built alone with SceneBuilder or
 * AddComponent and run with Engine time. They cover UV scrolling whether the object is shown or
 * hidden, a badge anchored over a world object, a particle blast on a delay, a popup effect, and
 * Logger forwarding to the captured log.
 */
using System;
using UnityEngine;
using Xunit;

public class EffectTests : GameTest
{
	[Fact]
	public void ScrollUVMovesTheOffsetWhileShownAndKeepsCountingWhileHidden()
	{
		ScrollUV scroll = new GameObject("water").AddComponent<ScrollUV>();
		Material material = scroll.renderer.sharedMaterials[0];
		Engine.Run(1f);
		// One second scrolls the offset by one unit. While the renderer is hidden, the counting
		// goes on, so the first frame shown again reads 2.02 on y, the hidden second included.
		Assert.Equal(1f, material.GetTextureOffset("_MainTex").x, 3);
		scroll.renderer.enabled = false;
		Engine.Run(1f);
		Assert.Equal(1f, material.GetTextureOffset("_MainTex").y, 3);
		scroll.renderer.enabled = true;
		Engine.Frame();
		Assert.Equal(2.02f, material.GetTextureOffset("_MainTex").y, 3);
	}

	/// <summary>
	/// Builds a world camera five units high with a target at (2, 1, 10), and a badge under a UI
	/// camera. doOnce and withTarget select the case being tested.
	/// </summary>
	WorldToScreenSpaceAnchor Anchor(bool doOnce, bool withTarget)
	{
		SceneBuilder scene = new SceneBuilder();
		Camera world = scene.Add<Camera>("World");
		world.orthographicSize = 5f;
		Transform target = scene.Add("World/Target").transform;
		target.localPosition = new Vector3(2f, 1f, 10f);
		WorldToScreenSpaceAnchor anchor = scene.Add<WorldToScreenSpaceAnchor>("UI/Badge");
		anchor.screenCamera = scene.Add<Camera>("UI");
		anchor.worldCamera = world;
		anchor.anchorTo = withTarget ? target : null;
		anchor.doOnce = doOnce;
		scene.Done();
		return anchor;
	}

	[Fact]
	public void WorldToScreenSpaceAnchorPlacesTheObjectOverItsTarget()
	{
		WorldToScreenSpaceAnchor anchor = Anchor(true, true);
		Engine.Frame();
		// (2, 1) under a camera 5 high is (784, 432) on a 1280x720 screen: (0.4, 0.2) under a camera 1 high.
		Assert.Equal(new Vector3(0.4f, 0.2f, 10f), anchor.transform.position);
		// With doOnce set, moving the target later leaves the badge where it was first placed.
		At("World/Target").transform.localPosition = new Vector3(0f, 0f, 10f);
		Engine.Run(0.5f);
		Assert.Equal(new Vector3(0.4f, 0.2f, 10f), anchor.transform.position);

		// Reset clears the scene before the next case is built.
		Engine.Reset();
		WorldToScreenSpaceAnchor follower = Anchor(false, true);
		Engine.Frame();
		At("World/Target").transform.localPosition = new Vector3(0f, 0f, 10f);
		Engine.Frame();
		// Without doOnce, the badge follows the target to the centre on the next frame.
		Assert.Equal(new Vector3(0f, 0f, 10f), follower.transform.position);

		Engine.Reset();
		WorldToScreenSpaceAnchor idle = Anchor(false, false);
		Engine.Run(0.1f);
		// With no target, the badge stays at zero and nothing is logged.
		Assert.Equal(Vector3.zero, idle.transform.position);
		Assert.Empty(log);
	}

	[Fact]
	public void FiveOfAKindBlastsAfterItsDelayAndClearsWhenHidden()
	{
		SceneBuilder scene = new SceneBuilder();
		FiveOfAKind five = scene.Add<FiveOfAKind>("FiveOfAKind");
		scene.Done();
		// The blast fires between 0.4 and 0.46 seconds after the start.
		Engine.Run(0.4f);
		Assert.Equal(0, five.blast.particleCount);
		Engine.Run(0.06f);
		Assert.Equal(1, five.blast.particleCount);
		// Deactivating the object clears its particles at once.
		five.gameObject.SetActive(false);
		Assert.Equal(0, five.blast.particleCount);
	}

	[Fact]
	public void WildReSpinPopupShowsItsEffect()
	{
		SceneBuilder scene = new SceneBuilder();
		WildReSpinPopup popup = scene.Add<WildReSpinPopup>("WildReSpin");
		popup.effectRoot = scene.Add("WildReSpin/Effect");
		scene.Hide("WildReSpin/Effect");
		scene.Done();
		Assert.False(popup.effectRoot.activeSelf);
		popup.showEffect();
		Assert.True(popup.effectRoot.activeInHierarchy);
	}

	[Fact]
	public void LoggerReachesDebugWhileEnabledAndSwallowsItsOwnFaults()
	{
		Logger.Log("spin");
		Logger.Warn("low");
		Logger.Exception(new InvalidOperationException("bad"));
		// Logging null does not throw; the fault is logged as a NullReferenceException.
		Logger.Log(null);
		Assert.Equal(new[] { "Log: spin", "Warning: low", "Exception: InvalidOperationException: bad" }, log.GetRange(0, 3));
		Assert.StartsWith("Exception: NullReferenceException", log[3]);
		// While Logger is disabled, all three calls are dropped, so the count stays at 4.
		Logger.Setup(false);
		Logger.Log("quiet");
		Logger.Warn("quiet");
		Logger.Exception(new Exception("quiet"));
		Logger.Setup(true);
		Assert.Equal(4, log.Count);
	}
}
