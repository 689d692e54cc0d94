/*
 * Builds villages on the generated terrain. BeginProcess picks one building style index for the
 * whole run. For each village it casts a ray down from height 50 at a random point in the
 * MeshGenerator's area, rejecting spots under water, below -5, above 25 or on scenery. Around each
 * accepted town centre it places residential buildings, work buildings, one special building and a
 * random number of villagers, all parented to VillageParent. ClearAllVillages destroys those
 * children again.
 */
using UnityEngine;

public class VillageSpawner : MonoBehaviour
{
    public MeshGenerator MG;
    public Transform VillageParent;

    [Header("Buildings")]
    public int[] Styles;
    public GameObject[] VillageCentres, VillageResidentials, WorkBuildings, SpecialBuildings;

    [Header("Numbers")]
    public float VillageAmount, BuildingRadius, ResidentialAmount, WorkAmount;

    [Header("Villagers")]
    public GameObject[] Villagers;
    /// <summary>
    /// Bounds of the villager count, drawn afresh for each village.
    /// </summary>
    public Vector2 villagerAmount;


    public void ClearAllVillages()
    {
        foreach(Transform child in VillageParent)
        {
            // Destroy takes effect at the end of the frame, so the children can be enumerated
            // while they are being destroyed.
            Destroy(child.gameObject);
        }
    }

