/*
 * Moves the ship between the orbit dock and a random landing point on the generated planet, and
 * handles the player boarding and leaving it. Land and TakeOff set lerpingTarget and currentState
 * and start MoveToPosition. Update finishes a move once the ship is within 0.5 units of the
 * target, switching to Landed or Orbit and setting the static IsCurrentlyLanded that Scanner
 * reads. Update also shows the land or takeoff button for the state. Boarding with F freezes the
 * player's movement components and parents the player inside; pressing F again leaves once
 * canplayerexit allows it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpaceLander : MonoBehaviour
{
    public float flightTime;
    public Transform Ship;
    private Decider dec;
    enum State
    {
        Landed, Flying, Landing, Orbit
    }
    /// <summary>
    /// The ship starts in orbit, so only the land button shows at first.
    /// </summary>
    private State currentState = State.Orbit;
    bool checkingForLanding = false;
    Vector3 lerpingTarget;
    public static bool IsCurrentlyLanded = false;
    public Transform spaceDock;

    public Transform PlayerInnerPos;
    public Transform PlayerExitPos;

    public float BoardingDistance;
    Transform player;
    bool PlayerBoarded = false;
    bool canplayerexit = false;

    public GameObject beacon;

    public GameObject landButton;
    public GameObject takeoffButton;
    /// <summary>
    /// Advances t by deltaTime/time each frame, so the move lasts about `time` seconds.
    /// Vector3.Slerp clamps t to 0..1, so the final overshooting step lands exactly on Target.
    /// Slerp treats positions as vectors from the world origin, so the path curves rather than
    /// running straight.
    /// </summary>
    public IEnumerator MoveToPosition(Transform moveTransform, Vector3 Target, float time)
    {
        Vector3 currentPos = moveTransform.position;
        float t = 0f;
        while (t < 1)
        {
            t += Time.deltaTime / time;
            moveTransform.position = Vector3.Slerp(currentPos, Target, t);
            yield return null;
        }
    }

    IEnumerator boardWaiter()
    {
        // Delays re-enabling exit, so the same F press that boarded cannot also pass Update's exit
        // check.
        yield return new WaitForSeconds(0.01f);
        canplayerexit = true;
    }

    private void OnMouseOver()
    {
        // OnMouseOver runs only while the cursor is over this object's collider. Boarding also
        // needs F pressed, the player within BoardingDistance and the player not already aboard.
        if(Input.GetKeyDown(KeyCode.F) && Vector3.Distance(player.position, Ship.position)< BoardingDistance && !PlayerBoarded)
        {
            PlayerBoarded = true;
            player.GetComponent<Inventory>().enabled = false;
            player.GetComponent<FirstPersonMovement>().CanMove = false;
            player.GetComponent<Jump>().enabled = false;
            // Kinematic, so physics does not push the player off the interior point while they
            // ride as a child of it.
            player.GetComponent<Rigidbody>().isKinematic = true;
            player.position = PlayerInnerPos.position;
            player.parent = PlayerInnerPos;
            canplayerexit = false;
            StartCoroutine(boardWaiter());
        }
    }
    private void Start()
    {
        player = PlayerLocManager.Player;
        dec = FindObjectOfType<Decider>();
    }
    public void Land()
    {
        // Land does nothing until SpaceShip has finished generating a planet and set
        // HasEnteredOrbit.
        if (!SpaceShip.HasEnteredOrbit)
        {
            return;
        }
        canplayerexit = false;
        RaycastHit hit;
        Vector3 target = new Vector3();
        // Runs once per accepted sample. A rejected hit does i--, so i++ brings it back to 0 and
        // the loop retries. A ray that hits nothing leaves i at 0, so the loop ends with target
        // still at the zero vector.
        for (int i = 0; i == 0; i++)
        {
            // Casts down from height 250 at a random x and z in the middle third of the 0..Size
            // range; for example, Size 250 gives roughly 83 to 167 on each axis.
            if(Physics.Raycast(new Vector3(Random.Range(dec.Size/3, dec.Size / 3 * 2), 250, Random.Range(dec.Size / 3, dec.Size / 3 * 2)), Vector3.down, out hit))
            {
                // Rejects points at or below the water level on planets with water, and hits on
                // the Scenery layer.
                if (dec.HasWater && hit.point.y <= dec.WaterLevel)
                {
                    i--;
                }
                else if(hit.collider.gameObject.layer == LayerMask.NameToLayer("Scenery"))
                {
                    i--;
                }
                else
                {
                    target = hit.point;
                }
            }
        }
        lerpingTarget = target;
        currentState = State.Landing;
        // Arms Update's arrival test, which compares the ship against lerpingTarget.
        checkingForLanding = true;
        StartCoroutine(MoveToPosition(Ship, target, flightTime));
    }
    public void TakeOff()
    {
        canplayerexit = false;
        beacon.SetActive(false);
        // Cleared at the start of takeoff rather than on arrival, so Scanner drops its markers
        // immediately.
        IsCurrentlyLanded = false;
        lerpingTarget = spaceDock.position;
        currentState = State.Flying;
        checkingForLanding = true;
        StartCoroutine(MoveToPosition(Ship, spaceDock.position, flightTime));
    }
    private void Update()
    {
        if (checkingForLanding)
        {
            // Because Slerp ends exactly on the target, this 0.5-unit test passes by the final
            // frame of the move.
            if(Vector3.Distance(Ship.position, lerpingTarget) <= 0.5f)
            {
                checkingForLanding = false;
                if (currentState == State.Landing)
                {
                    beacon.SetActive(true);
                    // Exit is re-allowed only on arrival, so a boarded player cannot leave while
                    // the ship is landing or flying.
                    canplayerexit = true;
                    currentState = State.Landed;
                    IsCurrentlyLanded = true;
                }
                else if(currentState == State.Flying)
                {
                    currentState = State.Orbit;
                    // Same as landing: exit is allowed again only once the ship reaches the dock.
                    canplayerexit = true;
                    IsCurrentlyLanded = false;
                }
            }
        }


        // Exit restores everything boarding disabled, moves the player to PlayerExitPos and
        // unparents them.
        if (PlayerBoarded && canplayerexit)
        {
            if (Input.GetKeyDown(KeyCode.F))
            {
                canplayerexit = false;
                PlayerBoarded = false;
                player.GetComponent<Inventory>().enabled = true;
                player.GetComponent<FirstPersonMovement>().CanMove = true;
                player.GetComponent<Jump>().enabled = true;
                player.GetComponent<Rigidbody>().isKinematic = false;
                player.position = PlayerExitPos.position;
                player.parent = null;
            }
        }
        // Only Landed shows takeoff and only Orbit shows land; both moving states hide both
        // buttons.
        if (currentState == State.Landed)
        {
            landButton.SetActive(false);
            takeoffButton.SetActive(true);
        }
        if(currentState == State.Flying)
        {
            landButton.SetActive(false);
            takeoffButton.SetActive(false);
        }
        if (currentState == State.Orbit)
        {
            landButton.SetActive(true);
            takeoffButton.SetActive(false);
        }
        if (currentState == State.Landing)
        {
            landButton.SetActive(false);
            takeoffButton.SetActive(false);
        }
    }
}
