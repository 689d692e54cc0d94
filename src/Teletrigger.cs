/*
 * Moves any collider with an attached rigidbody that enters this trigger to target's position;
 * colliders without a rigidbody are ignored.
 */
using UnityEngine;

public class Teletrigger : MonoBehaviour
{
    public Transform target;
    private void OnTriggerEnter(Collider other)
    {
        if (other.attachedRigidbody)
        {
            other.transform.position = target.position;
        }
    }
}