    public void BeginProcess()
    {
        // Random.Range with ints excludes the maximum, so any element of Styles can be chosen;
        // with 3 styles the index is 0, 1 or 2.
        int style = Styles[UnityEngine.Random.Range(0, Styles.Length)];

        for(int a = 0; a < VillageAmount; a++)
        {
            //find a valid position
            float x = UnityEngine.Random.Range(1, MG.xSize);
            float z = UnityEngine.Random.Range(1, MG.zSize);

            RaycastHit hit;
            // The ray starts at height 50, so it only reaches ground below that height.
            Physics.Raycast(new Vector3(x, 50, z), Vector3.down, out hit);

            // The 0.1 drop sinks the object slightly into the surface.
            float y = hit.point.y - 0.1f;

            // Water rejects spots only when the generator has water, and a spot exactly at
            // WaterLevel is rejected too.
            if(MG.HasWater && y <= MG.WaterLevel)
            {
                // Decrementing a before continue retries the same village with a new random point.
                // The loop has no limit on attempts, so it runs until a spot passes.
                a--; continue;
            }

            if (y < -5f)
            {
                    a--; continue;
            }
            
            if (y > 25f)
            {
                a--; continue;
            }

            if(hit.collider.gameObject.layer == LayerMask.NameToLayer("Scenery"))
            {
                a--; continue;
            }

            //spawn the building
            GameObject TownCentre = Instantiate(VillageCentres[style], new Vector3(x, y, z), Quaternion.identity);
            TownCentre.transform.parent = VillageParent;

            //Spawn the residentials
            for(int i = 0; i < ResidentialAmount; i++)
            {
                // Offsets are drawn separately on each axis, so buildings land in a square of side
                // 2 × BuildingRadius. For example, radius 10 around x = 50 gives x from 40 to 60.
                float BuildingX = UnityEngine.Random.Range(TownCentre.transform.position.x - BuildingRadius, TownCentre.transform.position.x + BuildingRadius);
                float BuildingZ = UnityEngine.Random.Range(TownCentre.transform.position.z - BuildingRadius, TownCentre.transform.position.z + BuildingRadius);

                RaycastHit BuildingHit;
                Physics.Raycast(new Vector3(BuildingX, 50, BuildingZ), Vector3.down, out BuildingHit);

                float BuildingY = BuildingHit.point.y - 0.1f;

                if (MG.HasWater && BuildingY <= MG.WaterLevel)
                {
                    i--; continue;
                }
                
                if (BuildingY < -5f)
                {
                        i--; continue;
                }

                // A ray that hits nothing leaves the point at zero (y = -0.1), which passes the
                // height checks, so the null collider test is what rejects it.
                if(BuildingHit.collider == null || BuildingHit.collider.gameObject.layer == LayerMask.NameToLayer("Scenery"))
                {
                    i--; continue;
                }

                if (BuildingY > 25f)
                {
                    i--; continue;
                }

                else
                {
                    // The same style index picks this prefab as the town centre's, so a village's
                    // buildings come from one style.
                    GameObject BuildActual = Instantiate(VillageResidentials[style], new Vector3(BuildingX, BuildingY, BuildingZ), Quaternion.identity);
                    BuildActual.transform.parent = VillageParent;
                }
            }

            //Spawn the work buildingss
            
            for(int i = 0; i < WorkAmount; i++)
            {
                // Same square placement and retry rules as the residential loop, with the checks
                // in a different order.
                float BuildingX = UnityEngine.Random.Range(TownCentre.transform.position.x - BuildingRadius, TownCentre.transform.position.x + BuildingRadius);
                float BuildingZ = UnityEngine.Random.Range(TownCentre.transform.position.z - BuildingRadius, TownCentre.transform.position.z + BuildingRadius);

                RaycastHit BuildingHit;
                Physics.Raycast(new Vector3(BuildingX, 50, BuildingZ), Vector3.down, out BuildingHit);

                float BuildingY = BuildingHit.point.y - 0.1f;

                if (MG.HasWater && BuildingY <= MG.WaterLevel)
                {
                    i--; continue;
                }
                if (BuildingY < -5f)
                {
                        i--; continue;
                }
                if (BuildingY > 25f)
                {
                    i--; continue;
                }
                if(BuildingHit.collider == null || BuildingHit.collider.gameObject.layer == LayerMask.NameToLayer("Scenery"))
                {
                    i--; continue;
                }

                else
                {
                    GameObject BuildActual = Instantiate(WorkBuildings[style], new Vector3(BuildingX, BuildingY, BuildingZ), Quaternion.identity);
                    BuildActual.transform.parent = VillageParent;
                }
            }

            //Spawn 1 special building

            for (int i = 0; i < 1; i++)
            {
                // The loop runs once; the loop form lets the i-- retry keep trying until the
                // special building is placed.
                float BuildingX = UnityEngine.Random.Range(TownCentre.transform.position.x - BuildingRadius, TownCentre.transform.position.x + BuildingRadius);
                float BuildingZ = UnityEngine.Random.Range(TownCentre.transform.position.z - BuildingRadius, TownCentre.transform.position.z + BuildingRadius);

                RaycastHit BuildingHit;
                Physics.Raycast(new Vector3(BuildingX, 50, BuildingZ), Vector3.down, out BuildingHit);

                float BuildingY = BuildingHit.point.y - 0.1f;

                // There is no check for heights below -5 here, unlike the other building loops; a ray
                // that hits nothing is rejected with scenery.
                if (MG.HasWater && BuildingY <= MG.WaterLevel)
                {
                    i--; continue;
                }

                if (BuildingHit.collider == null || BuildingHit.collider.gameObject.layer == LayerMask.NameToLayer("Scenery"))
                {
                    i--; continue;
                }
                if (BuildingY > 25f)
                {
                    i--; continue;
                }
                else
                {
                    GameObject BuildActual = Instantiate(SpecialBuildings[style], new Vector3(BuildingX, BuildingY, BuildingZ), Quaternion.identity);
                    BuildActual.transform.parent = VillageParent;
                }
            }

            //spawn villagers from villagerAmount, drawn once per village
            float villagerCount = UnityEngine.Random.Range(villagerAmount.x, villagerAmount.y);
            // villagerCount is a float, so 3.2 spawns four villagers (i = 0 to 3).
            for(int i = 0; i < villagerCount; i++)
            {
                float VillX = UnityEngine.Random.Range(TownCentre.transform.position.x - BuildingRadius, TownCentre.transform.position.x + BuildingRadius);
                float VillZ = UnityEngine.Random.Range(TownCentre.transform.position.z - BuildingRadius, TownCentre.transform.position.z + BuildingRadius);

                RaycastHit VillHit;
                Physics.Raycast(new Vector3(VillX, 50, VillZ), Vector3.down, out VillHit);
                float VillY = VillHit.point.y - 0.1f;

                // Villagers are kept above the water level, like the buildings.
                if (MG.HasWater && VillY <= MG.WaterLevel)
                {
                    i--; continue;
                }

                if(VillHit.collider == null || VillHit.collider.gameObject.layer == LayerMask.NameToLayer("Scenery"))
                {
                    i--; continue;
                }

                if(VillY < -5f)
                {
                    i--; continue;
                }

                if(VillY > 25f)
                {
                    i--; continue;
                }

                else
                {
                    // Random.Range with ints can pick any villager prefab. Each prefab needs a
                    // Trader component, whose villageCentre is set to the town centre's position.
                    GameObject Villager = Instantiate(Villagers[UnityEngine.Random.Range(0, Villagers.Length)], new Vector3(VillX, VillY, VillZ), Quaternion.identity);
                    Villager.GetComponent<Trader>().villageCentre = TownCentre.transform.position;
                    Villager.transform.parent = VillageParent;
                }
            }
        }
    }
}
