/*
 * While enabled, waits a random time between frequency.x and frequency.y, then spawns a random
 * storm prefab near the player. The storm starts at the terrain's lowest height and gets a
 * destination near the player. SpawnStorm starts the next wait, so storms keep coming while the
 * object is enabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StormSpawner : MonoBehaviour
{
    public float spawnRadius;
    public float destinationRadius;
    public GameObject[] StormTypes;
    public Vector2 frequency;
    public float chanceToSpawn;
    Transform player;

    private void OnEnable()
    {
        player = GameObject.FindGameObjectWithTag("Player").transform;
        // Coroutines stop when the component is disabled, and each enable starts a fresh chain.
        StartCoroutine(Loop());
    }

    void SpawnStorm()
    {
        // Both points are offsets from the player in the XZ plane: the circle's y becomes the
        // world z below.
        Vector2 destPoint = Random.insideUnitCircle * destinationRadius;
        Vector2 pointInsideCircle = Random.insideUnitCircle * spawnRadius;
        // The storm is placed at the mesh's lowest y, so it sits at the floor of the terrain
        // rather than on the surface beneath it.
        float terrainYPoint = FindObjectOfType<MeshGenerator>().minTerrainY;
        Debug.Log(terrainYPoint);
        Vector3 position = new Vector3(player.position.x + pointInsideCircle.x, terrainYPoint, player.position.z + pointInsideCircle.y);
        Vector3 destination = new Vector3(player.position.x + destPoint.x, terrainYPoint, player.position.z + destPoint.y);
        GameObject stormInstance = Instantiate(StormTypes[Random.Range(0,StormTypes.Length)], position, Quaternion.identity);
        stormInstance.GetComponentInChildren<StormTrigger>().target = destination;
        // Chains the next wait, making SpawnStorm and Loop a repeating cycle.
        StartCoroutine(Loop());
    }

    IEnumerator Loop()
    {
        yield return new WaitForSeconds(Random.Range(frequency.x, frequency.y));
        SpawnStorm();
    }
}
