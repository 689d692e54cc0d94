/*
 * Casts a ray straight down from its transform each LateUpdate to set isGrounded; when selected in
 * the editor it draws that ray, white up to the hit point or red at full length when nothing is
 * hit.
 */
using UnityEngine;

public class GroundCheck : MonoBehaviour
{
    public float maxGroundDistance = .3f;
    public bool isGrounded;

    private void LateUpdate()
    {
        isGrounded = Physics.Raycast(transform.position, Vector3.down, maxGroundDistance);
    }

    private void OnDrawGizmosSelected()
    {
        bool rayDidHit = Physics.Raycast(transform.position, Vector3.down, out RaycastHit hit, maxGroundDistance);

        if (rayDidHit)
        {
            Debug.DrawLine(transform.position, hit.point, Color.white);
        }
        else
        {
            Debug.DrawLine(transform.position, transform.position + Vector3.down * maxGroundDistance, Color.red);
        }
    }

    /// <summary>
    /// Creates a child named "Ground check" 0.01 units above the parent's origin, so the ray starts
    /// just above that point.
    /// </summary>
    public static GroundCheck Create(Transform parent)
    {
        var obj = new GameObject("Ground check")
        {
            transform = { parent = parent, localPosition = Vector3.up * .01f }
        };
        return obj.AddComponent<GroundCheck>();
    }
}
