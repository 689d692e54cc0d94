/*
 * Holds a slot item's message text and spawns its world object one unit ahead of and one unit
 * above the player.
 */
using UnityEngine;

public class Spawn : MonoBehaviour
{
    public GameObject DroppedItem;
    Transform player;

    [TextArea()]
    public string Message;
    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player").transform;
    }

    public void SpawnItem()
    {
        var spawn = player.position + player.forward + new Vector3(0, 1, 0);
        Instantiate(DroppedItem, spawn, Quaternion.identity);
    }
}
