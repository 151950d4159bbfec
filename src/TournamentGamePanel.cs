/*
 * A lobby panel for one tournament. It shows the name, prize pool, player count, a countdown and
 * logo buttons for the tournament's available machines. SetUpPanel must run before the countdown
 * starts, and the plus and minus buttons tween a gold background between two widths, stretching
 * the logo grid's cell width in step. Logo buttons call LaunchMachine back through the reference
 * they get in Start.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TournamentGamePanel : FrameSkipper
{
	public UILabel tournamentLabel;
	public UILabel prizePoolLabel;
	public UILabel playersLabel;
	public UILabel timeLeftLabel;
	public UIGrid gameGrid;
	public UISprite goldPanel;
	public GameObject arrowGroup;
	public GameObject plusButton;
	public GameObject minusButton;
	
	/// <summary>
	/// The x value is the collapsed limit and y the expanded one, for both the grid cell width and
	/// the background scale.
	/// </summary>
	public Vector2 gridWidthLimits = Vector2.zero;
	public Vector2 bgWidthLimits = Vector2.zero;
	public LaunchTournamentButton[] logoObjects = new LaunchTournamentButton[0];

	private string tournamentName = string.Empty;
	private DateTime timeStamp;
	private bool hasInitialized;


	/// <summary>
	/// Animated by Go through the property name "tweenProgress", so renaming it breaks the tween.
	/// </summary>
	public float tweenProgress { get; set; }

	private void Start()
	{
		for(int i = 0; i < logoObjects.Length; i++)
		{
			// The index passed to each button sets its sprite depths.
			logoObjects[i].init( this, i );
		}
	}
	
	private void OnEnable()
	{
		// Registering on enable and unregistering on disable keeps exactly one copy of each click
		// handler while active.
		Register();
	}
	
	private void OnDisable()
	{
		Unregister();
	}

	protected override void UpdateLogic()
	{
		if(!hasInitialized)
		{
			// The countdown waits until SetUpPanel has given it an end time.
			return;
		}
		CalculateTime();
	}

	private void Register()
	{
		UIEventListener.Get(plusButton).onClick += this.PlusButton;
		UIEventListener.Get(minusButton).onClick += this.MinusButton;
	}

	private void Unregister()
	{
		UIEventListener.Get(plusButton).onClick -= this.PlusButton;
		UIEventListener.Get(minusButton).onClick -= this.MinusButton;
	}

	public void SetUpPanel( string tourneyName, decimal prizePool, int players, DateTime timeEnd, List<string> machineList )
	{
		tournamentLabel.text = tourneyName;
		tournamentName = tourneyName;
		prizePoolLabel.text = prizePool.ToString(Game.numberFormatInt);
		playersLabel.text = players.ToString();
		timeStamp = timeEnd;
		SetActiveGameList( machineList );
		hasInitialized = true;
	}
	
	private void SetActiveGameList( List<string> machineList )
	{
		List<string> activeMachineList = new List<string>();
		foreach ( string machine in machineList )
		{
			if ( LevelManager.IsMachineTrulyAvailable( machine ) )
			{
				activeMachineList.Add( machine );
			}
		}
		
		// Buttons beyond the available machines are hidden, and machines beyond the number of
		// buttons are not shown.
		for ( int i = 0; i < logoObjects.Length; i++ )
		{
			if ( i < activeMachineList.Count )
			{
				logoObjects[i].setLevel( activeMachineList[i] );
				NGUITools.SetActive( logoObjects[i].gameObject, true );
			}
			else
			{
				NGUITools.SetActive( logoObjects[i].gameObject, false );
			}
		}
		
		gameGrid.Reposition();
	}

	private void CalculateTime()
	{
		TimeSpan timeLeft = timeStamp - DateTime.Now;
		if (timeLeft.CompareTo(TimeSpan.Zero) >= 0)
		{
			// Whole hours include the days, so a span of a day and an hour shows 25 hours.
			timeLeftLabel.text = (int)timeLeft.TotalHours + ":" + timeLeft.Minutes.ToString("00") + ":" + timeLeft.Seconds.ToString("00");
		}
		else
		{
			// Once past the end, every logic tick writes the red zero label and posts
			// TournamentExpired again.
			timeLeftLabel.text = "[ff0000]0:00:00[-]";
			NotificationCenter.DefaultCenter.PostNotification(this, "TournamentExpired");
		}
	}
	
	private void TweenFloat(float start, float end, bool forward)
	{
		// The tween starts from the gold panel's current x scale, so a reversed click continues
		// from wherever the panel is.
		tweenProgress = goldPanel.transform.localScale.x;
		GoTweenConfig tweenTo = new GoTweenConfig()
		    .floatProp("tweenProgress", end)
			.setEaseType(GoEaseType.CircOut)
			.onUpdate(tweenUpdate => ScaleGoldPanelUI(tweenProgress))
			.onComplete(tweenComplete => OnTweenFloatComplete(forward));

		Go.to(this, 1f, tweenTo);
	}
	
	private void ScaleGoldPanelUI(float progress)
	{
		// Maps the background scale onto the grid width. With background limits 1 to 2 and grid
		// limits 100 to 150, a progress of 1.5 gives 0.5, so the cell width is 125.
		float newPercentProgress = ((progress - bgWidthLimits.x)/(bgWidthLimits.y - bgWidthLimits.x));
		goldPanel.transform.localScale = new Vector3(progress, goldPanel.transform.localScale.y,goldPanel.transform.localScale.z);
		arrowGroup.transform.localPosition = new Vector3(progress, 0, 0);
		float gridWidth = ((gridWidthLimits.y - gridWidthLimits.x) * newPercentProgress + gridWidthLimits.x);
		gameGrid.cellWidth = gridWidth;
		gameGrid.Reposition();				
	}
	
	private void OnTweenFloatComplete(bool forward)
	{
		// Snaps to the exact end values and shows only the button that reverses the move just
		// made.
		NGUITools.SetActive(minusButton, forward);
		NGUITools.SetActive(plusButton, !forward);
		goldPanel.transform.localScale = new Vector3(forward ? bgWidthLimits.y : bgWidthLimits.x,goldPanel.transform.localScale.y,goldPanel.transform.localScale.z);
		arrowGroup.transform.localPosition = new Vector3(forward ? bgWidthLimits.y : bgWidthLimits.x, 0, 0);
		gameGrid.cellWidth = forward ? gridWidthLimits.y : gridWidthLimits.x;
		gameGrid.Reposition();		
	}
	
	private void MinusButton(GameObject sender)
	{
		// Killing running tweens first stops a quick reversal from leaving two tweens fighting
		// over the panel.
		Go.killAllTweensWithTarget(this);
		TweenFloat(goldPanel.transform.localScale.x, bgWidthLimits.x, false);
	}
	
	private void PlusButton(GameObject sender)
	{
		Go.killAllTweensWithTarget(this);
		TweenFloat(goldPanel.transform.localScale.x, bgWidthLimits.y, true);
	}

	public void LaunchMachine(string machineName)
	{
		// If the player is in the main scene, launch the new machine straightaway and return
		if (Game.currentScene == Game.GameScenes.mainMenu)
		{
			MachineStateManager.LaunchLevel(machineName);
		}
		else
		{
			// Outside the main menu, a launch needs a LevelManager instance. Without one, it logs
			// and returns without launching.
			if (LevelManager.Instance == null)
			{
				Debug.LogError("Cannot switch machines when starting the game scene in editor, start from the main menu first");
				return;
			}

			MachineStateManager.LaunchLevel(machineName);
		}
	}
}
