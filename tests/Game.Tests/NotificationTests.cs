/*
 * Checks the notification center's name-based dispatch to MonoBehaviour observers and the two
 * singleton bases. Listener's private methods are the handlers: one takes the Notification, one
 * takes nothing, and one is an enumerator that waits half a second.
 */
using System.Collections;
using UnityEngine;
using Xunit;

public class NotificationTests : GameTest
{
	class Listener : MonoBehaviour
	{
		public Notification received;
		public int plain;
		public bool later;

		void WithNote(Notification note)
		{
			received = note;
		}

		void Plain()
		{
			plain++;
		}

		IEnumerator Later()
		{
			yield return new WaitForSeconds(0.5f);
			later = true;
		}
	}

	class Box : MonoSingleton<Box>
	{
	}

	class Made : MonoSingletonSelfGenerating<Made>
	{
	}

	[Fact]
	public void PostsReachPrivateHandlersWithOrWithoutTheNotification()
	{
		Listener listener = new GameObject("listener").AddComponent<Listener>();
		Listener sender = new GameObject("sender").AddComponent<Listener>();
		NotificationCenter.DefaultCenter.AddObserver(listener, "WithNote");
		NotificationCenter.DefaultCenter.AddObserver(listener, "Plain");
		NotificationCenter.DefaultCenter.PostNotification(sender, "WithNote", new Hashtable { { "k", 1 } });
		// A plain post with a null sender and no data still reaches the handler that takes no
		// argument.
		NotificationCenter.DefaultCenter.PostNotification(null, "Plain");
		Assert.Same(sender, listener.received.sender);
		Assert.Equal(1, listener.received.data["k"]);
		Assert.Equal(1, listener.plain);
		NotificationCenter.DefaultCenter.RemoveObserver(listener, "Plain");
		// Once removed, the observer no longer receives the post, so the count stays at 1.
		NotificationCenter.DefaultCenter.PostNotification(null, "Plain");
		Assert.Equal(1, listener.plain);
	}

	[Fact]
	public void AnEnumeratorHandlerRunsAsACoroutineAndDestroyedObserversAreSkipped()
	{
		Listener listener = new GameObject("listener").AddComponent<Listener>();
		Listener gone = new GameObject("gone").AddComponent<Listener>();
		NotificationCenter.DefaultCenter.AddObserver(listener, "Later");
		NotificationCenter.DefaultCenter.AddObserver(gone, "Plain");
		NotificationCenter.DefaultCenter.PostNotification(null, "Later");
		// 0.4 s is before the coroutine's half-second wait ends, and 0.2 s more is past it.
		Engine.Run(0.4f);
		Assert.False(listener.later);
		Engine.Run(0.2f);
		Assert.True(listener.later);
		// The destroyed observer is still registered; the post must skip it without logging an
		// exception.
		Object.DestroyImmediate(gone.gameObject);
		NotificationCenter.DefaultCenter.PostNotification(null, "Plain");
		Assert.Equal(0, gone.plain);
		Assert.DoesNotContain(log, l => l.StartsWith("Exception"));
	}

	[Fact]
	public void SingletonsAreFoundOnceTheyExistOrMadeWhenSelfGenerating()
	{
		// A plain singleton is null until its component exists; a self-generating one creates a
		// GameObject named Made on first access and returns it after.
		Assert.Null(Box.Instance);
		Box box = new GameObject("box").AddComponent<Box>();
		Assert.Same(box, Box.Instance);
		Assert.Null(GameObject.Find("Made"));
		Made made = Made.Instance;
		Assert.NotNull(made);
		Assert.Same(made, GameObject.Find("Made").GetComponent<Made>());
		Assert.Same(made, Made.Instance);
	}
}
