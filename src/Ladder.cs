/*
 * Turns a colliding object's FirstPersonMovement.IsUnderwater flag on when contact starts and off
 * when it ends, ignoring objects without that component.
 */
using UnityEngine;

public class Ladder : MonoBehaviour
{
    private void OnCollisionEnter(Collision collision)
    {
        if(collision.transform.GetComponent<FirstPersonMovement>())
        {
            collision.transform.GetComponent<FirstPersonMovement>().IsUnderwater = true;
        }
    }
    private void OnCollisionExit(Collision collision)
    {
        if (collision.transform.GetComponent<FirstPersonMovement>())
        {
            collision.transform.GetComponent<FirstPersonMovement>().IsUnderwater = false;
        }
    }
}
