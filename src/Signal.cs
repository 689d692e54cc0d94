/*
 * Each Signal adds itself to the static activeSignals list when enabled and removes itself when
 * disabled or destroyed; Scanner reads this list to create and prune its markers. The OnDestroy
 * removal finds nothing when OnDisable has already run, since List.Remove just returns false.
 */
using System.Collections.Generic;
using UnityEngine;

public class Signal : MonoBehaviour
{
    [TextArea]
    public string SignalName;
    public Color signalColour;
    public static List<Signal> activeSignals = new List<Signal>();
    private void OnEnable()
    {
        activeSignals.Add(this);
    }
    private void OnDisable()
    {
        activeSignals.Remove(this);
    }
    private void OnDestroy()
    {
        activeSignals.Remove(this);
    }
}
