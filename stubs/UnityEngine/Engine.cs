// Stand-in for Unity's player loop: the loaded scenes, messages, coroutines, invokes, destruction and level loading.
// The host and the tests drive it: Reset, Frame/Run, LoadLevel through SceneBuilder, Tap and FindPath.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public const float FrameTime = 0.02f;
		internal static readonly List<GameObject> roots = new List<GameObject>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly List<Object> doomed = new List<Object>();
		static readonly List<KeyValuePair<string, bool>> levelsToLoad = new List<KeyValuePair<string, bool>>();
		static readonly Dictionary<string, int> levelIndexes = new Dictionary<string, int>();
		static readonly Dictionary<string, MethodInfo[]> methods = new Dictionary<string, MethodInfo[]>();
		static int frame;
		internal static bool MakingAssets;

		/// <summary>Builds the named scene's objects into the current scene; false when there is no such scene.</summary>
		public static Func<string, bool> SceneBuilder;

		class Invocation
		{
			public MonoBehaviour owner;
			public string method;
			public float due;
			public float repeat;
		}

		/// <summary>Unloads everything and sets the clock back to zero.</summary>
		public static void Reset()
		{
			foreach (GameObject go in roots.ToList())
				go.DestroyNow();
			roots.Clear();
			coroutines.Clear();
			invokes.Clear();
			doomed.Clear();
			levelsToLoad.Clear();
			Resources.Unload();
			GUI.lastDrawn.Clear();
			GUI.pressed = null;
			Time.time = 0f;
			Time.deltaTime = 0f;
			frame = 0;
			Application.loadedLevelName = null;
		}

		/// <summary>Runs frames for the given game time.</summary>
		public static void Run(float seconds)
		{
			int frames = (int)Math.Round(seconds / FrameTime);
			for (int i = 0; i < frames; i++)
				Frame();
		}

		/// <summary>
		/// Unlike Unity, FixedUpdate runs exactly once per frame and deltaTime is always 0.02, so
		/// fixed time and frame time never drift apart; Unity runs FixedUpdate zero or more times
		/// per frame on its own step.
		/// </summary>
		public static void Frame()
		{
			DestroyDoomed();
			frame++;
			Time.deltaTime = FrameTime;
			Time.time = (float)(frame * (double)FrameTime);
			List<Behaviour> live = Behaviours();
			foreach (Behaviour b in live)
			{
				if (Runs(b) && !b.started)
				{
					b.started = true;
					Send(b, "Start", null, false);
				}
			}
			foreach (Behaviour b in live)
			{
				if (Runs(b))
					Send(b, "FixedUpdate", null, false);
			}
			foreach (Behaviour b in live)
			{
				if (Runs(b) && b.started)
					Send(b, "Update", null, false);
			}
			RunInvokes();
			ResumeCoroutines(false);
			foreach (Behaviour b in Behaviours())
			{
				if (Runs(b) && b.started)
					Send(b, "LateUpdate", null, false);
			}
			GUI.drawn = new List<string>();
			// OnGUI is sent once per frame here, while Unity sends it at least once for a layout
			// event and once for a repaint event each frame.
			foreach (Behaviour b in Behaviours())
			{
				if (Runs(b))
					Send(b, "OnGUI", null, false);
			}
			GUI.lastDrawn = GUI.drawn;
			ResumeCoroutines(true);
			EndOfFrame();
		}

		static bool Runs(Behaviour b)
		{
			return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;
		}

		static List<Behaviour> Behaviours()
		{
			return SceneObjects(false).SelectMany(g => g.components).OfType<Behaviour>().ToList();
		}

		static void DestroyDoomed()
		{
			foreach (Object d in doomed.ToList())
			{
				doomed.Remove(d);
				if (d)
					d.DestroyNow();
			}
		}

		static void EndOfFrame()
		{
			DestroyDoomed();
			while (levelsToLoad.Count > 0)
			{
				KeyValuePair<string, bool> level = levelsToLoad[0];
				levelsToLoad.RemoveAt(0);
				LoadLevel(level.Key, level.Value);
			}
		}

		internal static void ScheduleDestroy(Object obj)
		{
			doomed.Add(obj);
		}

		internal static void QueueLevel(string name, bool additive)
		{
			levelsToLoad.Add(new KeyValuePair<string, bool>(name, additive));
		}

		/// <summary>Loads a scene at once: without additive, every loaded object goes first.</summary>
		public static bool LoadLevel(string name, bool additive)
		{
			if (!additive)
			{
				foreach (GameObject go in roots.Where(r => !r.keepOnLoad).ToList())
					go.DestroyNow();
				Application.loadedLevelName = name;
			}
			// Unlike Unity, which passes the scene's build-settings index to OnLevelWasLoaded, the
			// index here is the order in which names were first loaded, and a name gets one even
			// when the load fails: loading A, then B, then A again gives 0, 1, 0.
			if (!levelIndexes.ContainsKey(name))
				levelIndexes[name] = levelIndexes.Count;
			if (SceneBuilder == null || !SceneBuilder(name))
			{
				Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
				return false;
			}
			foreach (GameObject go in SceneObjects(true).ToList())
			{
				foreach (Component c in go.components.ToArray())
					Send(c, "OnLevelWasLoaded", levelIndexes[name], true);
			}
			return true;
		}

		/// <summary>The game is closing: every object hears OnApplicationQuit.</summary>
		public static void Quit()
		{
			foreach (GameObject go in SceneObjects(true).ToList())
			{
				foreach (Component c in go.components.ToArray())
					Send(c, "OnApplicationQuit", null, false);
			}
		}

		// ---- the objects of the loaded scenes ----

		internal static IEnumerable<GameObject> Subtree(GameObject go, bool includeInactive)
		{
			if (!includeInactive && !go.activeInHierarchy)
				yield break;
			yield return go;
			foreach (Transform child in go.transform.children.ToArray())
			{
				foreach (GameObject g in Subtree(child.gameObject, includeInactive))
					yield return g;
			}
		}

		internal static IEnumerable<GameObject> SceneObjects(bool includeInactive)
		{
			return roots.ToArray().SelectMany(r => Subtree(r, includeInactive));
		}

		internal static IEnumerable<Object> FindObjects(Type type)
		{
			if (type == typeof(GameObject))
				return SceneObjects(false).Cast<Object>();
			return SceneObjects(false).SelectMany(g => g.components).Where(c => type.IsInstanceOfType(c) && !c.destroyed).Cast<Object>();
		}

		/// <summary>The loaded object at a path of names joined by '/' from a root.</summary>
		public static GameObject FindPath(string path, bool activeOnly)
		{
			string[] parts = path.Trim('/').Split(new[] { '/' }, 2);
			foreach (GameObject root in roots.ToArray())
			{
				if (root.name != parts[0] || (activeOnly && !root.activeInHierarchy))
					continue;
				Transform t = parts.Length == 1 ? root.transform : root.transform.Find(parts[1]);
				if (t != null && (!activeOnly || t.gameObject.activeInHierarchy))
					return t.gameObject;
			}
			return null;
		}

		public static IList<GameObject> Roots
		{
			get { return roots.AsReadOnly(); }
		}

		/// <summary>A tap as NGUI delivers it: OnPress(true), OnPress(false), then OnClick, with event listeners last.</summary>
		public static bool Tap(GameObject go)
		{
			if (go == null || !go.activeInHierarchy)
				return false;
			Collider col = go.GetComponent<Collider>();
			if (col != null && !col.enabled)
				return false;
			go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
			go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
			foreach (Component c in go.components.OrderBy(c => c.GetType().Name == "UIEventListener").ToArray())
			{
				if (go.activeInHierarchy)
					Send(c, "OnClick", null, false);
			}
			return true;
		}

		/// <summary>What the scripts' OnGUI laid out in the last frame.</summary>
		public static IList<string> Gui
		{
			get { return GUI.lastDrawn.AsReadOnly(); }
		}

		/// <summary>Presses the IMGUI button with that text in the next frame; false when the last frame drew none.</summary>
		public static bool PressGuiButton(string text)
		{
			if (!GUI.lastDrawn.Contains("button " + text))
				return false;
			GUI.pressed = text;
			return true;
		}

		// ---- activation and destruction ----

		internal static void Awaken(Component c)
		{
			if (!c.awoken)
			{
				c.awoken = true;
				Send(c, "Awake", null, false);
			}
			Behaviour b = c as Behaviour;
			if (b != null && b.enabled && !b.enableSent && !b.destroyed && b.gameObject.activeInHierarchy)
			{
				b.enableSent = true;
				Send(b, "OnEnable", null, false);
			}
		}

		internal static void Disable(Component c)
		{
			if (c.enableSent)
			{
				c.enableSent = false;
				Send(c, "OnDisable", null, false);
			}
		}

		internal static void ChangeActivation(GameObject go, bool active)
		{
			foreach (GameObject g in Subtree(go, true).ToList())
			{
				if (g.activeInHierarchy != active)
					continue;
				foreach (Component c in g.components.ToArray())
				{
					if (c.destroyed || g.activeInHierarchy != active)
						continue;
					if (active)
						Awaken(c);
					else
					{
						Disable(c);
						StopCoroutines(c as MonoBehaviour);
					}
				}
			}
		}

		internal static void DestroyGameObject(GameObject go)
		{
			if (go.destroyed)
				return;
			List<GameObject> all = Subtree(go, true).ToList();
			foreach (GameObject g in all)
			{
				foreach (Component c in g.components.ToArray())
					Disable(c);
			}
			foreach (GameObject g in all)
			{
				foreach (Component c in g.components.ToArray())
					Finish(c);
				g.destroyed = true;
			}
			Transform parent = go.transform.parent;
			if (parent != null)
				parent.children.Remove(go.transform);
			roots.Remove(go);
		}

		internal static void DestroyComponent(Component c)
		{
			if (c.destroyed)
				return;
			if (c is Transform)
			{
				c.gameObject.DestroyNow();
				return;
			}
			Disable(c);
			Finish(c);
			c.gameObject.components.Remove(c);
		}

		static void Finish(Component c)
		{
			if (c.awoken && !c.destroyed)
				Send(c, "OnDestroy", null, false);
			c.destroyed = true;
			StopCoroutines(c as MonoBehaviour);
			invokes.RemoveAll(i => i.owner == (object)c);
		}

		// ---- messages ----

		static MethodInfo[] Methods(Type type, string name)
		{
			string key = type.FullName + ":" + name;
			MethodInfo[] found;
			if (methods.TryGetValue(key, out found))
				return found;
			found = new MethodInfo[0];
			for (Type t = type; t != null && t != typeof(Component); t = t.BaseType)
			{
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(m => m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1).ToArray();
				if (found.Length > 0)
					break;
			}
			methods[key] = found;
			return found;
		}

		/// <summary>Calls the method of that name on the component, at any access level; false when it has none.</summary>
		public static bool Send(Component c, string name, object value, bool hasValue)
		{
			MethodInfo[] candidates = Methods(c.GetType(), name);
			if (candidates.Length == 0)
				return false;
			object result = Call(c, candidates, value, hasValue, name);
			IEnumerator routine = result as IEnumerator;
			MonoBehaviour mb = c as MonoBehaviour;
			if (routine != null && mb != null && mb.gameObject.activeInHierarchy)
				StartCoroutine(mb, routine);
			return true;
		}

		internal static object Call(Component c, string name, object value, bool hasValue)
		{
			return Call(c, Methods(c.GetType(), name), value, hasValue, name);
		}

		static object Call(Component c, MethodInfo[] candidates, object value, bool hasValue, string name)
		{
			MethodInfo m = null;
			if (hasValue)
				m = candidates.FirstOrDefault(x => x.GetParameters().Length == 1 && (value == null ? !x.GetParameters()[0].ParameterType.IsValueType : x.GetParameters()[0].ParameterType.IsInstanceOfType(value)));
			if (m == null)
				m = candidates.FirstOrDefault(x => x.GetParameters().Length == 0);
			if (m == null)
				m = candidates.FirstOrDefault(x => x.GetParameters().Length == 1);
			if (m == null)
				return null;
			object[] args = m.GetParameters().Length == 0 ? new object[0] : new[] { Convert(value, m.GetParameters()[0].ParameterType) };
			try
			{
				return m.Invoke(c, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
				return null;
			}
		}

		static object Convert(object value, Type type)
		{
			if (value == null || type.IsInstanceOfType(value))
				return value == null && type.IsValueType ? Activator.CreateInstance(type) : value;
			if (type.IsEnum)
				return Enum.Parse(type, value.ToString(), true);
			return System.Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine { owner = owner, routine = routine };
			coroutines.Add(co);
			Step(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			if ((object)owner == null)
				return;
			foreach (Coroutine co in coroutines.Where(c => c.owner == (object)owner).ToList())
			{
				co.done = true;
				coroutines.Remove(co);
			}
		}

		static void Step(Coroutine co)
		{
			bool more;
			try
			{
				more = co.routine.MoveNext();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				more = false;
			}
			if (!more || co.done)
			{
				co.done = true;
				coroutines.Remove(co);
				return;
			}
			object current = co.routine.Current;
			co.waiting = current;
			co.resumeFrame = frame;
			if (current is WaitForSeconds)
				co.resumeAt = Time.time + ((WaitForSeconds)current).seconds;
			else if (current is IEnumerator)
				co.waiting = StartCoroutine(co.owner, (IEnumerator)current);
		}

		static void ResumeCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in coroutines.ToList())
			{
				if (co.done)
					continue;
				if (!co.owner || !co.owner.gameObject.activeInHierarchy)
				{
					co.done = true;
					coroutines.Remove(co);
					continue;
				}
				object w = co.waiting;
				bool ready;
				if (w is WaitForEndOfFrame)
					ready = endOfFrame;
				else if (endOfFrame)
					ready = false;
				else if (w is WaitForSeconds)
					ready = Time.time >= co.resumeAt - 1e-4f;
				else if (w is Coroutine)
					ready = ((Coroutine)w).done;
				else
					ready = frame > co.resumeFrame;
				if (ready)
					Step(co);
			}
		}

		// ---- invokes ----

		internal static void Invoke(MonoBehaviour owner, string method, float time, float repeat)
		{
			invokes.Add(new Invocation { owner = owner, method = method, due = Time.time + time, repeat = repeat });
		}

		internal static void CancelInvoke(MonoBehaviour owner, string method)
		{
			invokes.RemoveAll(i => i.owner == (object)owner && (method == null || i.method == method));
		}

		static void RunInvokes()
		{
			foreach (Invocation i in invokes.ToList())
			{
				if (!invokes.Contains(i) || i.due > Time.time + 1e-4f)
					continue;
				if (!i.owner)
				{
					invokes.Remove(i);
					continue;
				}
				if (i.repeat >= 0f)
					i.due += Math.Max(i.repeat, FrameTime);
				else
					invokes.Remove(i);
				MethodInfo m = Methods(i.owner.GetType(), i.method).FirstOrDefault(x => x.GetParameters().Length == 0);
				if (m == null)
				{
					Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
					continue;
				}
				Call(i.owner, new[] { m }, null, false, i.method);
			}
		}
	}
}
