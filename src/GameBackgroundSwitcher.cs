using UnityEngine;

public class GameBackgroundSwitcher : MonoBehaviour {

	void Start(){
		LoadBackground(App.Config.gamePathName);
	}

	public void LoadBackground(string gameName){
	
		// Destroy is deferred in play mode, so DestroyImmediate is used outside play mode, where
		// deferred destroy does not run.
		// Both take the child off at once, so the children are gone through from the last.
		if(Application.isPlaying){
			for (int i = transform.childCount - 1; i >= 0; i--) {
			    NGUITools.Destroy(transform.GetChild(i).gameObject);
			}
		}else{
			for (int i = transform.childCount - 1; i >= 0; i--) {
			    NGUITools.DestroyImmediate(transform.GetChild(i).gameObject);
			}
		}

		GameObject prefab = SlotsResources.Load<GameObject> ("Background_" + gameName);
		// The old children are already gone, so a missing prefab leaves the object empty.
		if (prefab == null) {
			Debug.LogWarning ("No background found (game/"+gameName+"/Background_"+gameName);
			return;
		}
		NGUITools.AddChild(gameObject, prefab);
	}
}
