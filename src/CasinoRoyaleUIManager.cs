/*
 * Fills the current slot game event's labels, icon and progress slider from the SlotsEngine
 * singleton, and eases the slider toward the event's progress. UpdateLabel reads the event state
 * and sets a flag; Update then moves the slider each frame until it reaches the new value. A
 * tooltip, registered for the "ShowEventTooltip" notification, runs as a chain of scale tweens in
 * which each step names the next: grow, wait five seconds and shrink, then reset and hide.
 */
using UnityEngine;

public class CasinoRoyaleUIManager : MonoBehaviour
{
	[SerializeField]
	private UILabel scoreLabel;

	[SerializeField]
	private UILabel targetLabel;

	[SerializeField]
	private UILabel totalNumberOfTicketsLabel;

	[SerializeField]
	private UILabel spinExchangeRatesLabel;

	[SerializeField]
	private UILabel spinExchangeRatesCostLabel;

	[SerializeField]
	private UILabel totalNumberOfSpinsLabel;

	[SerializeField]
	private UILabel lastWinLabel;

	[SerializeField]
	private UISprite gameModeImage;

	[SerializeField]
	private UISlider targetSlider;

	[SerializeField]
	private TweenScale tooltipTween;

	private float newScore;

	private bool animateScoreBar;

	private int currRateCost = 1;

	private string inGameSpriteName = "icon_{0}_ingame";

	private float animationDuration = 1f;

	private void Start()
	{
		NotificationCenter.DefaultCenter.AddObserver(this, "ShowEventTooltip");
	}

	/// <summary>
	/// Does nothing when no game event is set, so every label keeps its old text. The "##,###"
	/// format prints nothing for zero, so a zero score or target shows only its caption; the win
	/// label shows an empty value unless the last win is above zero.
	/// </summary>
	public void UpdateLabel()
	{
		if (MonoSingletonSelfGenerating<SlotsEngine>.Instance.currentGameEvent != null)
		{
			gameModeImage.spriteName = string.Format(inGameSpriteName, MonoSingletonSelfGenerating<SlotsEngine>.Instance.currentGameEvent.getCurrentReward().name.ToLower());
			totalNumberOfTicketsLabel.text = MonoSingletonSelfGenerating<SlotsEngine>.Instance.currentGameEvent.hardCurrencyAmount.ToString();
			// Plural text is chosen only above one, so both zero and one read SPIN.
			spinExchangeRatesLabel.text = "+" + MonoSingletonSelfGenerating<SlotsEngine>.Instance.GetGameEventCurrencyExchange() + " " + ((MonoSingletonSelfGenerating<SlotsEngine>.Instance.GetGameEventCurrencyExchange() > 1) ? Localization.Localize("spins", "SPINS") : Localization.Localize("spin", "SPIN"));
			spinExchangeRatesCostLabel.text = Localization.Localize("cost", "COST") + ":  " + currRateCost;
			scoreLabel.text = Localization.Localize("score", "SCORE") + ": " + MonoSingletonSelfGenerating<SlotsEngine>.Instance.GetGameEventScore(string.Empty).ToString("##,###");
			targetLabel.text = Localization.Localize("target_upper", "TARGET") + ": " + MonoSingletonSelfGenerating<SlotsEngine>.Instance.currentGameEvent.getCurrentReward().softCurrencyTarget.ToString("##,###");
			newScore = (float)MonoSingletonSelfGenerating<SlotsEngine>.Instance.currentGameEvent.getCurrentProgress();
			animateScoreBar = true;
			totalNumberOfSpinsLabel.text = MonoSingletonSelfGenerating<SlotsEngine>.Instance.GetGameEventSpinCurrency() + "\n" + ((MonoSingletonSelfGenerating<SlotsEngine>.Instance.GetGameEventSpinCurrency() > 1) ? Localization.Localize("spins", "SPINS") : Localization.Localize("spin", "SPIN"));
			lastWinLabel.text = Localization.Localize("WIN", "WIN") + ": " + ((MonoSingletonSelfGenerating<SlotsEngine>.Instance.GetLastWinPoints() > 0) ? MonoSingletonSelfGenerating<SlotsEngine>.Instance.GetLastWinPoints().ToString("##,###") : string.Empty);
		}
	}

	/// <summary>
	/// Each frame the slider covers the fraction deltaTime / animationDuration of the remaining
	/// gap, so it slows as it nears the target. Example: slider 0.2, target 0.8, deltaTime 0.02 and
	/// duration 1 give 0.2 + 0.6 × 0.02 = 0.212.
	/// </summary>
	private void AnimateScoreBar()
	{
		if (targetSlider.sliderValue != newScore)
		{
			targetSlider.sliderValue += (newScore - targetSlider.sliderValue) * (Time.deltaTime / animationDuration);
		}
		else
		{
			animateScoreBar = false;
		}
	}

	private void Update()
	{
		if (animateScoreBar)
		{
			AnimateScoreBar();
		}
	}

	/// <summary>
	/// Reconfigures and restarts the one shared tween; func is the method called when the tween
	/// finishes, which is how the tooltip steps chain.
	/// </summary>
	private void ResetTooltipTween(float initX, float initY, float initZ, float newX, float newY, float newZ, float delayDuration, string func = "")
	{
		tooltipTween.from = new Vector3(initX, initY, initZ);
		tooltipTween.to = new Vector3(newX, newY, newZ);
		tooltipTween.delay = delayDuration;
		tooltipTween.callWhenFinished = func;
		tooltipTween.Reset();
	}

	/// <summary>
	/// Ignored while the tooltip is already showing; otherwise the Y scale grows from 0 to 1 with
	/// no delay.
	/// </summary>
	public void ShowEventTooltip()
	{
		if (!tooltipTween.gameObject.activeSelf)
		{
			tooltipTween.gameObject.SetActive(true);
			tooltipTween.enabled = true;
			ResetTooltipTween(1f, 0f, 1f, 1f, 1f, 1f, 0f, "ExchangeSpinTooltipTweenEnded");
		}
	}

	public void ExchangeSpinTooltipTweenEnded()
	{
		tooltipTween.enabled = true;
		ResetTooltipTween(1f, 1f, 1f, 1f, 0f, 1f, 5f, "DisableTooltip");
	}

	/// <summary>
	/// Puts back the opening tween setup before hiding, so the next ShowEventTooltip starts from
	/// the same state.
	/// </summary>
	public void DisableTooltip()
	{
		ResetTooltipTween(1f, 0f, 1f, 1f, 1f, 1f, 0f, "ExchangeSpinTooltipTweenEnded");
		tooltipTween.gameObject.SetActive(false);
	}
}
