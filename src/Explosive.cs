/*
 * Makes an object a bomb. The player arms it by pressing F while the pointer is over it and they
 * are within ActivationDistance, or other code arms it through PublicCountdown or PublicExplode.
 * The countdown swaps in flashMat for half of each one-second step, then explodes. An explosion
 * spawns the effect and decal scaled to maxRange and pushes the player if they are in range. It
 * sets off other explosives within maxRange after a short delay, so blasts chain outward, and
 * damages ItemSources in range.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Explosive : MonoBehaviour
{
    public float baseDamage;
    public float maxRange;
    public bool CanManuallyDetonate = true;
    public float Countdown = 5;
    public float ActivationDistance = 2;
    public GameObject effect;
    public GameObject decal;
    public Material flashMat;
    public bool Debug;

    Transform player;

    private void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player").transform;
    }

    bool IsCountingDown;
    private void OnMouseOver()
    {
        if (CanManuallyDetonate && Vector3.Distance(transform.position, player.position) <= ActivationDistance && !IsCountingDown && Input.GetKeyDown(KeyCode.F))
        {
            IsCountingDown = true;
            Destroy(GetComponent<ResourcePickup>());
            StartCoroutine(countDown());
        }
    }

    public void PublicCountdown()
    {
        StartCoroutine(countDown());
    }

    IEnumerator countDown()
    {
        // Each pass takes one second, so Countdown 5 gives a five-second fuse. A fractional value
        // rounds up: 2.5 runs three passes (i = 0, 1, 2).
        for(int i = 0; i < Countdown; i++)
        {
            yield return new WaitForSeconds(.5f);
            Material def = GetComponent<MeshRenderer>().material;
            GetComponent<MeshRenderer>().material = flashMat;
            yield return new WaitForSeconds(.5f);
            GetComponent<MeshRenderer>().material = def;
        }
        Explode();
    }

    public void PublicExplode()
    {
        StartCoroutine(tick());
    }

    IEnumerator tick()
    {
        // Waiting means Explode is not re-entered from inside the triggering blast's loops, and
        // each link of a chain fires 0.1 s after the one before it.
        yield return new WaitForSeconds(.1f);
        Explode();
    }

    bool exploded;
    void Explode()
    {
        // Two blasts in one frame can both tick this explosive; only the first goes off.
        if (exploded) return;
        exploded = true;
        GameObject e = Instantiate(effect, transform.position, Quaternion.identity);
        e.transform.localScale = new Vector3(maxRange, maxRange, maxRange);

        GameObject d = Instantiate(decal, transform.position, Quaternion.identity);
        d.transform.localScale = new Vector3(maxRange, maxRange, maxRange);

        if (Vector3.Distance(transform.position, player.position) <= maxRange)
        {
            // The push is baseDamage times ten, and AddExplosionForce fades it with distance to
            // zero at maxRange.
            player.GetComponent<Rigidbody>().AddExplosionForce(baseDamage * 10, transform.position, maxRange);
        }

        foreach(Explosive x in FindObjectsOfType<Explosive>())
        {
            if (Vector3.Distance(transform.position, x.transform.position) <= maxRange)
            {
                x.PublicExplode();
            }
        }

        foreach(ItemSource x in FindObjectsOfType<ItemSource>())
        {
            if (Vector3.Distance(transform.position, x.transform.position) <= maxRange)
            {
                x.TakeDamage(baseDamage);
            }
        }

        Destroy(e, 2);
        Destroy(d, 20);
        Destroy(gameObject);
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = new Color(1, 0, 0, .5f);
        Gizmos.DrawSphere(transform.position, maxRange);
    }
}
