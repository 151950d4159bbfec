using UnityEngine;

/// <summary>A handler singleton made on first use, which runs its AwakeLogic once; one it makes stays across scenes.</summary>
public class DefaultHandler<T> : MonoBehaviour where T : DefaultHandler<T>
{
	public const string CREDITS = "credits";

	protected static T _Instance;

	public static T Instance
	{
		get
		{
			if (_Instance == null)
			{
				_Instance = (T)FindObjectOfType(typeof(T));
				if (_Instance == null)
				{
					_Instance = new GameObject(typeof(T).Name).AddComponent<T>();
					DontDestroyOnLoad(_Instance.gameObject);
				}
				_Instance.AwakeLogic();
			}
			return _Instance;
		}
	}

	protected virtual void AwakeLogic()
	{
	}

	/// <summary>Gives the player the consumable: credits go onto the score bar and are saved.</summary>
	protected void RewardPlayer(Consumable consumable, decimal amount)
	{
		Monolith.Instance.playerScore.AddCredits(amount);
		App.Player.SaveState();
	}
}
