/*
 * Shows and pays out the daily collect popup. On enable it sums the login bonus, bonus-wheel
 * winnings, more-games bonus and a VIP percentage into total and sets each group's visibility;
 * CollectBonus credits that total and starts the close animation, which calls back into
 * DelayCloseWindow. Closing posts BonusCollectShownPreviously with ShownPopup false, pairing with
 * the true posted 0.2 seconds after enabling. While nothing is collectable and the bonus wheel
 * does not handle collects, Update polls for a bonus. The static hasShown flag is shared by all
 * instances and switches the banners.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(StatViewReplicator))]
public class LoginBonusPopup : ConnectionlessPopupSingleton<LoginBonusPopup>
{

	
	protected const string TIMER_STATE = "timer_state";
	protected const string COLLECT_STATE = "collect_state";
	
	public GameObject WelcomeBanner;
	public GameObject BonusBanner;

	public GameObject LoginBonusGroup;
	public GameObject LoginGroup;
	public UILabel LoginBonusLabel;
	public DynamicCountdownLabel LoginTimerLabel;

	public GameObject VIPGroup;
	public UILabel VIPLabel;
	public UILabel VIPLevel;
	public UILabel VIPPercentage;

	public GameObject MoreGamesGroupEntire;

	public GameObject MoreGamesGroup;
	public UILabel MoreGamesLabel;
	public UILabel MoreGamesInstallLabel;
	public DynamicCountdownLabel MoreGamesTimerLabel;

	public GameObject TapGroup;
	public UILabel TapLabel;

	public UILabel TotalLabel;
    public LoginBonusCloseAnimation closeAnimator;

    public GameObject collectButton;
    public GameObject continueButton;

    public AlternativeDisplay alternativeDisplay;

	public GameObject bonusWheelGroup;
	public GameObject bonusWheelAmountGroup;
	public UILabel bonusWheelAmount;
	public GameObject bonusWheelTimer;

    public AudioClip windowPopUpSound;
	public AudioClip collectButtonClickSound;

	/// <summary>
	/// Sum of every amount shown; UpdateLabels picks the collect or continue button by it and
	/// CollectBonus credits all of it.
	/// </summary>
	private decimal total = 0m;
	/// <summary>
	/// True once anything is collectable; while false, Update keeps polling.
	/// </summary>
	private bool readyToCollect = false;
	private int internalTimer = 0;
	private StatViewReplicator statViewDisplay;
	static private bool hasShown = false;

	private void Awake()
	{
		statViewDisplay = this.GetComponent<StatViewReplicator>();
	}
	
	void OnEnable()
	{
		// UpdateLabels adds onto total, so resetting here keeps a re-opened popup from adding onto
		// the last payout.
		total = 0m;
		UpdateLabels();
        // Either source counts; when neither is available, Update polls for one.
        readyToCollect = BonusCollect.CanCollect() || MoreGamesBonusManager.CanCollect;

        MonoSingleton<SlotsSounds>.Instance.PlaySound(windowPopUpSound, "UI", false);
        // delaying so other popups can close if they need (ie notify the popup previous was closed).  Think of it more like a "overlay will present" type of thing.
        Invoke("LoginBonusPopupIsShown", 0.2f);
	}
	
	void LoginBonusPopupIsShown()
	{
		NotificationCenter.DefaultCenter.PostNotification(this, "BonusCollectShownPreviously", new Hashtable {{"ShownPopup", true}});
	}

	void UpdateLabels()
	{
		// Welcome banner on the first showing in this run, bonus banner afterwards; when
		// LoginManager.firstSession is true neither banner is changed.
		if(!hasShown && !LoginManager.firstSession)
		{
			NGUITools.SetActive(WelcomeBanner, true);
			NGUITools.SetActive(BonusBanner, false);
		}
		else if(hasShown && !LoginManager.firstSession)
		{
			NGUITools.SetActive(WelcomeBanner, false);
			NGUITools.SetActive(BonusBanner, true);
			LoginManager.firstSession = false;
		}

		// Base for the VIP bonus: the login bonus, replaced by a positive bonus-wheel amount under
		// the BonusWheel config; the more-games bonus never counts.
		decimal bonus = 0m;
		if(BonusCollect.CanCollect())
		{
			NGUITools.SetActive(LoginGroup, true);
			NGUITools.SetActive(LoginTimerLabel.gameObject, false);
			int loginBonus = BonusCollect.CalculateBonus(false);
			LoginBonusLabel.text = loginBonus.ToString(Game.numberFormatInt);
			total += loginBonus;
			bonus = loginBonus;
		}
		else
		{
			NGUITools.SetActive(LoginGroup, false);
			NGUITools.SetActive(LoginTimerLabel.gameObject, true);
		}

		// Read unconditionally but only counted when the app uses the bonus wheel for collects.
		decimal tempBonusWheelAmount = BonusWheelWindow.GetTotalWheelWinnings();
		if (App.Config.bonusCollectType == ApplicationConfig.BonusCollectType.BonusWheel)
		{
			// if the player has any bonus wheel winnings, add to display
			if(tempBonusWheelAmount > 0m)
			{
				total += tempBonusWheelAmount;

				NGUITools.SetActive(bonusWheelAmountGroup, true);
				NGUITools.SetActive(bonusWheelTimer, false);
				bonusWheelAmount.text = tempBonusWheelAmount.ToString(Game.numberFormatInt);
				bonus = tempBonusWheelAmount;
			}
			// (bonus wheel spun today or no bonus wheel winnings), show timer.
			else
			{
				NGUITools.SetActive(bonusWheelAmountGroup, false);
				NGUITools.SetActive(bonusWheelTimer, true);
			}
		}
		else
		{
			NGUITools.SetActive(bonusWheelGroup, false);
		}


		bool showMoreGames = FeatureLocker.IsFeatureUnlocked("MORE GAMES LOGIN", 6) && MoreGamesBonusManager.CanShowMoreGames;

		NGUITools.SetActive(MoreGamesGroupEntire, showMoreGames);

		if (showMoreGames)
		{
			MoreGamesInstallLabel.text = Localization.Localize("install_games", "INSTALL GAMES") + ": " + MoreGamesBonusManager.GamesInstalledRatio;

			if(MoreGamesBonusManager.CanCollect && showMoreGames)
			{
				NGUITools.SetActive(MoreGamesGroup, true);
				NGUITools.SetActive(MoreGamesTimerLabel.gameObject, false);
				MoreGamesLabel.text = MoreGamesBonusManager.GetTotalBonus().ToString(Game.numberFormatInt);
				// Added to total but not to bonus, so it earns no VIP percentage.
				total += MoreGamesBonusManager.GetTotalBonus();
			}
			else
			{
				NGUITools.SetActive(MoreGamesGroup, false);
				NGUITools.SetActive(MoreGamesTimerLabel.gameObject, true);
			}
		}
		// The login bonus group is hidden when the bonus wheel replaces it.
		NGUITools.SetActive(LoginBonusGroup, App.Config.bonusCollectType != ApplicationConfig.BonusCollectType.BonusWheel);

		SetTapGroup(NativeCallbacks.getTaps());

		VIPLevel.text = string.Format(Localization.Localize("level_with_vip_percent_lower", "Level {0} (+{1}%)"),
			DefaultHandler<VipHandler>.Instance.GetVIPLevel().ToString(),
			(DefaultHandler<VipHandler>.Instance.GetLoginBonusPercentByLevel() * 100f).ToString());

		// Example: a login bonus of 1000 at 0.1 adds 100, so total is 1100; under the bonus wheel
		// with 500 winnings as well, bonus is 500 and total is 1000 + 500 + 50 = 1550.
		decimal vipBonus = (decimal)DefaultHandler<VipHandler>.Instance.GetLoginBonusPercentByLevel() * bonus;
		VIPLabel.text = vipBonus.ToString(Game.numberFormatInt);
		total += vipBonus;

		if(alternativeDisplay != null)
		{
			alternativeDisplay.ShowAlternative(App.Config.bonusCollectType == ApplicationConfig.BonusCollectType.BonusWheel);
		}

        // A total of zero or less shows only the continue button.
        NGUITools.SetActive(collectButton, total > 0);
        NGUITools.SetActive(continueButton, total <= 0);
        statViewDisplay.SetStatViewActive(total > 0, false);

		TotalLabel.text = total.ToString(Game.numberFormatInt);
	}

	void SetTapGroup(int taps)
	{
        taps = -1;
		if (taps <= 0)
		{
			NGUITools.SetActive(TapGroup, false);
			return;
		}

		if (!hasShown && taps > 0)
		{
			TapLabel.text = taps.ToString(Game.numberFormatInt);
			total += taps;
			TotalLabel.text = total.ToString(Game.numberFormatInt);
		}
		else
		{
			taps = 0;
			TapLabel.text = taps.ToString(Game.numberFormatInt);
		}
	}

	void CollectBonus()
	{
		// Without a player nothing is collected and the window stays open.
		if (App.Player == null)
		{
			return;
		}
        statViewDisplay.SetStatViewActive(total > 0, false);
		int bonusAmount = BonusCollect.CalculateBonus(false);

		// Only a collectable login bonus stamps the collection time and amount, saves, tracks the
		// events and handles bonus spins; the other amounts are paid below regardless.
		bool executeCollect = BonusCollect.CanCollect();

		if(executeCollect)
		{
			App.Player.last_daily_credits = DateTimeCheat.UtcNow;
			App.Player.last_daily_amount = BonusCollect.CalculateBonus(false);

			App.Player.SaveState();
			BonusCollect.SetUpState();
			Dictionary<string, object> purchasedItems = new Dictionary<string, object>();
			purchasedItems.Add("Amount", BonusCollect.CalculateBonus(false));
			App.Tracker.track(Events.BONUS_COLLECTED, purchasedItems, false);
			App.Tracker.track(Events.PERIODIC_CREDITS, "Amount", App.Player.last_daily_amount);
					
			if (FeatureLocker.FeatureExists("CLUBS") && FeatureLocker.IsFeatureUnlocked("CLUBS", 10))
			{
				ClubManager.contribute(ClubManager.ClubPointsEarned_CollectBonus, ContributionCondition.BONUS_COLLECT, true);
			}
			
			bool hasBonusSpins = Game.numberOfBonusSpins > 0;
			
			// With bonus spins pending, a machine chooser opens at priority 146 instead of machine
			// launching being allowed.
			if (hasBonusSpins)
			{
                MonoSingleton<GameControlUI>.Instance.HideMainMenuUI();
				// Thus the message is sent to this machine when it loads
				SlotsEngine.Instance.activateBonusSpinsOnNextMachine = true;
				// This ensures only this machine has this functionality
				ConnectionlessPopupManager.EnableWindow<BonusSpinsChooseMachine>(146);				
			}
			else
			{
				MachineStateManager.Instance.AllowMachineLaunching(true); 	
			}
			
			// This notification lets the Slot Machine know it has a new
			// Welcome Bonus and is ready to start counting it.
			NotificationCenter.DefaultCenter.PostNotification(this, "OnBonusCollected");
		}

		// always set taps.  If it's output but wasn't collected, would likely have gone away
		SetTapGroup(0);
		NativeCallbacks.tapsCollected = true;


		if (MoreGamesBonusManager.CanCollect)
		{
			MoreGamesBonusManager.CanCollect = false;
		}

		BonusWheelWindow.HandleBonusCollected();
		// Collecting marks the popup as shown, so the next opening shows the bonus banner.
		hasShown = true;
		// Credits the whole total, including wheel, more-games and VIP amounts, even when the
		// login bonus itself was not collectable.
		App.Player.AddCredits(total);
		App.Player.SaveState();

		// The animator receives whether credits were paid; without one the window closes at once.
		if (closeAnimator)
		{
			closeAnimator.DoCloseAnimation(total > 0m);
		}
		else
		{
			DeactivateWindow();
		}

		// Sound, push scheduling, average bet and challenge tracking run only when something was
		// paid.
		if (total > 0m)
		{
			MonoSingleton<SlotsSounds>.Instance.PlaySound(MonoSingleton<SlotsSounds>.Instance.wins.collectWinSound, "UI", false);
			BonusCollect.SchedulePushNotifications();
			Game.CalcAverageBet();
			MonoSingletonSelfGenerating<ChallengeTracker>.Instance.CollectedLoginBonus();

			if (SlotsApp.getGame() == GlobalGameNames.GameNames.MULTI_SLOTS)
			{
				if (SlotsApp.GetUmbrellaGame() == UmbrellaGames.GameNames.ELVIS_COMPLETE ||
					SlotsApp.GetUmbrellaGame() == UmbrellaGames.GameNames.FLAPJACK)
				{
					SlotsRNGGod.fifthBoostedSpins = 50;
				}	
			}
		}

		MonoSingleton<SlotsSounds>.Instance.PlaySound(collectButtonClickSound, "UI", false);
	}

	private void DeactivateWindow()
	{
		NGUITools.SetActive(gameObject, false);
		NotificationCenter.DefaultCenter.PostNotification(this, "BonusCollectShownPreviously", new Hashtable { { "ShownPopup", false } });
	}

	public void DelayCloseWindow(float delay)
	{
		// CancelInvoke clears every pending Invoke on this popup, including a still-pending
		// LoginBonusPopupIsShown or an earlier close, so only the latest delay applies.
		CancelInvoke();
		Invoke("DeactivateWindow", delay);
	}

	void Update()
	{
		// Polls every 15th frame, e.g. frames 15, 30 and 45, and not at all under the bonus wheel
		// config or once collectable.
		if ((++internalTimer) % 15 != 0 || App.Config.bonusCollectType == ApplicationConfig.BonusCollectType.BonusWheel || readyToCollect)
		{
			return;
		}

		// Assignment binds loosest, so readyToCollect receives the whole OR; a true result stops
		// polling and refreshes the labels.
		if (readyToCollect = BonusCollect.CanCollect() || MoreGamesBonusManager.CanCollect)
		{
			UpdateLabels();
		}
	}
}
