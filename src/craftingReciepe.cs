/*
 * Crafts results from inventory items. Every ID in Reciepe must be matched to a unit in the
 * inventory, using a copy of the slot counts, and only when all of them match is the copy written
 * back and each results prefab spawned in front of the player. With NeedCraftingPlace set, an
 * object tagged reqTag must also be within 3 units. The first missing ID stops the check and
 * leaves the inventory untouched. Both branches run the same matching, so a change to one needs
 * the same change in the other.
 */
using UnityEngine;

public class craftingReciepe : MonoBehaviour
{
    Inventory inv;
    Transform player;

    [Header("Reciepe")]
    public int[] Reciepe;
    public GameObject[] results;

    public bool NeedCraftingPlace;
    public string reqTag;

    void Start()
    {
        inv = PlayerLocManager.Player.GetComponent<Inventory>();
        player = PlayerLocManager.Player;
    }

    public void Craft()
    {
        if(NeedCraftingPlace)
        {
            GameObject[] possibleCraftingPlaces = GameObject.FindGameObjectsWithTag(reqTag);
            // nearestDist starts at 1000 so any place found is nearer. With no tagged object it
            // stays at 1000, fails the 3-unit check, and the craft does nothing.
            float nearestDist = 1000;
            for (int i = 0; i < possibleCraftingPlaces.Length; i++)
            {
                var dist = Vector3.Distance(player.position, possibleCraftingPlaces[i].transform.position);
                if(dist < nearestDist)
                {
                    nearestDist = dist;
                }
            }
            if(nearestDist <= 3)
            {
                int[] contents = inv.contents;
                // Only amountPerSlot is copied, because contents is only read. The copy takes the
                // decrements, so nothing changes until the recipe is fully met.
                int[] amountPerSlot = (int[])inv.amountPerSlot.Clone();
                float completion = 0;
                bool hasAll = true;
                // For example, Reciepe {3, 3, 5} with slots holding ID 3 x1, ID 3 x4 and ID 5 x2
                // takes slot 0 to 0, slot 1 to 3 and slot 2 to 1, so hasAll stays true.
                for (int i = 0; i < Reciepe.Length; i++)
                {
                    int currentRequired = Reciepe[i];

                    // Takes from the first slot holding the ID that still has units, so a second
                    // stack of the same item is used once the first runs out.
                    int index = System.Array.IndexOf(contents, currentRequired);
                    while (index != -1 && amountPerSlot[index] == 0) index = System.Array.IndexOf(contents, currentRequired, index + 1);

                    if (index != -1)
                    {

                        if (amountPerSlot[index] > 0)
                        {

                            amountPerSlot[index]--;
                            completion++;
                            continue;
                        }
                        else
                        {
                            Debug.Log("didn't have item");
                            completion = 0;
                            hasAll = false;
                            break;
                        }

                    }
                    else
                    {
                        // Breaking here skips the rest of the recipe, and with hasAll false
                        // nothing is written back or spawned.
                        Debug.Log("didn't have item");
                        completion = 0;
                        hasAll = false;
                        break;
                    }
                }
                Debug.Log("Completion: " + completion.ToString() + " || Required: " + Reciepe.Length.ToString() + " || Hasallresources: " + hasAll.ToString());
                if (hasAll)
                {
                    player = GameObject.FindGameObjectWithTag("Player").transform;
                    // The copy replaces the inventory's array in one step, and Slot.Update then
                    // clears any slot whose count reached zero.
                    inv.amountPerSlot = amountPerSlot;
                    for (int i = 0; i < results.Length; i++)
                    {
                        var spawn = player.position + player.forward + new Vector3(0, 1, 0);
                        Instantiate(results[i], spawn, Quaternion.identity);
                    }
                }
            }
        }
        else
        {
            // This is the same matching as above, without the distance requirement.
            int[] contents = inv.contents;
            int[] amountPerSlot = (int[])inv.amountPerSlot.Clone();
            float completion = 0;
            bool hasAll = true;
            for (int i = 0; i < Reciepe.Length; i++)
            {
                int currentRequired = Reciepe[i];

                int index = System.Array.IndexOf(contents, currentRequired);
                while (index != -1 && amountPerSlot[index] == 0) index = System.Array.IndexOf(contents, currentRequired, index + 1);

                Debug.Log(index);
                if (index != -1)
                {

                    if (amountPerSlot[index] > 0)
                    {

                        amountPerSlot[index]--;
                        completion++;
                        continue;
                    }
                    else
                    {
                        Debug.Log("didn't have item");
                        completion = 0;
                        hasAll = false;
                        break;
                    }

                }
                else
                {
                    Debug.Log("didn't have item");
                    completion = 0;
                    hasAll = false;
                    break;
                }
            }
            Debug.Log("Completion: " + completion.ToString() + " || Required: " + Reciepe.Length.ToString() + " || Hasallresources: " + hasAll.ToString());
            if (hasAll)
            {
                player = GameObject.FindGameObjectWithTag("Player").transform;
                inv.amountPerSlot = amountPerSlot;
                for (int i = 0; i < results.Length; i++)
                {
                    var spawn = player.position + player.forward + new Vector3(0, 1, 0);
                    Instantiate(results[i], spawn, Quaternion.identity);
                }
            }


        }

    }
}
