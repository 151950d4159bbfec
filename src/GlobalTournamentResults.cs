/*
 * Shows one claim panel per finished tournament under a grid and rebuilds that set each time the
 * object is enabled. Refresh matches the stored panel list to the manager's list of finished
 * tournaments, then binds each panel to the tournament at the same index. Claim panels call back
 * through the singleton so the grid is laid out again after they remove themselves.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GlobalTournamentResults : MonoSingleton<GlobalTournamentResults>
{
	public void RepositionGrid()
	{
		grid.Reposition();
	}

	/// <summary>
	/// Uses Invoke with the method name as a string, so renaming RepositionGrid would silently stop
	/// this delayed layout.
	/// </summary>
	public void yieldRepositionGrid( float time )
	{
		Invoke( "RepositionGrid", time );
	}

	private void OnEnable()
	{
		statViewReplicator.SetStatViewActive( true, false );
		Refresh();
	}

	public GlobalTournamentResults()
	{
	}

	public TournamentClaimPanel tournamentPrefab;
	public UIGrid grid;
	[SerializeField] private StatViewReplicator statViewReplicator;

	private TournamentClaimPanel CreatePanel()
	{
		TournamentClaimPanel panel = NGUITools.AddChild( grid.gameObject, tournamentPrefab.gameObject ).GetComponent<TournamentClaimPanel>();
		return panel;
	}

	private void Refresh()
	{
		List<BYOCTournament> finishedTournaments = BYOCTournamentManager.Instance.getFinishedTourneys();

		// Panels destroyed elsewhere, for example after a claim, compare equal to null in Unity
		// and are dropped here before the counts are matched.
		tournamentClaimList.RemoveAll( panel => panel == null );
		while( finishedTournaments.Count > tournamentClaimList.Count )
		{
			tournamentClaimList.Add( CreatePanel() );
		}
		while( tournamentClaimList.Count > finishedTournaments.Count )
		{
			// Excess panels are destroyed as they leave the list.
			NGUITools.Destroy( tournamentClaimList[0].gameObject );
			tournamentClaimList.RemoveAt( 0 );
		}
		for( int x=0;x < tournamentClaimList.Count && x < finishedTournaments.Count;x++)
		{
			tournamentClaimList[x].SetUpPrize( finishedTournaments[x] );
		}
		grid.Reposition();
	}
	
	private List<TournamentClaimPanel> tournamentClaimList = new List<TournamentClaimPanel>();
}
