/*
 * Squashes the grass toward squashScale while the player is inside the trigger and eases it back
 * to its starting scale on exit. Each frame it moves squashSpeed of the remaining gap.
 */
using UnityEngine;

public class GrassTrigger : MonoBehaviour
{
    public Transform grass;

    public Vector3 squashScale = new Vector3(.5f, .5f, .1f);
    public Vector3 NormalScale = new Vector3(.5f, .5f, .5f);

    public float squashSpeed = 0.25f;

    Vector3 target;
    bool moving;

    bool IsDown;

    private void Start()
    {
        NormalScale = grass.localScale;
    }

    private void Update()
    {
        if (moving)
        {
            grass.localScale = Vector3.Lerp(grass.localScale, target, squashSpeed);
            // Movement stops once the scale is within 0.015 units of the target. Each enter or
            // exit sets a fresh target along with moving.
            if (Vector3.Distance(grass.localScale, target) <= .015f)
            {
                moving = false;
                target = Vector3.zero;
            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            moving = true;
            target = squashScale;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            target = NormalScale;
            moving = true;
        }
    }
}
