/*
 * A machine logo button in the tournament panel. It sets its game, shadow and optional title
 * sprites from the machine name and asks its owning panel to launch that machine on click. A click
 * is ignored when the pointer has dragged too far since the press, so scrolling the list does not
 * launch a game.
 */
using UnityEngine;

public class LaunchTournamentButton : MonoBehaviour
{
	[SerializeField] private UISprite gameSprite;
	[SerializeField] private UISprite shadowSprite;
	[SerializeField] private UISprite titleSprite;
	[SerializeField] private UIAtlas gameLogosAtlas;

	[SerializeField] private float accidentalDragMagnitude = 16;

	private string machineName;
	
	private Vector2 draggedAmountSincePressed;
	//Reference to the panel that instantiated this button
	private TournamentGamePanel tournamentGamePanel;
	
	public void init(TournamentGamePanel tournamentGamePanel, int index)
	{
		this.tournamentGamePanel = tournamentGamePanel;
		// Each button takes three depths, counting down from 200. Index 0 gives title 200, game
		// 199 and shadow 198, and index 1 gives 197, 196 and 195, so earlier buttons draw above
		// later ones.
		int depth = 200 - (index * 3);
		titleSprite.depth = depth;
		gameSprite.depth = --depth;
		shadowSprite.depth = --depth;
	}

	public void setLevel(string machineName)
	{
		this.machineName = machineName;
		
		gameSprite.spriteName = machineName;
		gameSprite.MakePixelPerfect();

		shadowSprite.spriteName = machineName;
		shadowSprite.MakePixelPerfect();

		// A title is shown only when the atlas has a sprite named after the machine with "_title"
		// added. Otherwise the title object is hidden.
		if ( atlasContains( machineName + "_title" ) )
		{
			titleSprite.spriteName = machineName + "_title";
			titleSprite.MakePixelPerfect();
			NGUITools.SetActive( titleSprite.gameObject, true );
		}
		else
		{
			NGUITools.SetActive( titleSprite.gameObject, false );
		}
	}
	
	private bool atlasContains(string spriteName)
	{
		if ( gameLogosAtlas == null )
		{
			return false;
		}

		return ( gameLogosAtlas.GetListOfSprites( spriteName ).size > 0 );
	}
	
	public void OnClick()
	{
		// Drag is summed between press and click, so a total movement above 16 units by default
		// cancels the launch.
		if (draggedAmountSincePressed.magnitude > accidentalDragMagnitude)
			return;
			
		tournamentGamePanel.LaunchMachine(machineName);
	}
	
	private void OnPress( bool isPressed )
	{
		if ( isPressed )
		{
			draggedAmountSincePressed = Vector2.zero;
		}
	}
	
	private void OnDrag( Vector2 delta )
	{
		draggedAmountSincePressed += delta;
	}
}
