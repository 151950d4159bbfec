using UnityEngine;

/// <summary>The window that tells what the player was given: its title and the credits; a tap closes it.</summary>
public class ItemsGrantedWindow : MonoBehaviour
{
	public UILabel titleLabel;
	public UILabel creditsLabel;

	/// <summary>Shows the grant through the window queue. This game grants no other items, so their counts and the flags take no part.</summary>
	public static void Show(string title, int credits, int gems, int keys, int tickets, int spins, bool flag1, bool flag2, int priority)
	{
		ItemsGrantedWindow window = ConnectionlessPopupManager.EnableWindow<ItemsGrantedWindow>(priority);
		window.titleLabel.text = title;
		window.creditsLabel.text = credits.ToString(Game.numberFormatInt);
	}

	void OnClick()
	{
		NGUITools.SetActive(gameObject, false);
	}
}
