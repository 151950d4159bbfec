/*
 * Loads window prefabs on demand from Resources under prefabs/MonolithWindows, named by the
 * component type and optionally suffixed with a game name, and instantiates them as children of
 * this singleton. Every public entry point checks the prefabs cache, loads when the name is
 * missing, then searches this object's children and each OtherWindowsManager additional root for
 * the component, inactive objects included. EnableWindow and EnableWindowByGame then either hand
 * the window to OtherWindowsManager.ShowWindow with a priority, 128 by default, or activate it at
 * once; GetWindow only returns it.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class ConnectionlessPopupManager : MonoSingleton<ConnectionlessPopupManager> {
	private string folder = "prefabs/MonolithWindows/";
	/// <summary>
	/// Used as a set of prefab names already instantiated; only non-transient prefabs are added, so
	/// a transient one is looked up in Resources again on each request.
	/// </summary>
	private Dictionary<string, string> prefabs = new Dictionary<string, string>();
	
	/**
	 * Returns the window of type T, loading its prefab first if needed.
	 **/
	public static T GetWindow<T>() where T : Component
	{
		if (SpecialWindowExceptions.IsSpecialWindow<T>())
		{
			// Special windows resolve to a per-game prefab: the type name plus an underscore plus
			// the current game's enum name.
			return GetWindow<T>(SlotsApp.getGame().ToString());
		}
		else
		{

			return GetWindow<T>(string.Empty);
		}		
	}

	public static T EnableWindowByGame<T>(GlobalGameNames.GameNames gameName, int priority = 128, bool doQueue = true) where T : Component
	{
		return EnableWindowPopup<T>(priority, doQueue, gameName.ToString());
	}

	public static T EnableWindow<T>(int priority = 128, bool doQueue = true) where T : Component
	{
		return EnableWindowPopup<T>(priority, doQueue, null);
	}

	private string PrefabName<T>(string gameName) {

		// A null or empty game name yields the bare type name, e.g. LoginBonusPopup; otherwise it
		// becomes e.g. LoginBonusPopup_MULTI_SLOTS.
		return string.IsNullOrEmpty(gameName) ? 
				typeof(T).ToString() : typeof(T).ToString() + "_" + gameName;
	}
	private bool FindPrefab<T>(string gameName) where T : Component
	{
		return prefabs.ContainsKey(PrefabName<T>(gameName));
	}
	
	private void LoadPrefab<T>(string gameName) where T : Component
	{
		string prefabName = PrefabName<T>(gameName);

		GameObject asset = Resources.Load<GameObject>( Path.Combine( folder, prefabName ) );
		// A missing prefab only logs; the search that follows can still find the window if it
		// already lives under another root.
		if(asset == null)
		{
			D.LogClientError("CS :: No monolith window prefab found for type " + prefabName 
				+ ". Skipping LoadPrefab and hoping it exists within some other window root. Check for other errors relating to type "
				+ prefabName +". This might be OK.");
			return;
		}

		// Instances keep the asset's name (set in OnLoadedAsset), so an existing child, such as a
		// still-living transient window, is reused rather than duplicated.
		if (transform.Find(asset.name))
		{
			return;
		}
		
		GameObject go = NGUITools.AddChild(gameObject, asset);
		OnLoadedAsset(go, asset);
		
		if (go.activeSelf)
		{
			Debug.LogError("Prefab window " + asset.name + " is marked active in the project. Active objects in path 'Resources/prefabs/MonolithWindows'"
				+" will not obey the connectionless popup queue order and mess up the game visually."
				+ " Please have all objects marked inactive in the project."
				+ " Sincerely, Alex, Sam, and Robin");
		}
		
		// test if we should let the prefab return to be reloaded
		if (!IsTransient(asset))
		{
			prefabs.Add(prefabName, prefabName);
		}
	}
	
	/**
	 * Returns true if a refab should not be kept around, and reloaded upon each call.
	 **/
	private static bool IsTransient(GameObject prefab)
	{
		// always load if there's a destroy on disable
		if (prefab.GetComponent<DestroyOnDisable>() != null
			|| prefab.GetComponent<DestroyOnLevelWasLoaded>() != null)
		{
			return true;
		}
		
		return false;
		
	}
	
	private void OnLoadedAsset(GameObject go, GameObject prefab)
	{
		Transform t = go.transform;
		t.localPosition = prefab.transform.localPosition;
		t.localRotation = prefab.transform.localRotation;
		t.localScale = prefab.transform.localScale;
		// The window takes the layer of this manager's parent object rather than the prefab's own
		// layer.
		go.layer = transform.parent.gameObject.layer;
		go.name = prefab.name;
	}
	
	private T DoGetWindow<T>() where T : Component
	{
		// Inactive children are included because loaded windows stay inactive until shown. A root
		// with several matches returns its first at once, while a single match in a later root
		// replaces one found earlier.
		Component[] comps = gameObject.GetComponentsInChildren(typeof(T), true);

		Component window = null;

		if(comps.Length == 1)
		{
			window = comps[0];
		}
		// in case we somehow steal two windows from each other, just pop the window at index 0.
		else if(comps.Length > 1)
		{
			return comps[0] as T;
		}

		foreach(GameObject windowRoot in OtherWindowsManager.Instance.additionalRoots)
		{
			comps = windowRoot.GetComponentsInChildren(typeof(T), true);

			if(comps.Length == 1)
			{
				window = comps[0];
			}
			// in case we somehow steal two windows from each other, just pop the window at index 0.
			else if(comps.Length > 1)
			{
				return comps[0] as T;
			}
		}
		
		if(!window)
		{
			return null;
		}


		return (window as T);
	}


	private static T GetWindow<T>(string gameName) where T : Component
	{

		if (Monolith.Instance == null)
		{
			D.LogClientError("Monolith is missing");			
		}

		if (!MonoSingleton<ConnectionlessPopupManager>.Instance.FindPrefab<T>(gameName) )
		{
			MonoSingleton<ConnectionlessPopupManager>.Instance.LoadPrefab<T>(gameName);
		}

		return MonoSingleton<ConnectionlessPopupManager>.Instance.DoGetWindow<T>();
	}
	
	private static T EnableWindowPopup<T>(int priority, bool doQueue, string gameName) where T : Component
	{
		if (Monolith.Instance == null)
		{
			D.LogClientError("Monolith is missing");			
		}


		// Only a null name, as EnableWindow passes, triggers the special-window rule;
		// EnableWindowByGame's explicit name is used as given.
		if (gameName == null && SpecialWindowExceptions.IsSpecialWindow<T>())
		{
			gameName = SlotsApp.getGame().ToString();
		}
		
		// make sure prefab's in here first..
		if (!MonoSingleton<ConnectionlessPopupManager>.Instance.FindPrefab<T>(gameName) )
		{
			MonoSingleton<ConnectionlessPopupManager>.Instance.LoadPrefab<T>(gameName);
		}

        T windowNGUIObject = MonoSingleton<ConnectionlessPopupManager>.Instance.DoGetWindow<T>();

        if (null == windowNGUIObject)
        {
            return null;
        }

        // Queued windows wait for OtherWindowsManager to show them by priority; otherwise the
        // window is activated immediately.
        if (doQueue)
        {
            OtherWindowsManager.Instance.ShowWindow(windowNGUIObject.gameObject, priority);
        }
        else
        {
            NGUITools.SetActive(windowNGUIObject.gameObject, true);
        }

        return windowNGUIObject;
	}
}
