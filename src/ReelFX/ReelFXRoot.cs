using System.Collections.Generic;
using UnityEngine;

namespace ReelFX
{
	/// <summary>The reel effects of a machine: loaded by name when a machine needs them, played on a reel and stopped.</summary>
	public class ReelFXRoot : MonoBehaviour
	{
		readonly HashSet<string> loaded = new HashSet<string>();

		public void LoadOnDemand(string effectName)
		{
			loaded.Add(effectName);
		}

		public bool IsLoaded(string effectName)
		{
			return loaded.Contains(effectName);
		}

		/// <summary>Plays the effect of that type on the reel.</summary>
		public void Play<T>(int reel) where T : ReelFXEffect
		{
			T effect = GetComponentInChildren<T>();
			if (effect == null)
			{
				effect = NGUITools.AddChild(gameObject).AddComponent<T>();
				effect.name = typeof(T).Name;
			}
			effect.reel = reel;
			NGUITools.SetActive(effect.gameObject, true);
		}

		public void Stop<T>() where T : ReelFXEffect
		{
			T effect = GetComponentInChildren<T>();
			if (effect != null)
				NGUITools.SetActive(effect.gameObject, false);
		}
	}
}
