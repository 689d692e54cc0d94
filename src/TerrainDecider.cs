/*
 * Randomises the terrain generator's settings once in Start. Each Vector2 field is a range whose x
 * and y bound a Random.Range draw, and every drawn value is written straight into the
 * MeshGenerator in MG. For example, a TerrainSmoothingRange of (10, 30) gives a PerlinFrequency
 * anywhere from 10 to 30.
 */
using UnityEngine;

public class TerrainDecider : MonoBehaviour
{
    public Vector2 TerrainSmoothingRange, TerrainMultiplierRange, MountainThresholdRange, MountainHeightRange,
    MountMaskRange, BiomeThreshRange, MountMaskFreqDiv, MountNoiseFreqMult;

    public MeshGenerator MG;
    void Start()
    {
        float TSmoothing = UnityEngine.Random.Range(TerrainSmoothingRange.x, TerrainSmoothingRange.y);
        float TMult = UnityEngine.Random.Range(TerrainMultiplierRange.x, TerrainMultiplierRange.y);

        float MThresh = UnityEngine.Random.Range(MountainThresholdRange.x, MountainThresholdRange.y);
        float MHeight = UnityEngine.Random.Range(MountainHeightRange.x, MountainHeightRange.y);
        float MMaskRange = UnityEngine.Random.Range(MountMaskRange.x, MountMaskRange.y);

        float BiomeThresh = UnityEngine.Random.Range(BiomeThreshRange.x, BiomeThreshRange.y);

        // These two are ranges as well, feeding MountMaskDiv and MountNoiseMult.
        float MaskFreq = UnityEngine.Random.Range(MountMaskFreqDiv.x, MountMaskFreqDiv.y);
        float NoiseFreq = UnityEngine.Random.Range(MountNoiseFreqMult.x, MountNoiseFreqMult.y);

        //directly apply values to the mg
        MG.MountMaskThresh = MMaskRange;
        MG.MountainThresh = MThresh;
        MG.MountainHeight = MHeight;
        MG.PerlinNoiseMult = TMult;
        MG.PerlinFrequency = TSmoothing;
        MG.BiomeNoiseThresh = BiomeThresh;
        MG.MountMaskDiv = MaskFreq;
        MG.MountNoiseMult = NoiseFreq;
    }
}
