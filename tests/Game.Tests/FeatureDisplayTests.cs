/*
 * Builds each display part on a bare GameObject, outside any loaded scene, and drives it with
 * Engine.Run and Engine.Frame. Positions, values and active flags are checked at set times. The
 * GameTest base resets the engine and clock first, so these times count from zero. The last test
 * builds a small hierarchy with SceneBuilder and checks how Instantiate wires the copy's
 * references.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The small parts the machines' displays are made of: tweens, grids, lights, shakes, anchors, and copies of effects.</summary>
public class FeatureDisplayTests : GameTest
{
	/// <summary>
	/// Target whose float and int properties the tween sets by name.
	/// </summary>
	class Tweened : MonoBehaviour
	{
		public float size { get; set; }
		public int count { get; set; }
	}

	[Fact]
	public void GoTweensNamedFloatAndIntPropertiesOverTimeAndCallsBackOnUpdateAndCompletion()
	{
		Tweened target = new GameObject("tweened").AddComponent<Tweened>();
		target.size = 1f;
		List<float> updates = new List<float>();
		int completed = 0;
		// Linear over one second, from 1 to 3 and from 0 to 10, so at half time size is near 2 and
		// count near 5.
		Go.to(target, 1f, new GoTweenConfig().floatProp("size", 3f).intProp("count", 10).onUpdate(t => updates.Add(target.size)).onComplete(t => completed++));
		Engine.Run(0.5f);
		Assert.InRange(target.size, 1.9f, 2.1f);
		Assert.InRange(target.count, 4, 6);
		Assert.Equal(0, completed);
		Engine.Run(0.6f);
		Assert.Equal(3f, target.size);
		Assert.Equal(10, target.count);
		Assert.Equal(1, completed);
		// The value 3 first appears in the last recorded update, so onUpdate stops once the tween
		// reaches its end; onComplete fires once even as time runs on.
		Assert.Equal(updates.Count, updates.FindIndex(size => size == 3f) + 1);
		Engine.Run(0.5f);
		Assert.Equal(1, completed);

		// An eased tween runs ahead of a linear one at first; killing it stops it where it is.
		target.size = 0f;
		Go.to(target, 1f, new GoTweenConfig().floatProp("size", 1f).setEaseType(GoEaseType.CircOut));
		Engine.Run(0.2f);
		// At 20% of the time, CircOut is already past half the distance, where a linear tween
		// would be at 0.2.
		Assert.True(target.size > 0.5f, target.size.ToString());
		Go.killAllTweensWithTarget(target);
		float stopped = target.size;
		Engine.Run(1f);
		Assert.Equal(stopped, target.size);
	}

	[Fact]
	public void UIRadialGridSpacesItsActiveChildrenEvenlyOnACircle()
	{
		UIRadialGrid grid = new GameObject("grid").AddComponent<UIRadialGrid>();
		grid.radius = 100f;
		for (int i = 0; i < 5; i++)
			new GameObject("child" + i).transform.SetParent(grid.transform, false);
		// The inactive child takes no slot, so the four active ones share the circle, 90 degrees
		// apart at radius 100.
		grid.transform.GetChild(1).gameObject.SetActive(false);
		grid.Reposition();
		// Four active children: at the top, then clockwise a quarter turn apart.
		Vector3[] expected = { new Vector3(0f, 100f, 0f), new Vector3(100f, 0f, 0f), new Vector3(0f, -100f, 0f), new Vector3(-100f, 0f, 0f) };
		int[] active = { 0, 2, 3, 4 };
		for (int i = 0; i < 4; i++)
			Assert.True((grid.transform.GetChild(active[i]).localPosition - expected[i]).magnitude < 0.01f);
	}

	[Fact]
	public void LightEffectsSwitchAllLightsAndBlinkThemInTurnUntilStopped()
	{
		LightEffects lights = new GameObject("lights").AddComponent<LightEffects>();
		lights.lights = new GameObject[4];
		for (int i = 0; i < 4; i++)
			(lights.lights[i] = new GameObject("light" + i)).transform.SetParent(lights.transform, false);
		lights.SetAllLights(false);
		Assert.All(lights.lights, light => Assert.False(light.activeSelf));
		lights.SetAllLights(true);
		Assert.All(lights.lights, light => Assert.True(light.activeSelf));
		lights.Idle1();
		Assert.True(lights.Animating);
		// Idle1 alternates the odd and even lights about every quarter second: after 0.26 s the
		// odd ones are on, and after another 0.25 s the even ones.
		Engine.Run(0.26f);
		Assert.Equal(new[] { false, true, false, true }, Array.ConvertAll(lights.lights, light => light.activeSelf));
		Engine.Run(0.25f);
		Assert.Equal(new[] { true, false, true, false }, Array.ConvertAll(lights.lights, light => light.activeSelf));
		// Stopping freezes the current pattern instead of resetting the lights, as the second
		// later check shows.
		lights.ForceStopAllAnimations();
		Assert.False(lights.Animating);
		Engine.Run(1f);
		Assert.Equal(new[] { true, false, true, false }, Array.ConvertAll(lights.lights, light => light.activeSelf));
	}

	[Fact]
	public void ShakeMovesTheObjectAboutItsPlaceForAWhileAndPutsItBack()
	{
		shake shaker = new GameObject("shaker").AddComponent<shake>();
		shaker.transform.localPosition = new Vector3(5f, 5f, 0f);
		shaker.Shake();
		Engine.Run(0.1f);
		Assert.True(shaker.IsShaking);
		Assert.NotEqual(new Vector3(5f, 5f, 0f), shaker.transform.localPosition);
		// While shaking, the offset from the resting place stays within 1.5 times the shake's
		// magnitude.
		Assert.True((shaker.transform.localPosition - new Vector3(5f, 5f, 0f)).magnitude <= shaker.magnitude * 1.5f);
		// Shake leaves a shake going as it is; ShakeNow starts it afresh.
		shaker.Shake();
		// The first shake is over by about 0.55 s, and the position is back exactly at its start.
		Engine.Run(0.45f);
		Assert.False(shaker.IsShaking);
		Assert.Equal(new Vector3(5f, 5f, 0f), shaker.transform.localPosition);
		shaker.ShakeNow();
		Engine.Run(0.3f);
		// The second ShakeNow at 0.3 s restarts the shake, so it is still going 0.6 s after the
		// first call and has ended, position restored, by 0.9 s.
		shaker.ShakeNow();
		Engine.Run(0.3f);
		Assert.True(shaker.IsShaking);
		Engine.Run(0.3f);
		Assert.Equal(new Vector3(5f, 5f, 0f), shaker.transform.localPosition);
	}

	[Fact]
	public void AnchorToSymbolPositionFollowsItsCellWhileEnabled()
	{
		SymbolPositionManager positions = new GameObject("positions").AddComponent<SymbolPositionManager>();
		AnchorToSymbolPosition2D anchor = new GameObject("anchor").AddComponent<AnchorToSymbolPosition2D>();
		anchor.reel = 1;
		anchor.pointIndex = 2;
		// Before the position manager has any cells, AnchorDown leaves the anchor at the origin;
		// after Init and SetItem for reel 1, point 2, it moves there.
		anchor.AnchorDown();
		Assert.Equal(Vector3.zero, anchor.transform.position);
		positions.Init(3, 5);
		positions.SetItem(1, 2, new Vector3(3f, 4f, 0f));
		anchor.AnchorDown();
		Assert.Equal(new Vector3(3f, 4f, 0f), anchor.transform.position);
		positions.SetItem(1, 2, new Vector3(6f, 7f, 0f));
		// While enabled, the anchor follows later changes to its cell each frame; once disabled,
		// it keeps its last position.
		Engine.Frame();
		Assert.Equal(new Vector3(6f, 7f, 0f), anchor.transform.position);
		anchor.enabled = false;
		positions.SetItem(1, 2, Vector3.one);
		Engine.Frame();
		Assert.Equal(new Vector3(6f, 7f, 0f), anchor.transform.position);
	}

	[Fact]
	public void ACopyOfAnObjectGetsItsOwnSerializableParts()
	{
		SceneBuilder scene = new SceneBuilder();
		FlamingPhoenixMiniDisplay display = scene.Add<FlamingPhoenixMiniDisplay>("Mini");
		// The orb's fire effect and sprite are children of the display, so a copy can point them
		// at its own children.
		display.phoenix = new[] { new FlamingPhoenixMiniDisplay.PhoenixOrb { fireEffect = scene.Add<ParticleSystem>("Mini/Orb/Fire"), orbSprite = scene.Add<UISprite>("Mini/Orb") } };
		scene.Done();
		FlamingPhoenixMiniDisplay copy = UnityEngine.Object.Instantiate(display);
		// The copy has its own PhoenixOrb entry, whose references lead to the copy's children;
		// blastEffect, never set, stays null.
		Assert.NotSame(display.phoenix[0], copy.phoenix[0]);
		Assert.Same(copy.transform.Find("Orb/Fire").GetComponent<ParticleSystem>(), copy.phoenix[0].fireEffect);
		Assert.Same(copy.transform.Find("Orb").GetComponent<UISprite>(), copy.phoenix[0].orbSprite);
		Assert.Null(copy.phoenix[0].blastEffect);
	}
}
