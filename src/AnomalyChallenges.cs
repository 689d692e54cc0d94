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
        // These are list references, not copies, so removing from a Current list also removes from
        // the Lvl list.
        L1Current = Lvl1Challenges;
        L2Current = Lvl2Challenges;
        L3Current = Lvl3Challenges;
    }
}
