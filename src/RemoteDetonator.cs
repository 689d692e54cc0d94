/*
 * Lets the player set off Explosive objects by pressing F while hovering over this device within
 * activateRadius. In Closest mode the first press arms the device by selecting the nearest
 * explosive that allows manual detonation, and the next press detonates it and disarms. In All
 * mode each press detonates every such explosive at once. Update mirrors the armed state onto the
 * indicator object every frame, and the player transform comes from PlayerLocManager.
 */
using UnityEngine;

public class RemoteDetonator : MonoBehaviour
{
    public enum AllorClosest {All, Closest};
    public AllorClosest allorClosest = AllorClosest.Closest;
    /// <summary>
    /// Only Closest mode sets this; in All mode it stays false.
    /// </summary>
    private bool Armed;
    Explosive selectedBoomer;
    public GameObject armedindicator;
    public float activateRadius;
    private Transform player;

    void Start()
    {
        player = PlayerLocManager.Player;
    }

    void Update()
    {
        armedindicator.SetActive(Armed);
    }

    void OnMouseOver()
    {
        if(Vector3.Distance(transform.position, player.position) < activateRadius)
        {
            if(Input.GetKeyDown(KeyCode.F))
            {
                if(allorClosest == AllorClosest.Closest)
                {
                    if(Armed == false)
                    {
                        //if not armed, take the closest detonatable explosive and select it as selectedboomer
                        Explosive selected = null;
                        // Starting cap on distance, so an explosive 10000 or more units away is
                        // never selected.
                        float near = 10000;

                        Explosive[] Boomers = FindObjectsOfType<Explosive>();

                        if(Boomers.Length >= 1)
                        {
                            foreach(Explosive ex in Boomers)
                            {
                                if(ex.CanManuallyDetonate == true)
                                {
                                    // The strict less-than keeps the first one found when two are
                                    // equally near.
                                    if(Vector3.Distance(ex.transform.position, this.transform.position) < near)
                                    {
                                            near = Vector3.Distance(ex.transform.position, this.transform.position);
                                            selected = ex;
                                    }
                                }
                            }
                        }

                        // The detonator arms only when an explosive was found.
                        selectedBoomer = selected;

                        Armed = selected != null;
                    }

                    else if (Armed == true)
                    {
                        // The selected explosive may have been destroyed since arming; in that
                        // case the press only disarms.
                        if(selectedBoomer != null)
                        {
                            selectedBoomer.PublicExplode();
                            selectedBoomer = null;
                            Armed = false;
                        }
                        else
                        {
                            selectedBoomer = null;
                            Armed = false;
                        }
                    }
                }

                else if(allorClosest == AllorClosest.All)
                {
                    Explosive[] Boomers = FindObjectsOfType<Explosive>();

                    if(Boomers.Length >= 1)
                    {
                        foreach(Explosive ex in Boomers)
                        {
                            if(ex.CanManuallyDetonate == true)
                            {
                                ex.PublicExplode();
                            }
                        }
                    }
                }
            }
        }
    }
}
