// Stand-in for Unity's serialization: Instantiate's copy of a hierarchy, and blank placeholders for missing art and layout.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Cloner
	{
		static readonly Assembly engine = typeof(Object).Assembly;

		static bool Serialized(FieldInfo f)
		{
			if (f.IsStatic || f.IsInitOnly || !Copied(f))
				return false;
			return f.IsPublic || f.IsDefined(typeof(SerializeField), false);
		}

		static bool Copied(FieldInfo f)
		{
			return !f.IsLiteral && !f.IsStatic && !f.IsDefined(typeof(NonSerializedAttribute), false) && !typeof(Delegate).IsAssignableFrom(f.FieldType);
		}

		static IEnumerable<FieldInfo> Fields(Type type, bool all)
		{
			for (Type t = type; t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
			{
				bool everything = all || t.Assembly == engine;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (everything ? Copied(f) : Serialized(f))
						yield return f;
				}
			}
		}

		internal static Object Clone(Object original, Transform parent)
		{
			GameObject go = original as GameObject;
			Component comp = original as Component;
			if (go == null && comp == null)
			{
				Object copy = original.Copy();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			GameObject source = go ?? comp.gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject root = Copy(source, map);
			root.name = source.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map.ToList())
			{
				Component from = pair.Key as Component;
				if (from == null || from is Transform)
					continue;
				foreach (FieldInfo f in Fields(from.GetType(), false))
					f.SetValue(pair.Value, Remap(f.GetValue(from), map));
			}
			if (parent != null)
				root.transform.SetParent(parent, false);
			if (source.activeSelf)
				root.SetActive(true);
			return go != null ? (Object)root : map[comp];
		}

		static GameObject Copy(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name, false);
			copy.SetActive(false);
			copy.layer = source.layer;
			copy.tag = source.tag;
			map[source] = copy;
			Transform st = source.transform, ct = copy.transform;
			map[st] = ct;
			ct.localPosition = st.localPosition;
			ct.localRotation = st.localRotation;
			ct.localScale = st.localScale;
			foreach (Component c in source.components.Skip(1))
			{
				Component clone = (Component)Activator.CreateInstance(c.GetType(), true);
				clone.gameObject = copy;
				if (c is Behaviour)
					((Behaviour)clone).enabled = ((Behaviour)c).enabled;
				copy.components.Add(clone);
				map[c] = clone;
			}
			foreach (Transform child in st.children)
			{
				GameObject childCopy = Copy(child.gameObject, map);
				childCopy.transform.SetParent(ct, false);
				if (child.gameObject.activeSelf)
					childCopy.SetActive(true);
			}
			return copy;
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			Object o = value as Object;
			if (!ReferenceEquals(o, null))
			{
				Object mapped;
				return map.TryGetValue(o, out mapped) ? mapped : o;
			}
			Array array = value as Array;
			if (array != null)
			{
				Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
					copy.SetValue(Remap(array.GetValue(i), map), i);
				return copy;
			}
			IList list = value as IList;
			if (list != null && value.GetType().IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list)
					copy.Add(Remap(item, map));
				return copy;
			}
			return value;
		}

		/// <summary>
		/// Gives every serialized Component or GameObject field of the object's scripts that is still null a new
		/// child named after the field, holding a component of that type (and so on down, a few levels). A field of
		/// one of the game's types that an object above holds points at that one instead, as a window's parts point
		/// back at the window. Of the stand-ins' own components, only the art they draw with is filled (a sprite's
		/// atlas), not their links.
		/// </summary>
		public static void FillPlaceholders(GameObject go)
		{
			Fill(go, 0);
		}

		static Component Above(GameObject go, Type type)
		{
			for (Transform t = go.transform.parent; t != null; t = t.parent)
			{
				Component found = t.gameObject.GetComponent(type);
				if (found != null)
					return found;
			}
			return null;
		}

		static void Fill(GameObject go, int depth)
		{
			if (depth > 3)
				return;
			foreach (Component c in go.components.ToArray())
			{
				bool standIn = c.GetType().Assembly == engine;
				foreach (FieldInfo f in Fields(c.GetType(), false).Where(Serialized))
				{
					Type type = f.FieldType;
					bool isObject = type == typeof(GameObject) || (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract);
					if (standIn && (type == typeof(GameObject) || type == typeof(Transform) || type.IsInstanceOfType(c)))
						continue;
					if (!isObject || !ReferenceEquals(f.GetValue(c), null))
						continue;
					Component above = type.Assembly == engine || type == typeof(GameObject) ? null : Above(go, type);
					if (above != null)
					{
						f.SetValue(c, above);
						continue;
					}
					GameObject child = new GameObject(f.Name, false);
					child.transform.SetParent(go.transform, false);
					Component held = type == typeof(GameObject) ? null : type == typeof(Transform) ? child.transform : child.AddComponent(type);
					f.SetValue(c, type == typeof(GameObject) ? child : (object)held);
					Fill(child, depth + 1);
				}
			}
		}
	}
}
