/*
 * Trades inventory items for spawned results. Every ID in required must be matched to a unit in
 * some slot, and the matching works on a copy of the counts, so a failed trade changes nothing.
 */
using UnityEngine;

public class TradeButton : MonoBehaviour
{
    public int[] required;
    public GameObject[] results;
    Transform player;
    public void Trade()
    {
        Inventory inventory = FindObjectOfType<Inventory>();
        int[] contents = inventory.contents;
        int[] amountPerSlot = (int[])inventory.amountPerSlot.Clone();
        float completion = 0;
        for (int i = 0; i < required.Length; i++)
        {
            int currentRequired = required[i];
            // This takes one unit from the first slot that has the ID and units left. For example,
            // required {2, 2} against one slot holding two of ID 2 leaves that slot at 0 and
            // completion at 2.
            for (int j = 0; j < contents.Length; j++)
            {
                if (contents[j] == currentRequired)
                {
                    if (amountPerSlot[j] > 0)
                    {
                        amountPerSlot[j]--;
                        completion++;
                        break;
                    }
                }
            }
        }
        if (completion == required.Length)
        {
            player = GameObject.FindGameObjectWithTag("Player").transform;
            // Replacing the array commits all the decrements at once, and Slot.Update then clears
            // any slot left at zero.
            inventory.amountPerSlot = amountPerSlot;
            for (int i = 0; i < results.Length; i++)
            {
                var spawn = player.position + player.forward + new Vector3(0, 1, 0);
                Instantiate(results[i], spawn, Quaternion.identity);
            }
        }
        else
        {
            amountPerSlot = null;
            Debug.Log("Not enough resource");
        }

    }
}
