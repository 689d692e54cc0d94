/*
 * Destroys any object on the Item layer that enters this trigger.
 */
using UnityEngine;

public class ItemDeleter : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.layer == LayerMask.NameToLayer("Item"))
        {
            Destroy(other.gameObject);
        }
    }
}
