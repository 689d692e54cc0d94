/*
 * Gives a world object health that is worn down by player clicks and by direct TakeDamage calls,
 * and spawns its drops once the health reaches zero. A click counts only within 5 units of the
 * player and when the AnimControl cooldown allows it. The hit is then handed to a coroutine that
 * reads the shared PlayerStats damage values, so the result depends on whatever Weapon last set
 * them to.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ItemSource : MonoBehaviour
{
    public float health;
    float currentHealth;
    public GameObject DamageEffect;
    public GameObject[] DefDrops;
    public GameObject[] ChanceDrops;
    public float ChanceToDrop;
    Transform Player;
    AnimControl AC;
    public bool TakeRockDamage;
    public bool TakeTreeDamage;
    public bool TakeEnemyDamage;
    public float DamThresh;

    public Vector3 GetPointInBounds()
    {
        Bounds bounds = GetComponent<MeshRenderer>().bounds;
        // Half the extents around the centre keeps points inside the bounds, near their middle; e.g.
        // x bounds 10 to 20 give a range of 12.5 to 17.5.
        Vector3 half = bounds.extents / 2;
        var point = new Vector3(Random.Range(bounds.center.x - half.x, bounds.center.x + half.x), Random.Range(bounds.center.y - half.y, bounds.center.y + half.y), Random.Range(bounds.center.z - half.z, bounds.center.z + half.z));
        return new Vector3(point.x, point.y + 0.25f, point.z);
    }

    void Start()
    {
        Player = GameObject.FindGameObjectWithTag("Player").transform;
        AC = Player.GetComponent<AnimControl>();
        currentHealth = health;
    }

    private void OnMouseDown()
    {
        if(Vector3.Distance(transform.position, Player.position) <= 5 && AC.attackCooldown <= 0)
        {
            StartCoroutine(waitFrame());
        }
    }
    IEnumerator waitFrame()
    {
        // The coroutine resumes in a later frame, after Update has run, so a Weapon.Attack
        // triggered by the same click has already raised the PlayerStats values.
        yield return new WaitForSeconds(0.0001f);


        // Each enabled type whose current value reaches DamThresh subtracts separately, so the
        // flags add up. For example, with tree and rock both enabled at 3 and 1, DamThresh 1
        // removes 4, while DamThresh 2 removes only 3.
        if (TakeEnemyDamage && PlayerStats.PlayerEnemyDamage >= DamThresh)
        {
            currentHealth -= PlayerStats.PlayerEnemyDamage;
        }
        if (TakeTreeDamage && PlayerStats.PlayerTreeDamage >= DamThresh)
        {
            currentHealth -= PlayerStats.PlayerTreeDamage;
        }
        if (TakeRockDamage && PlayerStats.PlayerRockDamage >= DamThresh)
        {
            currentHealth -= PlayerStats.PlayerRockDamage;
        }

        Destroy(Instantiate(DamageEffect, transform.position, transform.rotation), 2);
        if (currentHealth <= 0)
        {
            Die();
        }
    }

    public void TakeDamage(float damage)
    {
        currentHealth -= damage;
        Destroy(Instantiate(DamageEffect, transform.position, transform.rotation), 2);
        Debug.Log(damage.ToString() + " " + gameObject.name);
        if (currentHealth <= 0)
        {
            Die();
        }
    }

    /// <summary>
    /// Destroy takes effect at the end of the frame, so transform.position and the MeshRenderer
    /// bounds used for the drops below can still be read.
    /// </summary>
    void Die()
    {
        if (transform.parent)
        {
            Destroy(transform.parent.gameObject);
        }
        else
        {
            Destroy(gameObject);
        }

        if (DefDrops.Length != 0)
        {
            for (int i = 0; i < DefDrops.Length; i++)
            {
                var Drop = Instantiate(DefDrops[i], new Vector3(transform.position.x, transform.position.y + 0.5f, transform.position.z), transform.rotation);
                Drop.GetComponent<Rigidbody>().AddTorque(Random.insideUnitSphere * 5);
            }
        }
        if (ChanceDrops.Length != 0)
        {
            for (int i = 0; i < ChanceDrops.Length; i++)
            {

                // Each chance drop is rolled on its own and spawns when the roll exceeds
                // ChanceToDrop. For example, a ChanceToDrop of 0.3 gives each item about a 70%
                // chance to drop.
                if (Random.value > ChanceToDrop)
                {
                    var Drop = Instantiate(ChanceDrops[i], GetPointInBounds(), transform.rotation);
                    Drop.GetComponent<Rigidbody>().AddTorque(Random.insideUnitSphere * 5);
                }
            }
        }
    }
}
