/*
 * Sets IsUnderwater on a FirstPersonMovement whose collider enters this trigger and clears it when
 * that collider leaves; other colliders are ignored.
 */
using UnityEngine;

public class WaterTrigger : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if (other.GetComponent<FirstPersonMovement>())
        {
            other.GetComponent<FirstPersonMovement>().IsUnderwater = true;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.GetComponent<FirstPersonMovement>())
        {
            other.GetComponent<FirstPersonMovement>().IsUnderwater = false;
        }
    }
}
