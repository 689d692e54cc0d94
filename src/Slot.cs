/*
 * Ties one inventory UI slot, at index i in the Inventory arrays, to its item. It drops one unit
 * on Q while equipped and empties the slot once its count falls to zero. Child objects other than
 * the count Text stand for the item.
 */
using UnityEngine;
using UnityEngine.UI;
public class Slot : MonoBehaviour
{
    public bool IsEquipped;
    public Inventory inventory;
    public int i;
    void Start()
    {
        inventory = PlayerLocManager.Player.GetComponent<Inventory>();
    }


    public void Equip()
    {
        if (transform.childCount > 1)
        {
            FindObjectOfType<SelectText>().SetText(GetComponentInChildren<Spawn>().Message);
        }
    }

    public void DropItem()
    {
        inventory.amountPerSlot[i]--;
        if (inventory.amountPerSlot[i] <= 0)
        {
            foreach (Transform child in transform)
            {
                if (!child.GetComponent<Text>())
                {
                    Destroy(child.gameObject);

                    inventory.contents[i] = 0;

                    inventory.IsFull[i] = false;
                }
            }
        }
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Q) && IsEquipped && inventory.enabled && inventory.amountPerSlot[i] > 0)
        {
            DropItem();
            // DropItem may destroy the child that holds Spawn, but Destroy waits until frame end,
            // so SpawnItem still finds it here.
            GetComponentInChildren<Spawn>().SpawnItem();
        }

        // Counts lowered elsewhere, such as by Throwable or a committed trade or craft, are
        // clamped to zero and the slot is cleared here on the next frame.
        if (inventory.amountPerSlot[i] <= 0)
        {
            inventory.amountPerSlot[i] = 0;
            foreach (Transform child in transform)
            {
                if (!child.GetComponent<Text>())
                {
                    Destroy(child.gameObject);

                    inventory.contents[i] = 0;

                    inventory.IsFull[i] = false;
                }
            }
        }
    }
}
