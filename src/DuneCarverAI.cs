/*
 * Controls a creature that roams around the player on the navmesh, hurts the player when its
 * damage point touches them, and stops to attack when close. Every walkTime seconds it picks a new
 * destination near the player. The attack coroutine pauses the agent and blocks turning and new
 * attacks for 6.25 seconds.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.AI;

public class DuneCarverAI : MonoBehaviour
{
    public NavMeshAgent agent;
    public Animator anim;
    public Transform damagePoint;
    public float playerRadius;

    public float ChaseRange;
    public float AttackRange;
    public float Damage;
    public float force;
    public float walkTime;

    Transform player;
    private float timer;

    bool coolingdownfromAttack;
    bool ticking;

    void Start()
    {
        agent = GetComponent<NavMeshAgent>();
        anim = GetComponent<Animator>();

        player = PlayerLocManager.Player;

        NavMeshHit closestHit;
        // Snaps the agent onto the nearest navmesh point within 10 units before it starts moving.
        NavMesh.SamplePosition(transform.position, out closestHit, 10, NavMesh.AllAreas);
        agent.Warp(closestHit.position);
    }

    Vector3 RandomNavSphere(float dist, Vector3 point)
    {
        NavMeshHit closestHit;
        NavMesh.SamplePosition(Random.insideUnitSphere * dist + point, out closestHit, dist, NavMesh.AllAreas);
        return closestHit.position;
    }

    void Update()
    {
        // ticking makes contact damage hit once per touch; it is re-armed only after the damage
        // point is more than 1 unit away, and at exactly 1 unit neither branch runs.
        if (Vector3.Distance(damagePoint.position, player.position) < 1f && ticking == false)
        {
            Vector3 forceDirection = player.position - transform.position;
            // The negated vector points from the player back to this creature, so the force pulls
            // toward it, and its size grows with the distance.
            player.GetComponent<Rigidbody>().AddForce(-forceDirection * force);
            player.GetComponent<playerHealth>().TakeDamage(Damage);
            ticking = true;
        }
        if (Vector3.Distance(damagePoint.position, player.position) > 1f && ticking == true)
        {
            ticking = false;
        }

        timer += Time.deltaTime;

        if (timer >= walkTime)
        {
            // Far from the player it aims anywhere within playerRadius of them; inside ChaseRange
            // it aims within 1 unit of them.
            if (Vector3.Distance(transform.position, player.position) >= ChaseRange)
            {
                Vector3 newpos = RandomNavSphere(playerRadius, player.position);
                agent.SetDestination(newpos);
            }
            else
            {
                Vector3 newpos = RandomNavSphere(1, player.position);
                agent.SetDestination(newpos);
            }
            timer = 0;
        }

        if (!coolingdownfromAttack)
        {
            if (Vector3.Distance(transform.position, player.position) <= ChaseRange)
            {
                transform.LookAt(player.position);
                // Keeping only the y and w parts turns the body about the vertical axis without
                // tilting it.
                transform.rotation = new Quaternion(0, transform.rotation.y, 0, transform.rotation.w);
            }
            if (Vector3.Distance(transform.position, player.position) <= AttackRange)
            {
                StartCoroutine(Attack());
            }
        }
    }

    IEnumerator Attack()
    {
        coolingdownfromAttack = true;
        agent.isStopped = true;
        agent.velocity = Vector3.zero;

        transform.LookAt(player.position);
        transform.rotation = new Quaternion(0, transform.rotation.y, 0, transform.rotation.w);
        anim.SetTrigger("Attack");

        yield return new WaitForSeconds(6.25f);

        agent.isStopped = false;
        coolingdownfromAttack = false;
    }
}
