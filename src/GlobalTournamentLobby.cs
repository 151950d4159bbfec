/*
 * Lists the tournaments in a grid of panels and shows how many finished tournaments wait to be
 * claimed. Enabling asks the tournament manager for rapid updates and refreshes a second later; a
 * TournamentExpired notification refreshes again. Refresh grows or shrinks the panel list to match
 * the tournament count, then fills panels in list order.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class GlobalTournamentLobby : MonoBehaviour
{
    public TournamentGamePanel tournamentPrefab;
    public UIGrid grid;
    public UILabel claimAmount;

    /// <summary>
    /// Panels made by this lobby, in the same order as the tournaments they show.
    /// </summary>
    List<TournamentGamePanel> tournamentPanelList = new List<TournamentGamePanel>();

    void OnEnable()
    {
        MonoSingleton<BYOCTournamentManager>.Instance.UpdateTournamentsRapidly = true;
        StartCoroutine(WaitForUpdateAndRefresh());
       
    }

    IEnumerator WaitForUpdateAndRefresh()
    {
        yield return new WaitForSeconds(1f);
        Refresh();
        SetClaimLabel();
    }

    void Awake()
    {
        NotificationCenter.DefaultCenter.AddObserver(this, "TournamentExpired");
    }
    
    TournamentGamePanel CreatePanel()
    {
        return NGUITools.AddChild(grid.gameObject, tournamentPrefab.gameObject).GetComponent<TournamentGamePanel>();
    }

    void TournamentExpired()
    {
        Refresh();
    }

    void Refresh()
    {
        List<BYOCTournament> tournaments = MonoSingleton<BYOCTournamentManager>.Instance.getTournamentList();

        // Adjust the Panel Game Lobby 
        int panelDifference = tournaments.Count - grid.transform.childCount;
        // Example: 5 tournaments and 3 children adds 2 panels; 2 tournaments and 3 children
        // removes the first panel in the list.
        for (int i = 0; i < Mathf.Abs(panelDifference); ++i)
        {
            if(panelDifference >0)
                tournamentPanelList.Add(CreatePanel());
            else
            {
                NGUITools.Destroy(tournamentPanelList[0].gameObject);
                tournamentPanelList.RemoveAt(0);
            }
        }       

        // Panel i shows tournament i, so the panel list must not be longer than the tournament
        // list.
        for (int i = 0; i < tournamentPanelList.Count; i++)
        {
            tournamentPanelList[i].SetUpPanel(tournaments[i].name, tournaments[i].prize, tournaments[i].totalPlayers, tournaments[i].timeEnd, tournaments[i].machineList);
        }

        grid.Reposition();
    }

    private void SetClaimLabel()
    {
        // The label's parent is shown only when at least one tournament has finished.
        NGUITools.SetActive(claimAmount.transform.parent.gameObject, MonoSingleton<BYOCTournamentManager>.Instance.getFinishedTourneys().Count > 0);
        claimAmount.text = MonoSingleton<BYOCTournamentManager>.Instance.getFinishedTourneys().Count.ToString();
    }
}
