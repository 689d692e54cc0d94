/*
 * Spawns SplashEffect at the position of any collider entering this trigger and destroys the
 * effect 0.3 seconds later.
 */
using UnityEngine;

public class Splash : MonoBehaviour
{
    public GameObject SplashEffect;
    private void OnTriggerEnter(Collider other)
    {
        Vector3 pos = other.transform.position;
        GameObject effect = Instantiate(SplashEffect, pos, Quaternion.identity);
        Destroy(effect, 0.3f);
    }
}
