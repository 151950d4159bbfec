/*
 * On Awake destroys every target's GameObject and clears the list; only when targets existed can
 * destroyThisObjectOnComplete also destroy this GameObject.
 */
using UnityEngine;
using System.Collections.Generic;

public class OnAwakeDestroyObjects : MonoBehaviour 
{
	public bool destroyThisObjectOnComplete = false;
	public List<Transform> targets = new List<Transform>();

	void Awake()
	{
		if (targets.Count > 0)
		{
			for (int i = 0; i < targets.Count; i++)
			{
				NGUITools.Destroy(targets[i].gameObject);
			}
			targets.Clear();

			if (destroyThisObjectOnComplete)
			{
				NGUITools.Destroy(this.gameObject);
			}
		}
	}
}
