using UnityEngine;

/// <summary>The player's level and experience in the top bar.</summary>
public class PlayerExperienceBar : MonoBehaviour
{
	public UILabel levelLabel;
	public UILabel percentLabel;
	public UILabel expUntilNextLevelLabel;
	public UISlider slider;
	public SliderParticleEffect sliderEffect;
	public LevelupFrictionless levelupFrictionless;
}
