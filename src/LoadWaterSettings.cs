/*
 * Applies water settings held in static fields, shared by every instance, to this object's own
 * material and Damager. Start gives the renderer a copy of the Water material, so colour changes
 * leave the shared asset alone. Update pushes the static colours and damage settings across each
 * frame, writing only the values that differ.
 */
using UnityEngine;

public class LoadWaterSettings : MonoBehaviour
{
    public UnityEngine.Rendering.PostProcessing.PostProcessVolume PP;
    public Material Water;
    public static Color waterColourA;
    public static Color waterColourB;
    public static bool DoDamage;
    public static float damageAmount;
    public Damager damager;
    Material runtimeMat;
    public Renderer renderer;

    private void Start()
    {
        runtimeMat = new Material(Water);
        renderer.material = runtimeMat;
    }

    private void OnDestroy()
    {
        // The copy belongs to this instance, so it goes with it.
        Destroy(runtimeMat);
    }

    /// <summary>
    /// Any caller can change the damage settings for every instance at once, and each instance
    /// picks them up on its next Update.
    /// </summary>
    public static void SetDamage(bool value, float dmgAmount)
    {
        DoDamage = value;
        damageAmount = dmgAmount;
    }

    void Update()
    {
        if(runtimeMat.GetColor("_Water_A") != waterColourA)
        {
            runtimeMat.SetColor("_Water_A", waterColourA);
        }
        if (runtimeMat.GetColor("_Water_B") != waterColourB)
        {
            runtimeMat.SetColor("_Water_B", waterColourB);
        }
        if(damager.IsActivated != DoDamage)
        {
            damager.IsActivated = DoDamage;
        }
        if(damager.damage != damageAmount)
        {
            damager.damage = damageAmount;
        }
    }
}
