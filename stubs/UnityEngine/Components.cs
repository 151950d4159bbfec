// Stand-in for Unity's built-in components and assets. Nothing is drawn or heard: each keeps its state so it can be read.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object
	{
	}

	public class Texture2D : Texture
	{
		public readonly int width, height;

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}

	public class Shader : Object
	{
		public static Shader Find(string name)
		{
			// Gives a shader for any name; Unity's Shader.Find returns null for a name it cannot
			// find.
			return new Shader { name = name };
		}
	}

	public class Material : Object
	{
		readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

		public void SetTextureOffset(string propertyName, Vector2 offset)
		{
			offsets[propertyName] = offset;
		}

		public Vector2 GetTextureOffset(string propertyName)
		{
			Vector2 offset;
			return offsets.TryGetValue(propertyName, out offset) ? offset : Vector2.zero;
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material[] sharedMaterials = { new Material() };
	}

	public class MeshRenderer : Renderer
	{
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public Vector3 center;
		public Vector3 size = Vector3.one;

		public Bounds bounds
		{
			// Scales the box but ignores rotation and a disabled collider; Unity's bounds enclose
			// the rotated box and are empty when disabled.
			get { return new Bounds(transform.TransformPoint(center), Vector3.Scale(transform.lossyScale, size)); }
		}
	}

	public class BoxCollider : Collider
	{
	}

	/// <summary>An orthographic camera looking down +z; the screen is Screen.width by Screen.height.</summary>
	public class Camera : Behaviour
	{
		public Color backgroundColor = Color.black;
		public float orthographicSize = 1f;

		float HalfWidth
		{
			get { return orthographicSize * Screen.width / Screen.height; }
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 p = position - transform.position;
			return new Vector3((p.x / HalfWidth + 1f) * Screen.width / 2f, (p.y / orthographicSize + 1f) * Screen.height / 2f, p.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (position.x * 2f / Screen.width - 1f) * HalfWidth, c.y + (position.y * 2f / Screen.height - 1f) * orthographicSize, c.z + position.z);
		}

		internal Plane[] Planes()
		{
			Vector3 c = transform.position;
			// Four side planes only, so depth never culls; Unity's CalculateFrustumPlanes gives
			// six, with near and far.
			return new[]
			{
				new Plane(new Vector3(1f, 0f, 0f), HalfWidth - c.x),
				new Plane(new Vector3(-1f, 0f, 0f), HalfWidth + c.x),
				new Plane(new Vector3(0f, 1f, 0f), orthographicSize - c.y),
				new Plane(new Vector3(0f, -1f, 0f), orthographicSize + c.y)
			};
		}
	}

	public static class GeometryUtility
	{
		public static Plane[] CalculateFrustumPlanes(Camera camera)
		{
			return camera.Planes();
		}

		public static bool TestPlanesAABB(Plane[] planes, Bounds bounds)
		{
			foreach (Plane p in planes)
			{
				Vector3 n = p.normal, lo = bounds.min, hi = bounds.max;
				Vector3 far = new Vector3(n.x >= 0f ? hi.x : lo.x, n.y >= 0f ? hi.y : lo.y, n.z >= 0f ? hi.z : lo.z);
				if (p.GetDistanceToPoint(far) < 0f)
					return false;
			}
			return true;
		}
	}

	public sealed class ParticleSystem : Component
	{
		public float emissionRate = 10f;
		public bool enableEmission = true;
		public bool loop = true;
		public Color startColor = Color.white;
		public float startDelay;
		public float startLifetime = 5f;
		public float startSpeed = 5f;
		public bool isPlaying { get; private set; }
		public int particleCount { get; private set; }

		public void Clear()
		{
			particleCount = 0;
		}

		public void Emit(int count)
		{
			// Particles only add up and never expire, unlike Unity, where the count falls as they
			// die.
			particleCount += count;
		}

		public void Play()
		{
			// Starts this system alone; in Unity, Play() also starts the children.
			isPlaying = true;
		}

		public void Play(bool withChildren)
		{
			Play();
			if (withChildren)
			{
				foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>())
					p.isPlaying = true;
			}
		}

		public void Stop()
		{
			isPlaying = false;
		}

		public void Stop(bool withChildren)
		{
			Stop();
			if (withChildren)
			{
				foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>())
					p.isPlaying = false;
			}
		}
	}

	public sealed class Animation : Behaviour, IEnumerable
	{
		public bool isPlaying { get; private set; }

		public bool Play()
		{
			// Always succeeds and never stops; Unity's Play returns false without a default clip.
			isPlaying = true;
			return true;
		}

		public IEnumerator GetEnumerator()
		{
			return new object[0].GetEnumerator();
		}
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1f;
		public bool isPlaying { get; private set; }

		public void Play()
		{
			// Never ends once started; Unity's isPlaying turns false when a non-looping clip
			// finishes.
			isPlaying = clip != null;
		}

		public void Stop()
		{
			isPlaying = false;
		}
	}

	public static class AudioListener
	{
		public static float volume = 1f;
	}

	public static class Gizmos
	{
		public static Color color;

		public static void DrawSphere(Vector3 center, float radius)
		{
		}
	}

	public sealed class GUILayoutOption
	{
	}

	public sealed class GUISkin : Object
	{
	}

	public class GUIStyleState
	{
		public Texture2D background;
		public Color textColor;
	}

	public class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState();
	}

	/// <summary>Immediate-mode GUI: nothing is drawn; what OnGUI lays out is kept for the host, which may press a button by its text.</summary>
	public class GUI
	{
		public static Color color = Color.white;
		public static GUISkin skin;
		internal static List<string> drawn = new List<string>();
		internal static List<string> lastDrawn = new List<string>();
		internal static string pressed;

		public static void Box(Rect position, string text)
		{
			drawn.Add("box \"" + text + "\"");
		}
	}

	public class GUILayout
	{
		public static void BeginArea(Rect screenRect)
		{
		}

		public static void EndArea()
		{
		}

		public static void BeginHorizontal(GUIStyle style, params GUILayoutOption[] options)
		{
		}

		public static void EndHorizontal()
		{
		}

		/// <summary>True once after the host pressed a button with this text.</summary>
		public static bool Button(string text, params GUILayoutOption[] options)
		{
			GUI.drawn.Add("button " + text);
			if (GUI.pressed != text)
				return false;
			GUI.pressed = null;
			return true;
		}

		public static void Label(string text, params GUILayoutOption[] options)
		{
			GUI.drawn.Add("label \"" + text + "\"");
		}

		public static GUILayoutOption Height(float height)
		{
			return new GUILayoutOption();
		}
	}

	/// <summary>A Java class of a native plug-in: calls go to the handler registered for its class name, if any.</summary>
	public class AndroidJavaObject : IDisposable
	{
		public static readonly Dictionary<string, Func<string, object[], object>> Plugins = new Dictionary<string, Func<string, object[], object>>();
		readonly string className;

		public AndroidJavaObject(string className, params object[] args)
		{
			// Constructor arguments are dropped; Unity hands them to the Java constructor.
			this.className = className;
		}

		object Dispatch(string method, object[] args)
		{
			Func<string, object[], object> plugin;
			return Plugins.TryGetValue(className, out plugin) ? plugin(method, args) : null;
		}

		public void Call(string methodName, params object[] args)
		{
			Dispatch(methodName, args);
		}

		public T Call<T>(string methodName, params object[] args)
		{
			object result = Dispatch(methodName, args);
			return result == null ? default(T) : (T)result;
		}

		public T CallStatic<T>(string methodName, params object[] args)
		{
			return Call<T>(methodName, args);
		}

		public void Dispose()
		{
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className)
		{
		}
	}
}
