/*
 * Drives the flame ball that shows the winnings multiplier on the two Phoenix machines. At each
 * spin start the label shows the machine's multiplier, each rise steps rankIndex up and any fall
 * resets it to -1. The step becomes a divisor for the flame particle rates and a blend factor for
 * the ball and text colours, so flames grow denser and colours move toward the max with each rise,
 * and the fire pillars start on the fourth rise.
 */
using UnityEngine;

public class FlamingPhoenixUI : MonoBehaviour
{
    public UISprite ballSprite;
    public UILabel multiplierLabel;

    public ParticleSystem flameBody; 
    public ParticleSystem flameTail; 
    public ParticleSystem flameDetail;
    public ParticleSystem flameBlast;

    public ParticleSystem firePillarL; 
    public ParticleSystem firePillarR;

    public Color startColor = Color.yellow;
    public Color maxColor = Color.red;
    public Color textStartColor = Color.blue;
    public Color textMaxColor = Color.cyan;

    public TweenAlpha[] fireFade = new TweenAlpha[2];

    /// <summary>
    /// Number of rises the colour ramp spans, and the largest divisor applied to the flame rates.
    /// </summary>
    float totalRank = 4;
    decimal cachedMulti = 1;
    float rankIndex = -1;

    float bodyEmission = 15;
    float tailEmission = 70;
    float detailEmission = 10;

    float tailSpeed = 0.87f;

    void Awake()
    {
        Initialize();
    }

    void Initialize()
    {
        NotificationCenter.DefaultCenter.AddObserver(this, "OnSpinStarted");
    }

    void OnSpinStarted()
    {
        if (SlotsEngine.Instance.machine.type == SlotMachine.MachineType.FlamingPhoenix ||
            SlotsEngine.Instance.machine.type == SlotMachine.MachineType.PhoenixDeluxe)
            SetMultiplier(SlotsEngine.Instance.machine.creditWinningsMult);
    }

    void SetMultiplier(decimal mult)
    {

        // The label is set before the change check, so it updates even when the multiplier is the
        // same.
        multiplierLabel.text = "x" +SlotsEngine.Instance.machine.creditWinningsMult;

        if (cachedMulti == mult)
            return;

        if (cachedMulti < mult)
        {
            rankIndex += 1;
        }
        else
        {            
            rankIndex = -1;
        }

        cachedMulti = mult;

        // First rise: rankIndex 0, rank 4, rates divided by 4 (body 3.75, tail 17.5, detail 2.5);
        // fourth rise: rank 1, full rates and pillars on. After a fall rankIndex is -1, so rank is
        // 5, above totalRank, and becomes 0, which stops the flames.
        float rank = totalRank - rankIndex;        
        if (rank > totalRank)
            rank = 0;

        ModifyEffect(rank, rankIndex + 1);
    }

    void ModifyEffect(float stage, float index)
    {
        if (stage > 0)
        {
            flameBody.emissionRate = bodyEmission / stage;
            flameTail.emissionRate = tailEmission / stage;
            flameTail.startSpeed = tailSpeed / stage;
            flameDetail.emissionRate = detailEmission / stage;
            flameBody.Play(true);
            flameBlast.Play(true);
            if (stage == 1)
            {
                firePillarL.Play(true);
                firePillarR.Play(true);
                TweenFireFade(true);
            }

            PlaySound();
        }
        else
        {
            flameBody.Stop(true);
            firePillarL.Stop(true);
            firePillarR.Stop(true);

            TweenFireFade(false);
        }

        // index over totalRank grows by 0.25 per rise; Color.Lerp clamps it, so rises past the
        // fourth stay at the max colour.
        ballSprite.color = Color.Lerp(startColor, maxColor, index / totalRank);
        multiplierLabel.color = Color.Lerp(textStartColor, textMaxColor, index / totalRank);
    }

    void TweenFireFade(bool direction)
    {
        for (int i = 0; i < fireFade.Length; i++)
        {
            fireFade[i].Play(direction);
        }
    }

    void PlaySound()
    {
        // Plays only when the level has a sound set with a respin clip.
        if(LevelManager.CurrentLevel.soundSet)
        { 
            if(LevelManager.CurrentLevel.soundSet.respin)
                MonoSingleton<SlotsSounds>.Instance.PlaySound(LevelManager.CurrentLevel.soundSet.respin, "UI", false);
        }
    }
}
