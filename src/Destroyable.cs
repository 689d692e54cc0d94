/*
 * Right-clicking this object while the cursor is over it destroys it.
 */
using UnityEngine;

public class Destroyable : MonoBehaviour
{
    void OnMouseOver()
    {
        if (Input.GetMouseButtonDown(1))
        {
            Destroy(this.gameObject);
        }
    }
}
