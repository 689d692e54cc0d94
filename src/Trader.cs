/*
 * Runs a trader that can wander a village on the navmesh and opens a shared trading menu when the
 * player is near, pointing at it and pressing F. Start reads its name, trade points and a trade
 * pool from the scene's TradesList, and draws this trader's own trades once. Opening the menu
 * fills the shared title, quote and trade points and freezes the player. Closing it clears them
 * and restores the look sensitivity and speed saved on opening.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.AI;

public class Trader : MonoBehaviour
{
    public type Type;
    public GameObject tradingMenu;
    public List<GameObject> MyTrades;
    public Transform[] tradePoints;

    public float distance;
    Transform player;

    public string Name;
    public List<GameObject> trades;

    Animator anim;

    bool MenuOpen;
    float defSensit;
    float defSpeed;

    public Transform Head;

    [Header("Navmesh Wandering")]
    public bool DoWander;
    public float wanderTimer;
    public float wanderRadius;
    public float speed;
    public NavMeshAgent agent;

    public Vector3 villageCentre;

    float timer;

    /// <summary>
    /// Picks a random point within dist of villageCentre, not of the trader, and snaps it to the
    /// navmesh within dist, so wandering stays around the village.
    /// </summary>
    Vector3 RandomNavSphere(float dist)
    {
        NavMeshHit closestHit;
        NavMesh.SamplePosition(Random.insideUnitSphere * dist + villageCentre, out closestHit, dist, NavMesh.AllAreas);
        return closestHit.position;
    }

    public enum type
    {
        villager,
        baser
    }

    private void Start()
    {
        // The Animator is optional here, but Update uses it whenever DoWander is set, so wandering
        // traders need one.
        if(GetComponent<Animator>())
        {
            anim = GetComponent<Animator>();
        }
        if (DoWander)
        {
            agent = GetComponent<NavMeshAgent>();
            NavMeshHit closestHit;
            // Snaps the agent onto the nearest navmesh point within 10 units.
            NavMesh.SamplePosition(transform.position, out closestHit, 10, NavMesh.AllAreas);
            agent.Warp(closestHit.position);
        }
        TradesList tradesList = FindObjectOfType<TradesList>();
        // Every trader uses the same menu object and trade points from TradesList, so only one
        // trader's trades can be shown at a time.
        tradingMenu = tradesList.villagerMenu;
        tradingMenu.SetActive(false);
        player = PlayerLocManager.Player;
        Name = tradesList.NameGenerator();

        tradePoints = tradesList.tradePoints;


        if (Type == type.villager)
            trades = new List<GameObject>(tradesList.VillageTrades);
        else
            trades = new List<GameObject>(tradesList.BaseTrades);

        // Draws one trade per trade point without replacement from a copy of the pool, so the
        // shared lists stay whole and no pool entry is drawn twice; for example, 5 entries and 3
        // points leave 2 behind. The pool needs at least as many entries as there are points, or
        // indexing the emptied list throws.
        MyTrades = new List<GameObject>(tradePoints.Length);
        for (int i = 0; i < tradePoints.Length; i++)
        {
            int tradeIndex = Random.Range(0, trades.Count);

            MyTrades.Add(trades[tradeIndex]);

            trades.RemoveAt(tradeIndex);
        }
    }

    private void Update()
    {
        if (DoWander)
        {
            if (agent.velocity != Vector3.zero)
            {
                anim.SetBool("Walking", true);
            }
            else
            {
                anim.SetBool("Walking", false);
            }
        }

        if (DoWander)
        {
            timer += Time.deltaTime;

            // The timer resets even while the menu is open, so a skipped move waits a full
            // wanderTimer more.
            if (timer >= wanderTimer)
            {
                if (MenuOpen == false)
                {
                    Vector3 newpos = RandomNavSphere(wanderRadius);
                    agent.SetDestination(newpos);
                }
                timer = 0;
            }
        }
    }

    private void OnMouseOver()
    {
        // OnMouseOver fires only while the cursor is over this trader's collider, so both pointing
        // and being within distance are needed.
        if (Vector3.Distance(player.position, transform.position) <= distance)
        {
            if (Input.GetKeyDown(KeyCode.F))
            {
                // F toggles the menu. Opening it frees the cursor, stops the agent, fills the
                // title and quote, spawns one trade under each trade point and freezes player look
                // and movement. While another trader holds the shared menu open, F here does nothing.
                if (MenuOpen == false && !tradingMenu.activeSelf)
                {
                    Cursor.lockState = CursorLockMode.None;
                    Cursor.visible = true;

                    if (DoWander)
                    {
                        agent.isStopped = true;
                        agent.velocity = Vector3.zero;
                    }

                    tradingMenu.SetActive(true);

                    // The two face each other, with the added up vector tilting each look slightly
                    // upward.
                    transform.forward = (player.position - transform.position + Vector3.up).normalized;
                    player.forward = (transform.position - player.position + Vector3.up).normalized;

                    foreach (Transform child in tradingMenu.transform)
                    {
                        if (child.name == "Title")
                        {
                            child.GetComponent<TMP_Text>().text = Name;
                        }
                        if (child.name == "Quote")
                        {
                            child.GetComponent<TMP_Text>().text = FindObjectOfType<TradesList>().QuoteGenerator();
                        }
                    }
                    // Each trade point shows this trader's own trade drawn in Start.
                    for (int i = 0; i < tradePoints.Length; i++)
                    {
                        Instantiate(MyTrades[i],
                                    tradePoints[i].position,
                                    tradePoints[i].rotation,
                                    tradePoints[i]);
                    }
                    MenuOpen = true;

                    // The values are saved just before they are zeroed, so closing restores what
                    // the player had when this menu opened.
                    defSensit = FindObjectOfType<FirstPersonLook>().sensitivity;
                    defSpeed = player.GetComponent<FirstPersonMovement>().speed;

                    FindObjectOfType<FirstPersonLook>().sensitivity = 0f;
                    player.GetComponent<FirstPersonMovement>().speed = 0f;

                    // Clearing the velocity stops the player from sliding on while movement speed
                    // is zero.
                    player.GetComponent<Rigidbody>().velocity = Vector3.zero;

                }
                else if (MenuOpen)
                {
                    Cursor.lockState = CursorLockMode.Locked;
                    Cursor.visible = false;

                    if (DoWander)
                        agent.isStopped = false;

                    foreach (Transform child in tradingMenu.transform)
                    {
                        if (child.name == "Title")
                        {
                            // The title and quote are reset to fixed text before the menu is
                            // hidden.
                            child.GetComponent<TMP_Text>().text = "NAME";
                        }
                        if (child.name == "Quote")
                        {
                            child.GetComponent<TMP_Text>().text = "QUOTE";
                        }
                    }
                    for (int i = 0; i < tradePoints.Length; i++)
                    {
                        // Each point received one trade on opening, so removing its first child
                        // clears it; Destroy takes effect at the end of the frame.
                        if(tradePoints[i].childCount > 0)
                        Destroy(tradePoints[i].GetChild(0).gameObject);
                    }
                    tradingMenu.SetActive(false);
                    MenuOpen = false;

                    FindObjectOfType<FirstPersonLook>().sensitivity = defSensit;
                    player.GetComponent<FirstPersonMovement>().speed = defSpeed;
                }
            }
        }
    }
}
