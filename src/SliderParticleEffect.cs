using UnityEngine;

/// <summary>The particles along a slider's fill.</summary>
public class SliderParticleEffect : MonoBehaviour
{
}
