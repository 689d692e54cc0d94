/*
 * Holds the player's item slots as parallel arrays indexed by slot number: contents holds an item
 * ID per slot (0 meaning empty), amountPerSlot the stack count, IsFull whether the slot holds an
 * item, and slots the UI objects that each carry a Slot and an Image. Other components read and
 * write these arrays directly: ResourcePickup fills them, while Slot, Throwable, TradeButton and
 * craftingReciepe lower the counts. Awake sizes the arrays from slots and seeds the PlayerStats
 * damage defaults. Update copies each count into its slot's label and turns number keys 1 to 8
 * into selecting one slot.
 */
using UnityEngine;
using UnityEngine.UI;

public class Inventory : MonoBehaviour
{
    public bool[] IsFull;
    public bool[] IsEquipped;

    public GameObject[] slots;
    public Text[] SlotNums;

    public int[] contents;
    public int[] amountPerSlot;
    /// <summary>
    /// Awake precedes Start, so the arrays exist when Slot, ResourcePickup and craftingReciepe
    /// fetch this component in their Start. contents and amountPerSlot are replaced by new zeroed
    /// arrays, so every slot starts empty with count 0. IsFull is not sized here, so its inspector
    /// length must cover every slot index.
    /// </summary>
    void Awake()
    {
        IsEquipped = new bool[slots.Length];
        contents = new int[slots.Length];
        amountPerSlot = new int[slots.Length];
        // Each slot needs a Text on itself or on a child, because Update writes the count into the
        // first one found.
        SlotNums = new Text[slots.Length];
        for (int i = 0; i < SlotNums.Length; i++)
        {
            SlotNums[i] = slots[i].GetComponentInChildren<Text>();
        }
        // These are the base damage values per target type. ItemSource reads them when it is hit,
        // and Weapon.Start saves them as the values to restore after a swing. For example, with no
        // weapon boost, a tree-flagged source with DamThresh at or below 3 loses 3 per click.
        PlayerStats.PlayerRockDamage = 1;
        PlayerStats.PlayerTreeDamage = 3;
        PlayerStats.PlayerEnemyDamage = 5;
    }

