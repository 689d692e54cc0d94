/*
 * Static holders, so any component can read the world seed and the scatter prefabs without an
 * instance.
 */
using UnityEngine;

public class Seed
{
    public static int WorldSeed = default;
    public static GameObject[] Scatters;
}
