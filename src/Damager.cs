/*
 * Hurts and knocks back the player on contact, through the collision or trigger callback chosen by
 * Type. CoolType limits repeats: Timer blocks further hits until a coroutine has waited timer
 * seconds, and Distance blocks them until Update sees the player at least distance away. None hits
 * on every physics step while touching. Attack can also fire an animator trigger and particles
 * before it applies force and damage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Damager : MonoBehaviour
{
    public bool IsActivated;
    Transform player;

    [Header("Basics")]
    public contactType Type;
    public float damage;
    public float force;

    [Header("Cooldown")]
    public coolType CoolType;

    public enum contactType
    {
        Collision, Trigger, Distance
    }

    public enum coolType
    {
        Timer, Distance, None
    }

    public float timer;
    public float distance;
    bool distanceWait;
    bool cooldownWait;

    [Header("Particles (optional)")]
    public ParticleSystem[] particle;
    [Header("Animation (optional)")]
    public Animator anim;
    public string trigger;

    void OnCollisionStay(Collision collision)
    {
        if (Type == contactType.Collision)
        {
            if (collision.transform.tag == "Player")
            {
                if (CoolType == coolType.Timer && cooldownWait == false)
                {
                    Attack(collision.transform);
                    cooldownWait = true;
                }
                if (CoolType == coolType.Distance && distanceWait == false)
                {
                    Attack(collision.transform);
                    distanceWait = true;
                }
                if (CoolType == coolType.None)
                {
                    Attack(collision.transform);
                }
            }
        }
    }

    private void OnTriggerStay(Collider collision)
    {
        if (Type == contactType.Trigger)
        {
            if (collision.transform.tag == "Player")
            {
                if (CoolType == coolType.Timer && cooldownWait == false)
                {
                    Attack(collision.transform);
                    cooldownWait = true;
                }
                if (CoolType == coolType.Distance && distanceWait == false)
                {
                    Attack(collision.transform);
                    distanceWait = true;
                }
                if (CoolType == coolType.None)
                {
                    Attack(collision.transform);
                }
            }
        }
    }

    private void Attack(Transform player)
    {
        this.player = player;

        if (anim)
        {
            anim.SetTrigger(trigger);
        }

        if(particle.Length > 0)
        {
            for (int i = 0; i < particle.Length; i++)
            {
                particle[i].Play();
            }
        }

        // The push vector is not normalised, so it grows with distance: a player 2 units away with
        // force 10 gets a push of 20.
        Vector3 forceDirection = player.position - transform.position;
        player.GetComponent<Rigidbody>().AddForce(forceDirection * force);
        // Both calls need a Rigidbody and a playerHealth on the player object.
        player.GetComponent<playerHealth>().TakeDamage(damage);

        if (CoolType == coolType.Timer)
        {
            // Only the timer mode needs a coroutine; distance mode is cleared by Update.
            StartCoroutine(cooldown());
        }
    }

    IEnumerator cooldown()
    {
        yield return new WaitForSeconds(timer);

        cooldownWait = false;
    }

    private void Update()
    {
        // The player field is set by Attack before distanceWait can become true, so it is never
        // read here before a first hit.
        if(distanceWait)
            if(Vector3.Distance(transform.position, player.position) >= distance)
            {
                distanceWait = false;
            }
    }
}
