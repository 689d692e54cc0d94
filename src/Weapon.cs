/*
 * Makes an equipped melee item raise the shared PlayerStats damage on left click. Attack sets each
 * flagged damage type to damage and shows the Axe prefab in the hand for half a second. Wait then
 * restores the values saved in Start after the same time. ItemSource reads PlayerStats when it is
 * hit, so the raised value applies to hits in that window.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Weapon : MonoBehaviour
{
    public Slot slot;
    Transform hand;
    public GameObject Axe;
    public float damage;
    float defTreeDam;
    float defRockDam;
    float defEnemyDam;
    AnimControl ac;

    public bool DoTreeDam;
    public bool DoRockDam;
    public bool DoEnemyDam;

    void Start()
    {
        slot = GetComponentInParent<Slot>();
        hand = GameObject.FindGameObjectWithTag("Hand").transform;
        // These are whatever PlayerStats holds when this Start runs, normally the 1, 3 and 5 set
        // in Inventory.Awake.
        defTreeDam = PlayerStats.PlayerTreeDamage;
        defRockDam = PlayerStats.PlayerRockDamage;
        defEnemyDam = PlayerStats.PlayerEnemyDamage;
        ac = FindObjectOfType<AnimControl>();
    }
    void Update()
    {
        if (Input.GetMouseButtonDown(0) && ac.attackCooldown >= 0 && slot.IsEquipped)
        {
            Attack();
        }
    }
    public void Attack()
    {
        if(DoRockDam)
        {
            PlayerStats.PlayerRockDamage = damage;
        }
        if(DoTreeDam)
        {
            PlayerStats.PlayerTreeDamage = damage;
        }
        if(DoEnemyDam)
        {
            PlayerStats.PlayerEnemyDamage = damage;
        }
        // For example, damage 6 with DoTreeDam makes tree hits deal 6 until Wait restores 3.
        GameObject swing = Instantiate(Axe, hand.transform.localPosition, hand.localRotation);
        swing.transform.parent = hand;
        // Zeroing the local pose after parenting places the swing exactly on the hand, and its
        // scale is copied from the hand's local scale.
        swing.transform.localPosition = Vector3.zero;
        swing.transform.localRotation = Quaternion.identity;
        swing.transform.localScale = hand.transform.localScale;
        Destroy(swing, 0.5f);
        StartCoroutine(Wait());

    }
    IEnumerator Wait()
    {
        yield return new WaitForSeconds(0.5f);
        if (DoRockDam)
        {
            PlayerStats.PlayerRockDamage = defRockDam;
        }
        if (DoTreeDam)
        {
            PlayerStats.PlayerTreeDamage = defTreeDam;
        }
        if (DoEnemyDam)
        {
            PlayerStats.PlayerEnemyDamage = defEnemyDam;
        }
    }
}
