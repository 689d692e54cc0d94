using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds the challenge spawn positions for each level, from which entries are removed as they are
/// used.
/// </summary>
public class AnomalyChallenges : MonoBehaviour
{
    public List<Vector3> Lvl1Challenges;
    public List<Vector3> Lvl2Challenges;
    public List<Vector3> Lvl3Challenges;

    public List<Vector3> L1Current;
    public List<Vector3> L2Current;
    public List<Vector3> L3Current;

    private void Start()
    {
        // Copies, so the Lvl lists keep every challenge while used ones leave the Current lists.
        L1Current = new List<Vector3>(Lvl1Challenges);
        L2Current = new List<Vector3>(Lvl2Challenges);
        L3Current = new List<Vector3>(Lvl3Challenges);
    }
}
