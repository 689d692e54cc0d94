/*
 * Dims every active light found at Start while the player is inside this trigger, and restores the
 * saved intensities when the player leaves.
 */
using UnityEngine;

public class DarknessTrigger : MonoBehaviour
{
    public Light[] Lights;
    float[] defintensities;
    public float dimmedIntensity = 0.1f;

    private void Start()
    {
        Lights = FindObjectsOfType<Light>();
        defintensities = new float[Lights.Length];
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            for (int i = 0; i < Lights.Length; i++)
            {
                // Intensities are saved at entry, not at Start, so changes made to the lights in
                // the meantime are restored too.
                defintensities[i] = Lights[i].intensity;
                Lights[i].intensity = dimmedIntensity;
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            for (int i = 0; i < Lights.Length; i++)
            {
                Lights[i].intensity = defintensities[i];
            }
        }
    }
}
