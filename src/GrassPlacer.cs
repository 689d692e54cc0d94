/*
 * At start, scatters a random number of prefabs from PlaceList over the ground beneath a box
 * around this object. Each placement picks a random point in the box and casts down up to 100
 * units. It rejects hits on scenery or, on worlds with water, hits below the MeshGenerator's water
 * level, and retries as the looper comment describes. Each placed object gets a random yaw and
 * becomes a child of this transform.
 */
using UnityEngine;

public class GrassPlacer : MonoBehaviour
{
    public Vector3 boundsSize;
    public Vector2Int amountRange;

    public GameObject[] PlaceList;

    private Vector3 RandomPoint(Bounds bounds)
    {
        return new Vector3(Random.Range(bounds.min.x, bounds.max.x), Random.Range(bounds.min.y, bounds.max.y), Random.Range(bounds.min.z, bounds.max.z));
    }

    private void Start()
    {
     
            // Random.Range with ints leaves out the upper bound, so (3, 6) gives 3 to 5
            // placements.
            int i = Random.Range(amountRange.x, amountRange.y);

            MeshGenerator gen = FindObjectOfType<MeshGenerator>();

            for (int x = 0; x < i; x++)
            {
                Bounds b = new Bounds(transform.position, boundsSize);
                // Counts the retries of this placement: a rejected point sets looper to -1, so the
                // looper++ step brings it back to 0 and the loop tries a new point, up to five times.
                float loops = 0;
                for (int looper = 0; looper == 0; looper++)
                {
                    Vector3 placePos = RandomPoint(b);

                    RaycastHit hit;
                    // If the ray hits nothing, this placement ends without a retry: looper stays
                    // 0, so the loop exits.
                    if (Physics.Raycast(placePos, Vector3.down, out hit, 100))
                    {
                        if (hit.transform.CompareTag("Scenery") || hit.collider.gameObject.layer == LayerMask.NameToLayer("Scenery"))
                        {
                            looper = -1;
                            // The sixth rejected point breaks out and skips this placement.
                            if (!(loops < 5))
                            {
                                break;
                            }
                            loops++;
                            continue;
                        }

                        if (gen.HasWater && hit.point.y < FindObjectOfType<MeshGenerator>().WaterLevel)
                        {
                            looper = -1;
                            if (!(loops < 5))
                            {
                                break;
                            }
                            loops++;
                            continue;
                        }

                        Instantiate(PlaceList[Random.Range(0, PlaceList.Length)], hit.point, Quaternion.Euler(0, Random.Range(0, 360), 0), transform);
                    }
                }
            }
        
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.DrawCube(transform.position, boundsSize);
    }
}
