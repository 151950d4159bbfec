/*
 * Tests for several UI components: each builds a small hierarchy with SceneBuilder and calls Done
 * before using it. It then drives the scene with Engine.Frame, Tap or Run and checks transforms,
 * listeners or scene paths. Set writes component settings by field name.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class UITests : GameTest
{
	[Fact]
	public void UITableFillAreaSpreadsTheChildrenOverTheArea()
	{
		SceneBuilder scene = new SceneBuilder();
		UITableFillArea fill = scene.Add<UITableFillArea>("Table");
		Set(fill, "Area", new Vector2(500f, 300f));
		scene.Add<UISprite>("Table/A");
		scene.Add<UISprite>("Table/B");
		scene.Done();
		UITable table = fill.GetComponent<UITable>();
		// Two 100x100 children count 50 + 50 of each half-size: 400 and 200 left over, shared between two.
		Assert.Equal(new Vector2(200f, 100f).x, table.padding.x);
		Assert.Equal(100f, table.padding.y);
		// Different positions show that the table laid the two children out rather than leaving
		// them on one spot.
		Assert.NotEqual(At("Table/A").transform.localPosition, At("Table/B").transform.localPosition);
	}

	[Fact]
	public void OnAwakeDestroyObjectsRemovesItsTargetsAndItself()
	{
		SceneBuilder scene = new SceneBuilder();
		OnAwakeDestroyObjects cleaner = scene.Add<OnAwakeDestroyObjects>("Cleaner");
		// Debris sits under the cleaner itself, so a target and the cleaner's own object overlap.
		cleaner.targets = new List<Transform> { scene.Add("Old").transform, scene.Add("Cleaner/Debris").transform };
		cleaner.destroyThisObjectOnComplete = true;
		// Keeper asks to destroy itself but gets no targets, and the test expects it to survive
		// the frame.
		scene.Add<OnAwakeDestroyObjects>("Keeper").destroyThisObjectOnComplete = true;
		scene.Done();
		Engine.Frame();
		Assert.Null(Engine.FindPath("Old", false));
		Assert.Null(Engine.FindPath("Cleaner", false));
		Assert.NotNull(Engine.FindPath("Keeper", false));
	}

	[Fact]
	public void OnClickDispatchEventReachesTheListenersOfItsObjectOrAllWhenGlobal()
	{
		SceneBuilder scene = new SceneBuilder();
		OnClickDispatchEvent button = scene.Add<OnClickDispatchEvent>("Button");
		Set(button, "eventName", "OpenStore");
		GameObject other = scene.Add("Other");
		scene.Done();
		List<string> heard = new List<string>();
		button.gameObject.AddEventListener("OpenStore", e => heard.Add("button"));
		other.AddEventListener("OpenStore", e => heard.Add("other"));
		EventExtension.AddGlobalEventListener("OpenStore", e => heard.Add("global"));
		Engine.Tap(button.gameObject);
		// With local left unchanged, only the button's own listener is reached.
		Assert.Equal(new[] { "button" }, heard);
		Set(button, "local", false);
		Engine.Tap(button.gameObject);
		// Once local is false, the tap adds only the global entry, and the listener on Other never
		// fires.
		Assert.Equal(new[] { "button", "global" }, heard);
	}

	[Fact]
	public void MiniGameButtonCollectPostsTheCompletionWithItself()
	{
		SceneBuilder scene = new SceneBuilder();
		MiniGameButtonCollect collect = scene.Add<MiniGameButtonCollect>("Collect");
		Waiter waiter = scene.Add<Waiter>("Game");
		scene.Done();
		// The waiter is registered before the tap so that the posted notification finds it.
		NotificationCenter.DefaultCenter.AddObserver(waiter, "OnMiniGameComplete");
		Engine.Tap(collect.gameObject);
		// Same checks identity, so the sender must be the collect component itself.
		Assert.Same(collect, waiter.sender);
	}

	class Waiter : MonoBehaviour
	{
		public Component sender;

		void OnMiniGameComplete(Notification note)
		{
			sender = note.sender;
		}
	}

	[Fact]
	public void TournamentLabelToggleAlternatesUntilStopped()
	{
		SceneBuilder scene = new SceneBuilder();
		TournamentLabelToggle toggle = scene.Add<TournamentLabelToggle>("Label");
		TweenScale tween = scene.Add<TweenScale>("Label/Money");
		tween.from = Vector3.one;
		tween.to = Vector3.zero;
		tween.duration = 0.2f;
		tween.enabled = false;
		toggle.tweenScales = new[] { tween };
		scene.Done();
		toggle.AlternateRepeated();
		Engine.Run(1f);
		// A second call while alternating is expected to leave the timing checked below unchanged.
		toggle.AlternateRepeated();
		Engine.Run(1.3f);
		// Samples lie two seconds apart and see opposite scales, each well after the 0.2-second
		// tween has ended.
		Assert.Equal(Vector3.zero, tween.transform.localScale);
		Engine.Run(2f);
		Assert.Equal(Vector3.one, tween.transform.localScale);
		Engine.Run(2f);
		Assert.Equal(Vector3.zero, tween.transform.localScale);
		// StopAndReset puts the scale back to one and ends the cycle, and six more seconds bring
		// no further switch.
		toggle.StopAndReset();
		Assert.False(toggle.IsPlaying);
		Engine.Run(6f);
		Assert.Equal(Vector3.one, tween.transform.localScale);
	}
}