    void Update()
    {

        // This runs every frame, so counts changed by any other component appear in the labels by
        // the next frame without any notification.
        for (int i = 0; i < SlotNums.Length; i++)
        {
            SlotNums[i].text = amountPerSlot[i].ToString();
        }
        // Each of the eight key blocks follows the same steps for slot index key number minus one.
        // Equip shows that slot's message, the Slot IsEquipped flags on indexes 0 to 7 are cleared
        // and the chosen one is set, and the chosen slot's Image is tinted yellow while the rest
        // go white. Because these blocks use indexes up to 7 directly, slots needs at least eight
        // entries.
        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            // Equip runs before the flags change, but it only reads the slot's children, so this
            // order does not affect what it shows.
            slots[0].GetComponent<Slot>().Equip();
            slots[7].GetComponent<Slot>().IsEquipped = false;
            slots[6].GetComponent<Slot>().IsEquipped = false;
            slots[5].GetComponent<Slot>().IsEquipped = false;
            slots[1].GetComponent<Slot>().IsEquipped = false;
            slots[2].GetComponent<Slot>().IsEquipped = false;
            slots[3].GetComponent<Slot>().IsEquipped = false;
            slots[4].GetComponent<Slot>().IsEquipped = false;
            // Weapon, Throwable and Slot.Update all check the Slot IsEquipped flag before acting
            // on a click or the Q key. As a result, the item in the selected slot responds and
            // those in cleared slots do not.
            slots[0].GetComponent<Slot>().IsEquipped = true;
            // The loop covers every slot, including any past index 7, so exactly one Image ends up
            // yellow.
            for (int i = 0; i < slots.Length; i++)
            {
                if (i == 0)
                {
                    slots[i].GetComponent<Image>().color = new Color(1, 1, 0);
                }
                else
                {
                    slots[i].GetComponent<Image>().color = new Color(1, 1, 1);
                }
            }
        }
        if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            slots[1].GetComponent<Slot>().Equip();
            slots[7].GetComponent<Slot>().IsEquipped = false;
            slots[6].GetComponent<Slot>().IsEquipped = false;
            slots[5].GetComponent<Slot>().IsEquipped = false;
            slots[1].GetComponent<Slot>().IsEquipped = true;
            slots[2].GetComponent<Slot>().IsEquipped = false;
            slots[3].GetComponent<Slot>().IsEquipped = false;
            slots[4].GetComponent<Slot>().IsEquipped = false;
            slots[0].GetComponent<Slot>().IsEquipped = false;
            for (int i = 0; i < slots.Length; i++)
            {
                if (i == 1)
                {
                    slots[i].GetComponent<Image>().color = new Color(1, 1, 0);
                }
                else
                {
                    slots[i].GetComponent<Image>().color = new Color(1, 1, 1);
                }
            }
        }
        if (Input.GetKeyDown(KeyCode.Alpha3))
        {
            slots[2].GetComponent<Slot>().Equip();
            slots[7].GetComponent<Slot>().IsEquipped = false;
            slots[6].GetComponent<Slot>().IsEquipped = false;
            slots[5].GetComponent<Slot>().IsEquipped = false;
            slots[1].GetComponent<Slot>().IsEquipped = false;
            slots[2].GetComponent<Slot>().IsEquipped = true;
            slots[3].GetComponent<Slot>().IsEquipped = false;
            slots[4].GetComponent<Slot>().IsEquipped = false;
            slots[0].GetComponent<Slot>().IsEquipped = false;
            for (int i = 0; i < slots.Length; i++)
            {
                if (i == 2)
                {
                    slots[i].GetComponent<Image>().color = new Color(1, 1, 0);
                }
                else
                {
                    slots[i].GetComponent<Image>().color = new Color(1, 1, 1);
                }
            }
        }
        if (Input.GetKeyDown(KeyCode.Alpha4))
        {
            slots[3].GetComponent<Slot>().Equip();
            slots[7].GetComponent<Slot>().IsEquipped = false;
            slots[6].GetComponent<Slot>().IsEquipped = false;
            slots[5].GetComponent<Slot>().IsEquipped = false;
            slots[1].GetComponent<Slot>().IsEquipped = false;
            slots[2].GetComponent<Slot>().IsEquipped = false;
            slots[3].GetComponent<Slot>().IsEquipped = true;
            slots[4].GetComponent<Slot>().IsEquipped = false;
            slots[0].GetComponent<Slot>().IsEquipped = false;
            for (int i = 0; i < slots.Length; i++)
            {
                if (i == 3)
                {
                    slots[i].GetComponent<Image>().color = new Color(1, 1, 0);
                }
                else
                {
                    slots[i].GetComponent<Image>().color = new Color(1, 1, 1);
                }

            }
        }
        if (Input.GetKeyDown(KeyCode.Alpha5))
        {
            slots[4].GetComponent<Slot>().Equip();
            slots[7].GetComponent<Slot>().IsEquipped = false;
            slots[6].GetComponent<Slot>().IsEquipped = false;
            slots[5].GetComponent<Slot>().IsEquipped = false;
            slots[1].GetComponent<Slot>().IsEquipped = false;
            slots[2].GetComponent<Slot>().IsEquipped = false;
            slots[3].GetComponent<Slot>().IsEquipped = false;
            slots[4].GetComponent<Slot>().IsEquipped = true;
            slots[0].GetComponent<Slot>().IsEquipped = false;
            for (int i = 0; i < slots.Length; i++)
            {
                if (i == 4)
                {
                    slots[i].GetComponent<Image>().color = new Color(1, 1, 0);
                }
                else
                {
                    slots[i].GetComponent<Image>().color = new Color(1, 1, 1);
                }

            }
        }
        if (Input.GetKeyDown(KeyCode.Alpha6))
        {
            slots[5].GetComponent<Slot>().Equip();
            slots[7].GetComponent<Slot>().IsEquipped = false;
            slots[6].GetComponent<Slot>().IsEquipped = false;
            slots[5].GetComponent<Slot>().IsEquipped = true;
            slots[1].GetComponent<Slot>().IsEquipped = false;
            slots[2].GetComponent<Slot>().IsEquipped = false;
            slots[3].GetComponent<Slot>().IsEquipped = false;
            slots[4].GetComponent<Slot>().IsEquipped = false;
            slots[0].GetComponent<Slot>().IsEquipped = false;
            for (int i = 0; i < slots.Length; i++)
            {
                if (i == 5)
                {
                    slots[i].GetComponent<Image>().color = new Color(1, 1, 0);
                }
                else
                {
                    slots[i].GetComponent<Image>().color = new Color(1, 1, 1);
                }

            }
        }
        if (Input.GetKeyDown(KeyCode.Alpha7))
        {
            slots[6].GetComponent<Slot>().Equip();
            slots[7].GetComponent<Slot>().IsEquipped = false;
            slots[6].GetComponent<Slot>().IsEquipped = true;
            slots[5].GetComponent<Slot>().IsEquipped = false;
            slots[1].GetComponent<Slot>().IsEquipped = false;
            slots[2].GetComponent<Slot>().IsEquipped = false;
            slots[3].GetComponent<Slot>().IsEquipped = false;
            slots[4].GetComponent<Slot>().IsEquipped = false;
            slots[0].GetComponent<Slot>().IsEquipped = false;
            for (int i = 0; i < slots.Length; i++)
            {
                if (i == 6)
                {
                    slots[i].GetComponent<Image>().color = new Color(1, 1, 0);
                }
                else
                {
                    slots[i].GetComponent<Image>().color = new Color(1, 1, 1);
                }

            }
        }
        // Key 8 reaches index 7, the highest index these blocks touch.
        if (Input.GetKeyDown(KeyCode.Alpha8))
        {
            slots[7].GetComponent<Slot>().Equip();
            slots[7].GetComponent<Slot>().IsEquipped = true;
            slots[6].GetComponent<Slot>().IsEquipped = false;
            slots[5].GetComponent<Slot>().IsEquipped = false;
            slots[1].GetComponent<Slot>().IsEquipped = false;
            slots[2].GetComponent<Slot>().IsEquipped = false;
            slots[3].GetComponent<Slot>().IsEquipped = false;
            slots[4].GetComponent<Slot>().IsEquipped = false;
            slots[0].GetComponent<Slot>().IsEquipped = false;
            for (int i = 0; i < slots.Length; i++)
            {
                if (i == 7)
                {
                    slots[i].GetComponent<Image>().color = new Color(1, 1, 0);
                }
                else
                {
                    slots[i].GetComponent<Image>().color = new Color(1, 1, 1);
                }

            }
        }

    }
}
