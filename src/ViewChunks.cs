/*
 * Switches an object on or off by its distance to the player. In the default mode, Ob (the first
 * child unless set) starts hidden, is activated within Threshold and is deactivated beyond it.
 * With DisableRigidbody, Ob (this object unless set) stays active, but its rigidbody is made
 * kinematic and collision-free when far and restored when near.
 */
using UnityEngine;

public class ViewChunks : MonoBehaviour
{
    public Transform Player;
    public float Threshold = 20;
    public GameObject Ob;
    public bool DisableRigidbody;
    Rigidbody rb;
    private void Awake()
    {
        // Ob defaults only when it was not assigned in the inspector.
        if (!Ob)
            if (DisableRigidbody)
                Ob = this.gameObject;
            else Ob = transform.GetChild(0).gameObject;

        if (DisableRigidbody)
            rb = Ob.GetComponent<Rigidbody>();

        // Hidden from Awake, so the object stays off until the first distance check shows the
        // player nearby.
        if (!DisableRigidbody)
            Ob.SetActive(false);
    }
    private void Start()
    {
        // The player is looked up in Start, after Awake has already set up Ob.
        Player = PlayerLocManager.Player;
    }
    private void Update()
    {
        // A destroyed Ob compares as false in Unity, so nothing runs once it is gone.
        if (Ob)
        {
            // Strict < here and > below, so at exactly Threshold neither branch runs and the
            // current state is kept.
            if (Vector3.Distance(transform.position, Player.position) < Threshold)
            {
                if (!DisableRigidbody)
                    Ob.SetActive(true);

                if (DisableRigidbody)
                {
                    rb.isKinematic = false;
                    rb.detectCollisions = true;
                }
            }
            if (Vector3.Distance(transform.position, Player.position) > Threshold)
            {
                if(!DisableRigidbody)
                    Ob.SetActive(false);

                if (DisableRigidbody)
                {
                    rb.isKinematic = true;
                    rb.detectCollisions = false;
                }
            }
        }
    }
}
