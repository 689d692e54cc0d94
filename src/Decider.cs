using UnityEngine;

/// <summary>
/// Decides and builds a planet of the chosen type and size: terrain, water, gases, scatters, ores,
/// villages, storms and an anomaly portal. Clear removes the last one.
/// </summary>
public class Decider : MonoBehaviour
{
    public enum PlanetTypes {Lush, Arid, Exotic, Radiated, Rocky, Molten, Glacial}
    public PlanetTypes planetType;
    /// <summary>
    /// Side length of the terrain; SpaceShip sets it from its sizes, 250 to 1500.
    /// </summary>
    public int Size = 250;

    [Header("Planet")]
    public bool HasWater;
    public float WaterLevel;
    public bool HasXenon, HasOxygen, HasNitrogen, HasCarbonDioxide, HasHydrogen, HasMethane;

    [Header("Scene")]
    public MeshGenerator MG;
    public ScatterManager SM;
    public ScatterTypes ST;
    public OreScatterer OS;
    public VillageSpawner VS;
    public StormSpawner SS;
    public GameObject Water;
    public GameObject AnomalyChallenge;

    [Header("Amounts for a planet of size 250; they grow in step with Size")]
    public float Trees = 20;
    public float Shrubs = 20;
    public float STs = 10;
    public float UWs = 5;
    public float Rocks = 10;
    public float Grass = 5;
    public float WaterDamage = 5;

    float scale;

    void Scatter(GameObject ob, float amount, bool HasLimit, bool IsUnderwater, float MaxHeight)
    {
        // Types without this kind of scatter leave the prefab empty.
        if (ob)
        {
            SM.ScatterObjects(ob, amount * scale, HasLimit, IsUnderwater, MaxHeight);
        }
    }

    public void Decide()
    {
        scale = Size / 250f;
        MG.xSize = Size;
        MG.zSize = Size;

        // Arid and Rocky planets are dry; elsewhere the water stands in the low part of the ground.
        HasWater = planetType != PlanetTypes.Arid && planetType != PlanetTypes.Rocky;
        WaterLevel = HasWater ? Random.Range(0, MG.PerlinNoiseMult / 2) : 0;
        MG.HasWater = HasWater;
        MG.WaterLevel = WaterLevel;
        SM.CheckUnderwater = HasWater;
        Water.SetActive(HasWater);
        Water.transform.position = new Vector3(Size / 2f, WaterLevel, Size / 2f);
        Water.transform.localScale = new Vector3(Size, Water.transform.localScale.y, Size);
        // The A and B colours are paired by index.
        int colour = Random.Range(0, ST.watercolourAs.Length);
        LoadWaterSettings.waterColourA = ST.watercolourAs[colour];
        LoadWaterSettings.waterColourB = ST.watercolourBs[colour];
        bool hurts = planetType == PlanetTypes.Radiated || planetType == PlanetTypes.Molten;
        LoadWaterSettings.SetDamage(hurts, hurts ? WaterDamage : 0);

        HasXenon = Random.value > 0.5f;
        HasOxygen = Random.value > 0.5f;
        HasNitrogen = Random.value > 0.5f;
        HasCarbonDioxide = Random.value > 0.5f;
        HasHydrogen = Random.value > 0.5f;
        HasMethane = Random.value > 0.5f;

        Gradient[] colours = ST.Rocky;
        GameObject trees = null, shrubs = null, sts = null, hazards = null;
        GameObject[] uws = new GameObject[0];
        switch (planetType)
        {
            case PlanetTypes.Lush:
                colours = ST.Lush; trees = ST.LushTrees; shrubs = ST.LushShrubs; sts = ST.LushSTs; uws = ST.LushUWs;
                break;
            case PlanetTypes.Arid:
                colours = ST.Arid; trees = ST.AridTrees; shrubs = ST.AridShrubs; sts = ST.AridSTs; hazards = ST.AridHazards;
                break;
            case PlanetTypes.Exotic:
                colours = ST.Exotic; trees = ST.ExoticTrees; shrubs = ST.ExoticShrubs; sts = ST.ExoticSTs; uws = ST.ExoticUWs; hazards = ST.ExoticHazards;
                break;
            case PlanetTypes.Radiated:
                colours = ST.Radiated; trees = ST.RadiatedTrees; shrubs = ST.RadiatedShrubs; sts = ST.RadiatedSTs; uws = ST.RadiatedUWs; hazards = ST.RadiatedHazards;
                break;
            case PlanetTypes.Molten:
                colours = ST.Molten; trees = ST.MoltenTrees; shrubs = ST.MoltenShrubs; sts = ST.MoltenSTs; hazards = ST.MoltenHazards;
                break;
            case PlanetTypes.Glacial:
                colours = ST.Glacial; trees = ST.GlacialTrees; shrubs = ST.GlacialShrubs; sts = ST.GlacialSTs; hazards = ST.GlacialHazards;
                break;
        }
        MG.Generate(colours);

        Scatter(trees, Trees, true, false, 20);
        Scatter(shrubs, Shrubs, false, false, 100);
        Scatter(sts, STs, false, false, 100);
        if (HasWater)
        {
            foreach (GameObject uw in uws)
            {
                Scatter(uw, UWs, false, true, 100);
            }
        }
        Scatter(ST.Rocks, Rocks, false, false, 100);
        Scatter(hazards, ST.HazardAmounts[(int)planetType], false, false, 100);
        foreach (GameObject special in ST.Specials)
        {
            Scatter(special, 1, false, false, 100);
        }
        SM.ScatterObjects(ST.Probe, 1, false, false, 100);

        if (planetType == PlanetTypes.Lush || planetType == PlanetTypes.Exotic)
        {
            foreach (GameObject grass in ST.Grasses)
            {
                SM.ScatterPlacers(grass, 0, Vector3.zero, Grass * scale);
            }
        }
        OS.Begin(Size);
        if (planetType == PlanetTypes.Lush)
        {
            VS.BeginProcess();
        }

        // AnomalyScatter finds the challenge world by name in its Start, and Find sees only active
        // objects; the portal hides it again.
        AnomalyChallenge.SetActive(true);
        SM.ScatterObjects(ST.Anomalies[Random.Range(0, ST.Anomalies.Length)], 1, false, false, 100);

        SS.StormTypes = new GameObject[] { ST.Hurricane, ST.Tornado };
        SS.enabled = true;

        FindObjectOfType<SpaceShip>().loadScreen.SetActive(false);
    }

    public void Clear()
    {
        foreach (Transform scatter in MG.ScatterParent)
        {
            Destroy(scatter.gameObject);
        }
        VS.ClearAllVillages();
        // A storm's trigger sits on a child and moves its parent, so the parent is the storm.
        foreach (StormTrigger storm in FindObjectsOfType<StormTrigger>())
        {
            Destroy(storm.transform.parent.gameObject);
        }
        SS.enabled = false;
        SS.StopAllCoroutines();
        MG.Clear();
        Water.SetActive(false);

        HasWater = false;
        MG.HasWater = false;
        HasXenon = false;
        HasOxygen = false;
        HasNitrogen = false;
        HasCarbonDioxide = false;
        HasHydrogen = false;
        HasMethane = false;
    }
}
