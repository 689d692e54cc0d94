using UnityEngine;

/// <summary>
/// A fire that ParticleCollision puts out when its particles hit this object's collider.
/// </summary>
public class ExtinguishableFire : MonoBehaviour
{
    public bool IsExtinguished;

    public void Extinguish()
    {
        // Only the first hit puts it out; later hits change nothing.
        if (IsExtinguished)
        {
            return;
        }
        IsExtinguished = true;
        foreach (ParticleSystem fire in GetComponentsInChildren<ParticleSystem>())
        {
            fire.Stop();
        }
    }
}
