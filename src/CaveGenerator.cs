/*
 * Spawns one random cave prefab at height -30 under this object and points this entrance's and the
 * cave's teleport triggers at each other's Identifier, so each leads to the other.
 */
using UnityEngine;

public class CaveGenerator : MonoBehaviour
{
    public GameObject[] caves;

    private void Start()
    {
        GameObject cave = Instantiate(caves[Random.Range(0, caves.Length)], new Vector3(transform.position.x, -30, transform.position.z), Quaternion.identity);

        GetComponentInChildren<Teletrigger>().target = cave.GetComponentInChildren<Identifier>().transform;
        cave.GetComponentInChildren<Teletrigger>().target = GetComponentInChildren<Identifier>().transform;

        cave.transform.rotation = transform.rotation;

        cave.transform.parent = GameObject.Find("Scatters").transform;
    }
}
