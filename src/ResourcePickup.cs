/*
 * Moves a clicked world item within 3 units of the player into the Inventory arrays. It first tops
 * up a slot that already holds this ItemID and is below StackLimit, and otherwise claims the first
 * empty slot. If neither exists, the object stays in the world.
 */
using UnityEngine;

public class ResourcePickup : MonoBehaviour
{
    Inventory inventory;
    public GameObject ItemButton;
    public int ItemID;
    Transform player;

    public int StackLimit = 10;

    void Start()
    {
        inventory = PlayerLocManager.Player.GetComponent<Inventory>();
        player = PlayerLocManager.Player;
    }

    private void OnMouseDown()
    {
        if (Vector3.Distance(player.position, this.transform.position) <= 3)
        {
            bool stacked = false;
            for (int i = 0; i < inventory.slots.Length; i++)
            {
                // For example, with StackLimit 10, a matching slot already at 10 is passed over
                // and the search moves on to later slots.
                if (inventory.IsFull[i] && inventory.contents[i] == ItemID && inventory.amountPerSlot[i] < StackLimit)
                {
                    inventory.contents[i] = ItemID;

                    Destroy(gameObject);
                    inventory.amountPerSlot[i]++;
                    stacked = true;
                    break;
                }
            }
            if (!stacked)
            {

                for (int i = 0; i < inventory.slots.Length; i++)
                {
                    if (!inventory.IsFull[i] && inventory.contents[i] == 0)
                    {
                        inventory.contents[i] = ItemID;

                        inventory.amountPerSlot[i]++;

                        // The button becomes a child of the slot's UI object, and Slot.Equip uses
                        // that child count to detect that the slot holds an item.
                        Instantiate(ItemButton, inventory.slots[i].transform, false);

                        inventory.IsFull[i] = true;

                        Destroy(gameObject);

                        break;
                    }
                }
            }
        }
    }
}
