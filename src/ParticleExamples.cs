/*
 * Serializable description of one particle effect example, with its prefab and spawn transform.
 */
using UnityEngine;

[System.Serializable]
public class ParticleExamples {
    public string title;

    [TextArea]
    public string description;

    public bool isWeaponEffect;
    public GameObject particleSystemGO;
    public Vector3 particlePosition;
    public Vector3 particleRotation;
}
