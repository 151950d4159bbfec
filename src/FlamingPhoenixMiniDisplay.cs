/*
 * Lights a row of orbs to count how many times the winnings multiplier has risen during a respin
 * run on the two Phoenix machines. Spin notifications drive it: a spin start feeds the machine
 * multiplier into UpdatePhoenix, and a spin end shows the display when a respin run is about to
 * begin and hides it when one ends. lastMult and activeCount hold the count between spins and go
 * back to 1 and -1 when the multiplier falls.
 */
using UnityEngine;

public class FlamingPhoenixMiniDisplay : MonoBehaviour
{
    public GameObject display;
    public Color disabledColor = Color.grey;
    public Color activeColor = Color.yellow;

    public PhoenixOrb[] phoenix;

    /// <summary>
    /// -1 means no orb is lit; a value n lights orbs 0 to n.
    /// </summary>
    int activeCount = -1;
    decimal lastMult = 1;

    void Awake()
    {
        Initialize();
    }

    void OnEnable()
    {
         // Turns every orb off but leaves lastMult and activeCount as they were.
         SetUpDisplay(-1);
    }

    void Initialize()
    {
        NotificationCenter.DefaultCenter.AddObserver(this, "OnSpinStarted");
        NotificationCenter.DefaultCenter.AddObserver(this, "OnSpinEnded");

        DisplaySetActive(false);
    }

    void OnSpinStarted()
    {
        if (SlotsEngine.Instance.machine.type == SlotMachine.MachineType.FlamingPhoenix ||
            SlotsEngine.Instance.machine.type == SlotMachine.MachineType.PhoenixDeluxe)
            UpdatePhoenix(SlotsEngine.Instance.machine.creditWinningsMult);
    }

    void OnSpinEnded()
    {
        // Shown when the coming spin is a respin and the current one is not, so it appears before
        // the first respin.
        if(SlotsEngine.Instance.machine.NextToken() == SlotMachine.SpinType.RESPIN && SlotsEngine.Instance.machine.spinType != SlotMachine.SpinType.RESPIN)
        {
            DisplaySetActive(true);
        }

        if (SlotsEngine.Instance.machine.spinType == SlotMachine.SpinType.RESPIN && SlotsEngine.Instance.machine.NextToken() != SlotMachine.SpinType.RESPIN)
        {
            // Hidden once a respin is followed by a spin of another type.
            DisplaySetActive(false);
        }
    }

    void UpdatePhoenix(decimal multiplier)
    {
        // Restrain activeCount from running 
        if (lastMult == multiplier)
        {
            return;
        }

        // Reset activeCount when multiplier rool back to default
        if (multiplier > lastMult)
        {
            lastMult = multiplier;
            // Example: a rise from 1 to 2 makes activeCount 0 and lights orb 0; a later rise to 3
            // lights orbs 0 and 1; a drop back to 1 unlights all.
            activeCount++;
        }
        else if (lastMult != multiplier )
        {
            activeCount = -1;
            lastMult = 1;
        }

        SetUpDisplay(activeCount);
    }

    void SetUpDisplay(int count)
    {
        for (int i = 0; i < phoenix.Length; i++)
        { 
            if(count == -1)
            {
                PhoenixSetActive(i, false);
            }
            else
            {
                // Decide to activate or to deactivate
                PhoenixSetActive(i, i <= count);
            }
        }
    }

    void DisplaySetActive(bool isActive)
    {
        NGUITools.SetActive(display, isActive);
    }

    void PhoenixSetActive(int index, bool isActive)
    {
        PhoenixOrb p = phoenix[index];

        if(isActive)
        {             
            p.fireEffect.Play(true);
            p.blastEffect.Play();
        }
        else
        {
            p.fireEffect.Stop(true);
        }

        // With t fixed at 1 or 0 the orb gets exactly the active or the disabled colour.
        p.orbSprite.color = Color.Lerp(disabledColor, activeColor, isActive ? 1 : 0);
    }

    [System.Serializable]
    public class PhoenixOrb
    {
        public ParticleSystem fireEffect;
        public ParticleSystem blastEffect;
        public UISprite orbSprite;
    }
}
