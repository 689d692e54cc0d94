using UnityEngine;

/// <summary>
/// Places scattered objects by casting rays down onto the generated terrain and rejecting hits that
/// fail height, water or scenery rules.
/// </summary>
public class ScatterManager : MonoBehaviour
{
    public MeshGenerator mg;
    float xSize, zSize, WaterLevel, MaxTreeHeight;

    public Transform ScatterParent;

    public bool CheckUnderwater;

    void Start()
    {
        mg = FindObjectOfType<MeshGenerator>();
    }

    //places down a thingo at height 15, for later adjustment...
    public void ScatterPlacers(GameObject Placer, float circleSize, Vector3 centre, float amount)
    {
        // Sizes are read on each call so a regenerated mesh with new dimensions is honoured.
        xSize = mg.xSize;
        zSize = mg.zSize;

        // A fractional amount rounds up, e.g. 2.5 places three placers.
        for(int i = 0; i < amount; i++)
        {
            float x = UnityEngine.Random.Range(1, xSize);
            float z = UnityEngine.Random.Range(1, zSize);

            float y = 15;

            Instantiate(Placer, new Vector3(x, y, z), Quaternion.identity, ScatterParent);
        }
    }

    public void ScatterByLayer(GameObject LowestOB, float MiddleDist, GameObject UpperOB, float circleSize, float amount, float maxY)
    {
        //repeats for as many as amount
        for (int i = 0; i < amount; i++)
        {
            // Each object gets six retries; on the seventh rejection it is skipped, so fewer than
            // amount may be placed.
            int fails = 0;
            //used to protect against a failed instantiation by looing again, less likely than otherwise 
            for (int a = 0; a == 0; a++)
            {
                // gets a random position around circle(radius circleSize) and converts it to Vector3
                // (inside the loop, so each copy and each retry gets a spot of its own)
                Vector2 ran = UnityEngine.Random.insideUnitCircle * circleSize;
                Vector3 RandomPoint = new Vector3(ran.x, 100, ran.y);

                //shoots a ray down from RandomPoint to create y
                RaycastHit hit;
                Physics.Raycast(RandomPoint, Vector3.down, out hit);
                float y = hit.point.y - 0.1f;

                //checks if criteria (below is -5, and height > maxy) has been met, and if it hit scenery
                if (y < -5f || hit.collider == null)
                {
                    // Setting a to -1 makes the a++ step restore 0, so the inner loop runs again
                    // with a fresh try.
                    a = -1; if (fails > 5) { break; } fails++; continue;
                }
                else if (hit.collider.CompareTag("Scenery"))
                {
                    a = -1; if (fails > 5) { break; } fails++; continue;

                }
                else if (y > maxY)
                {
                    a = -1; if (fails > 5) { break; } fails++; continue;
                }

                //if us above the midpoint, place it on the higher object, otherwise place loweer one
                GameObject OB;
                if (y < MiddleDist)
                {
                    OB = LowestOB;
                }
                else
                {
                    OB = UpperOB;
                }

                //creates at the random point
                Instantiate(OB, new Vector3(ran.x, y, ran.y), Quaternion.Euler(0, UnityEngine.Random.Range(0, 360), 0));
            }
        }
    }

    /// <summary>
    /// Amount, height limits and water flags decide which ray hits are accepted; each rejected
    /// object is retried up to six times and then logged and skipped.
    /// </summary>
    public void ScatterObjects(GameObject Ob, float amount, bool HasLimit, bool IsUnderwater, float Maxheight)
    {
        xSize = mg.xSize;
        zSize = mg.zSize;
        WaterLevel = mg.WaterLevel;
        MaxTreeHeight = Maxheight;
        

        for(int i = 0; i < amount; i++)
        {
            int fails = 0;
            for(int a = 0; a == 0; a++)
            {
                float x = UnityEngine.Random.Range(1, xSize);
                float z = UnityEngine.Random.Range(1, zSize);

                RaycastHit hit;
                // The ray starts at height 30, so terrain above 30 is never hit from above; hits
                // above 25 are rejected anyway.
                Physics.Raycast(new Vector3(x, 30, z), Vector3.down, out hit);

                float y = hit.point.y - 0.1f;

                // Land objects are kept at least one unit above the water level when
                // CheckUnderwater is set.
                if(CheckUnderwater == true && y < WaterLevel + 1)
                {
                    if(IsUnderwater == false)
                    {
                        a = -1; if (fails > 5) { Debug.Log("Failed, Breaking: " + Ob.name); break; } fails++; continue;
                    }
                }

                if(y < -5 || hit.collider == null)
                {
                    a = -1; if (fails > 5) { Debug.Log("Failed, Breaking: " + Ob.name); break; } fails++; continue;
                }
                
                if(y > 25)
                {
                    a = -1; if (fails > 5) { Debug.Log("Failed, Breaking: " + Ob.name); break; } fails++; continue;
                }

                // Checking both the tag and the layer stops objects stacking on earlier scatters,
                // which are tagged Scenery further down.
                if(hit.collider.CompareTag("Scenery") || hit.collider.gameObject.layer == LayerMask.NameToLayer("Scenery"))
                {
                    a = -1; if (fails > 5) { Debug.Log("Failed, Breaking: " + Ob.name); break; } fails++; continue;
                }

                if(y > MaxTreeHeight)
                {
                    if(HasLimit == true)
                    {
                        a = -1; if (fails > 5) { Debug.Log("Failed, Breaking: " + Ob.name); break; } fails++; continue;
                    }
                }
                

                if(IsUnderwater == true)
                {
                    if(y > WaterLevel)
                    {
                        a = -1; if (fails > 5) { Debug.Log("Failed, Breaking: " + Ob.name); break; } fails++; continue;
                    }
                    
                }

                GameObject placed = Instantiate(Ob, new Vector3(x, y, z), Quaternion.Euler(0, UnityEngine.Random.Range(0, 360), 0));
                // Tagging the first child is what lets later scatters reject this spot; the prefab
                // must have at least one child.
                placed.transform.GetChild(0).tag = "Scenery";
                placed.transform.parent = ScatterParent;
            }
        }
    }
}
