/*
 * On Start, spawns every defDrops prefab at a random point within sphereRadius of this object.
 * Each chanceDrops prefab then spawns with probability DropChance and is parented under the object
 * named Scatters.
 */
using UnityEngine;

public class RandomSpawner : MonoBehaviour
{
    public float sphereRadius;
    public GameObject[] defDrops, chanceDrops;
    public float DropChance;

    void Start()
    {
        //deffo ones
        for(int i = 0; i < defDrops.Length; i++)
        {
            Vector3 pos = transform.position + UnityEngine.Random.insideUnitSphere * sphereRadius;
            Instantiate(defDrops[i], pos, Quaternion.identity);
        }

        //chance ones
        for(int i = 0; i < chanceDrops.Length; i++)
        {
            float rand = UnityEngine.Random.value;

            // Random.value lies in 0 to 1, so DropChance 0.25 passes about a quarter of the time,
            // 0 never passes, and values above 1 always pass.
            if(rand < DropChance)
            {
                Vector3 pos = transform.position + UnityEngine.Random.insideUnitSphere * sphereRadius;
                Instantiate(chanceDrops[i], pos, Quaternion.identity, GameObject.Find("Scatters").transform);
            }
        }
    }

}
