/*
 * While the parent Slot reports equipped, the scanner shows one marker sphere per active Signal.
 * Each sphere is parented to the main camera, tinted with the signal's colour and labelled with
 * its name. Each frame while landed, every sphere turns to face its signal, and spheres whose
 * signal has left Signal.activeSignals are destroyed. spheres and signalsTracked are parallel
 * lists: index i in one matches index i in the other, so every removal takes both at the same
 * index. Unequipping or leaving landed state destroys all spheres, and spheres are created only on
 * the equip transition.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class Scanner : MonoBehaviour
{
    public GameObject SignalSphere;
    public Material defaultMaterial;
    public float waitTime;
    private bool Equipped;
    /// <summary>
    /// Kept index-aligned with spheres: OnEquip adds to both in the same iteration.
    /// </summary>
    List<GameObject> spheres = new List<GameObject>();
    List<Signal> signalsTracked = new List<Signal>();
    private void OnEquip()
    {
        foreach(Signal signal in Signal.activeSignals)
        {
            GameObject sphere = Instantiate(SignalSphere, Camera.main.transform.position, Quaternion.identity, Camera.main.transform);
            spheres.Add(sphere);
            signalsTracked.Add(signal);
            // A fresh copy per sphere, so setting its colour leaves defaultMaterial and the other
            // spheres unchanged.
            Material mat = new Material(defaultMaterial);
            mat.color = signal.signalColour;
            sphere.GetComponentInChildren<TMP_Text>().text = signal.SignalName;
            sphere.GetComponentInChildren<Identifier>().GetComponent<MeshRenderer>().material = mat;
        }
    }
    private void UnEquip()
    {
        // Walks backward so removing index i never shifts an index that is still to be visited.
        for(int i = spheres.Count - 1; i >= 0; i--)
        {
            Destroy(spheres[i]);
            signalsTracked.Remove(signalsTracked[i]);
            spheres.Remove(spheres[i]);
        }
    }

    private void Update()
    {
        // Equipped remembers the last seen state, so OnEquip and UnEquip run once per transition
        // rather than every frame.
        if(GetComponentInParent<Slot>().IsEquipped && !Equipped)
        {
            Equipped = true;
            OnEquip();
        }
        if((!GetComponentInParent<Slot>().IsEquipped) && Equipped)
        {
            Equipped = false;
            UnEquip();
        }

        if (Equipped)
        {
            if (SpaceLander.IsCurrentlyLanded)
            {
                // Backward for the same reason as in UnEquip: pruning index i leaves lower indices
                // in place.
                for (int i = signalsTracked.Count - 1; i >= 0; i--)
                {
                    if (Signal.activeSignals.Contains(signalsTracked[i]))
                    {
                        spheres[i].transform.LookAt(signalsTracked[i].transform);
                    }
                    else
                    {
                        Destroy(spheres[i]);
                        signalsTracked.Remove(signalsTracked[i]);
                        spheres.Remove(spheres[i]);
                    }
                }
            }
            else
            {
                // Markers are only kept while landed; after takeoff they come back only through a
                // new equip transition.
                for (int i = spheres.Count - 1; i >= 0; i--)
                {
                    Destroy(spheres[i]);
                    signalsTracked.Remove(signalsTracked[i]);
                    spheres.Remove(spheres[i]);
                }
            }
        }
    }
}
