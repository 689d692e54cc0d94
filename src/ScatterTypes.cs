/*
 * Holds Inspector-assigned prefabs, hazard amounts, water colours and colour gradients, grouped
 * under biome names, for the scattering and terrain code to read. It has no behaviour of its own.
 */
using UnityEngine;

public class ScatterTypes : MonoBehaviour
{
    [Header("Objects")]
    public GameObject Probe;
    public GameObject ExoticHazards, AridHazards, MoltenHazards, GlacialHazards, RadiatedHazards;
    public float[] HazardAmounts;
    public GameObject AridTrees, ExoticTrees, LushTrees, RadiatedTrees, MoltenTrees, GlacialTrees;
    public GameObject[] Grasses;
    public GameObject LushShrubs, AridShrubs, ExoticShrubs, RadiatedShrubs, MoltenShrubs, GlacialShrubs;
    public GameObject LushSTs, AridSTs, ExoticSTs, RadiatedSTs, MoltenSTs, GlacialSTs;
    public GameObject[] LushUWs, ExoticUWs, RadiatedUWs;
    public GameObject[] Specials, Anomalies;
    public GameObject Rocks;
    public Color[] watercolourAs, watercolourBs;
    public GameObject Hurricane, Tornado;


    [Header("Colours")]
    public Gradient[] Rocky;
    public Gradient[] Lush, Arid, Exotic, Radiated, Molten, Glacial;
}
