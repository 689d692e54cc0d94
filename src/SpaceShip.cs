/*
 * Runs the warp between planets. The menu picks a size and planet type, and Interplanetary clears
 * the current planet, toggles the menu and starts warpWait. warpWait plays a 7.5-second black-hole
 * and warp-light sequence and writes size and type into the Decider. It then shows the load
 * screen, calls Decide and finally sets HasEnteredOrbit, which SpaceLander.Land checks. Update
 * scales the black hole toward blackHoleVector3 while BlackHoleExpand is set, and hides the warp
 * button while warping.
 */
using System.Collections;
using UnityEngine;
using TMPro;
public class SpaceShip : MonoBehaviour
{
    enum State
    {
        Warping, Orbit
    }
    private State state = State.Orbit;
    public GameObject menu;
    public GameObject loadScreen;
    public GameObject TypesButton;
    public Transform blackHole;
    public bool BlackHoleExpand = false;
    public Vector3 blackHoleVector3;
    public static bool HasEnteredOrbit = false;
    public Transform Ship;

    private Decider dec;
    public ParticleSystem warpLights;
    public MultiPurposeButton warpButton;
    public int[] sizes;
    int size;
    int typeIndex;
    private void Start()
    {
        loadScreen.SetActive(false);
        dec = FindObjectOfType<Decider>();
        menu.SetActive(false);
        // Defaults of size 250 and type 6 (Rocky), so a warp without any menu choice still has
        // values to generate from.
        size = 250;
        typeIndex = 6;
        TypesButton.SetActive(false);
    }

    public void ToggleMenu()
    {
        // Opening frees the cursor and zeroes look sensitivity, move speed and velocity to freeze
        // the player; closing restores fixed values of 1 and 5.
        if (menu.activeInHierarchy)
        {
            menu.SetActive(false);
            Cursor.lockState = CursorLockMode.Locked;
            Cursor.visible = false;
            PlayerLocManager.Player.GetComponentInChildren<FirstPersonLook>().sensitivity = 1;
            PlayerLocManager.Player.GetComponent<FirstPersonMovement>().speed = 5;
        }
        else
        {
            menu.SetActive(true);
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
            PlayerLocManager.Player.GetComponentInChildren<FirstPersonLook>().sensitivity = 0;
            PlayerLocManager.Player.GetComponent<FirstPersonMovement>().speed = 0;
            PlayerLocManager.Player.GetComponent<Rigidbody>().velocity = Vector3.zero;
        }
    }

    public void SetSize(int index)
    {
        size = sizes[index];
        // Sizes of 500 and up unlock the type choice and take the current value of the Types-Large
        // dropdown. Smaller sizes hide it and force type 6. For example, with sizes {250, 500},
        // index 1 gives 500 and the dropdown's type.
        if (size >= 500)
        {
            TypesButton.SetActive(true);
            typeIndex = GameObject.Find("Types-Large").GetComponent<TMP_Dropdown>().value;
        }
        else
        {
            TypesButton.SetActive(false);
            typeIndex = 6;
        }
    }
    public void SetType(int index)
    {
        typeIndex = index;
    }
    public void Interplanetary()
    {
        dec.Clear();
        // Toggles the menu; when called while the menu is open, this closes it and relocks the
        // cursor.
        ToggleMenu();
        StartCoroutine(warpWait());
    }
    IEnumerator warpWait()
    {
        // Cleared for the warp and set once the new planet is generated, so Land waits for its ground.
        HasEnteredOrbit = false;

        warpLights.Play();
        state = State.Warping;
        BlackHoleExpand = true;
        blackHoleVector3 = new Vector3(5, 5, 5);
        // 5 seconds growing toward scale 5, then 2.5 seconds toward scale 2: 7.5 seconds of warp
        // in total.
        yield return new WaitForSeconds(5f);
        blackHoleVector3 = new Vector3(2, 2, 2);
        yield return new WaitForSeconds(2.5f);
        state = State.Orbit;
        BlackHoleExpand = false;
        warpLights.Stop();

        dec.Size = size;
        // Indices 0 to 5 map to Lush, Arid, Exotic, Radiated, Molten and Glacial, and 6 maps to
        // Rocky; any other value leaves planetType as it was.
        if (typeIndex == 0)
        {
            dec.planetType = Decider.PlanetTypes.Lush;
        }
        if (typeIndex == 1)
        {
            dec.planetType = Decider.PlanetTypes.Arid;
        }
        if (typeIndex == 2)
        {
            dec.planetType = Decider.PlanetTypes.Exotic;
        }
        if (typeIndex == 3)
        {
            dec.planetType = Decider.PlanetTypes.Radiated;
        }
        if (typeIndex == 6)
        {
            dec.planetType = Decider.PlanetTypes.Rocky;
        }
        if (typeIndex == 4)
        {
            dec.planetType = Decider.PlanetTypes.Molten;
        }
        if (typeIndex == 5)
        {
            dec.planetType = Decider.PlanetTypes.Glacial;
        }
        loadScreen.SetActive(true);
        // The short wait yields at least one frame, so the load screen can draw before Decide
        // runs.
        yield return new WaitForSeconds(0.01f);
        dec.Decide();
        HasEnteredOrbit = true;
    }
    private void Update()
    {
        if (BlackHoleExpand)
        {
            // A fixed factor of 0.025 closes 2.5% of the remaining gap each frame, so the growth
            // rate depends on frame rate.
            blackHole.localScale = Vector3.Lerp(blackHole.localScale, blackHoleVector3, 0.025f);
        }

        if (state == State.Orbit)
        {
            warpButton.gameObject.SetActive(true);
        }
        if(state == State.Warping)
        {
            warpButton.gameObject.SetActive(false);
        }

    }
}
