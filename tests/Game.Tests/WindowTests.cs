/*
 * Tests window loading and showing through ConnectionlessPopupManager. GetWindow makes one
 * inactive instance per window type under the manager. EnableWindow shows a window or queues it
 * behind the one already visible.
 */
using UnityEngine;
using Xunit;

/// <summary>A window for the tests: its prefab is the one the engine stand-in makes for prefabs/MonolithWindows/TestWindow.</summary>
public class TestWindow : MonoBehaviour
{
}

public class OtherTestWindow : MonoBehaviour
{
}

public class WindowTests : GameTest
{
	/// <summary>No prefab can be made of an abstract window.</summary>
	abstract class Missing : MonoBehaviour
	{
	}

	[Fact]
	public void AWindowIsLoadedOnceUnderTheManagerInactiveAndNamedAfterItsPrefab()
	{
		StartGame();
		ConnectionlessPopupManager manager = ConnectionlessPopupManager.Instance;
		// Layer 5 goes on the manager's parent so the test can check that a loaded window takes
		// that layer.
		manager.transform.parent.gameObject.layer = 5;
		TestWindow window = ConnectionlessPopupManager.GetWindow<TestWindow>();
		Assert.Same(manager.transform, window.transform.parent);
		Assert.False(window.gameObject.activeSelf);
		Assert.Equal("TestWindow", window.name);
		Assert.Equal(5, window.gameObject.layer);
		Assert.Same(window, ConnectionlessPopupManager.GetWindow<TestWindow>());
		Assert.Single(manager.GetComponentsInChildren<TestWindow>(true));

		// An abstract type has no prefab, so the result is null and the logged error names the
		// nested type as WindowTests+Missing.
		Assert.Null(ConnectionlessPopupManager.GetWindow<Missing>());
		Assert.Contains(log, l => l.StartsWith("Error: CS :: No monolith window prefab found for type WindowTests+Missing"));
	}

	[Fact]
	public void EnabledWindowsQueueByPriorityOrShowAtOnce()
	{
		StartGame();
		TestWindow first = ConnectionlessPopupManager.EnableWindow<TestWindow>(50);
		// The second window is queued while the first is still visible.
		OtherTestWindow second = ConnectionlessPopupManager.EnableWindow<OtherTestWindow>(10);
		Assert.True(first.gameObject.activeSelf);
		Assert.False(second.gameObject.activeSelf);
		first.gameObject.SetActive(false);
		// Hiding the first window lets the queue advance on the next frame.
		Engine.Frame();
		Assert.True(second.gameObject.activeSelf);
		OtherWindowsManager.Instance.ClearQueueAndDisableCurrentWindow();
		Assert.False(second.gameObject.activeSelf);
		// With false as the second argument, the window is expected to be active right away, even
		// with the queue cleared.
		Assert.True(ConnectionlessPopupManager.EnableWindow<TestWindow>(128, false).gameObject.activeSelf);
	}
}
