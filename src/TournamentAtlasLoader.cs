/*
 * At Start, points a reference atlas at a per-game atlas whose name combines a fixed prefix with
 * SlotsApp.GamePathName, so widgets using the reference draw from the loaded atlas.
 */
using UnityEngine;

public class TournamentAtlasLoader : MonoBehaviour
{
	public UIAtlas referenceAtlas;
	private static bool alreadyPerformed = false;

	private string filePath = string.Empty;
    
    private void Start()
    {
    	LoadCorrectAtlas();
    }
    
    protected virtual void LoadCorrectAtlas()
    {
    	if ( referenceAtlas == null )
    	{
    		Debug.LogError( "TournamentAtlasLoader. ReferenceAtlas is null" );
    		return;
    	}
    	filePath = "GlobalTournament_Atlas_" + SlotsApp.GamePathName;
        referenceAtlas.replacement = SlotsResources.Load<UIAtlas>( filePath, ".prefab", true );
        // Marking the atlas dirty makes its widgets rebuild with the replacement.
        referenceAtlas.MarkAsDirty();
    }
}
