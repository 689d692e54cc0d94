/*
 * Publishes this object's transform in a static field during Awake, so other scripts can read it
 * in Start.
 */
using UnityEngine;

public class PlayerLocManager : MonoBehaviour
{
    public static Transform Player;

    void Awake()
    {
        Player = this.transform;
    }
}
