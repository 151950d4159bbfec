/*
 * Emits one particle a set delay after each enable and clears any left when disabled.
 */
using UnityEngine;

public class FiveOfAKind : MonoBehaviour
{
    public ParticleSystem blast;
    public float delay = 0.45f;

    void OnEnable()
    {
        Invoke("Blast", delay);
    }

    void OnDisable()
    {
        blast.Clear();
    }

    void Blast()
    {
        blast.Emit(1);
    }
}
