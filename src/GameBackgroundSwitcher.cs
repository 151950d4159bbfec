using UnityEngine;

public class GameBackgroundSwitcher : MonoBehaviour {

	void Start(){
		LoadBackground(App.Config.gamePathName);
	}

	public void LoadBackground(string gameName){
	
		// Destroy is deferred in play mode, so DestroyImmediate is used outside play mode, where
		// deferred destroy does not run.
		if(Application.isPlaying){
			foreach (Transform child in transform) {
			    NGUITools.Destroy(child.gameObject);
			}
		}else{
			foreach (Transform child in transform) {
			    NGUITools.DestroyImmediate(child.gameObject);
			}
		}

		GameObject prefab = SlotsResources.Load<GameObject> ("Background_" + gameName);
		// The old children are already gone, so a missing prefab leaves the object empty.
		if (prefab == null) {
			Debug.LogWarning ("No background found (game/"+gameName+"/Background_"+gameName);
			return;
		}
		GameObject item = NGUITools.AddChild(gameObject, prefab);
	}
}
