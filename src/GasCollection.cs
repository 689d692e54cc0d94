/*
 * When Craft is called, makes the results prefab from three units of the inventory item listed in
 * Reciepe. The player must be landed, strictly between MinY and MaxY, and the Decider must report
 * the gas chosen in gasRequired. Each gas has its own block with the same steps. It clones the
 * per-slot counts, then takes one unit per recipe entry from the first slot holding that id with a
 * nonzero count. It commits the clone only if every entry was met, then spawns the prefab in front
 * of the player.
 */
using UnityEngine;

public class GasCollection : MonoBehaviour
{
    public enum GasRequired
    {
        Xenon,
        Oxygen,
        Nitrogen,
        CarbonDioxide,
        Hydrogen,
        Methane,
    }
    public GasRequired gasRequired;

    public GameObject results;

    /// <summary>
    /// Item ids, one entry per unit needed. Start fills all three with the same id, so a craft
    /// takes three units of it, possibly from several slots.
    /// </summary>
    int[] Reciepe;

    Transform player;
    Inventory inv;
    Decider dec;

    /// <summary>
    /// Height band in world Y; Craft treats both limits as exclusive.
    /// </summary>
    public float MaxY = 300;
    public float MinY = -50;

    // Start is called before the first frame update
    void Start()
    {
        // PlayerLocManager.Player must already be set when this Start runs, since its Inventory is
        // read right away.
        player = PlayerLocManager.Player;
        inv = player.GetComponent<Inventory>();
        dec = FindObjectOfType<Decider>();

        Reciepe = new int[3];
        Reciepe[0] = 37;
        Reciepe[1] = 37;
        Reciepe[2] = 37;
    }

    public void Craft()
    {
        // Only a landed player strictly between MinY and MaxY can craft; otherwise the call does
        // nothing.
        if (player.position.y < MaxY & player.position.y > MinY && SpaceLander.IsCurrentlyLanded)
        {
            // gasRequired picks at most one of the blocks below, because each tests a different
            // enum value together with the matching Decider flag.
            if (gasRequired == GasRequired.Xenon && dec.HasXenon)
            {
                // contents is only read. amountPerSlot is cloned, so a failed craft leaves the
                // real counts untouched.
                int[] cont = inv.contents;
                int[] amount = (int[])inv.amountPerSlot.Clone();

                float completion = 0;

                // Example: two slots hold the id with counts 2 and 1. Entry one takes from the
                // first slot (2→1), entry two takes from it again (1→0), and entry three skips
                // that emptied slot and takes from the second (1→0), so completion reaches 3.
                for (int x = 0; x < Reciepe.Length; x++)
                {
                    int currentRequired = Reciepe[x];
                    for (int j = 0; j < cont.Length; j++)
                    {
                        if (cont[j] == currentRequired)
                        {
                            // An empty slot with the right id is passed over; it does not end the
                            // search.
                            if (amount[j] > 0)
                            {
                                amount[j]--;
                                completion++;
                                // The break limits each recipe entry to one unit; without it a
                                // single entry could drain several slots.
                                break;
                            }
                        }
                    }
                }

                // completion counts the entries that were met, so equality means every unit was
                // found. A partial match uses up nothing.
                if (completion == Reciepe.Length)
                {
                    // Swapping in the clone is what removes the units, so the ingredients are used
                    // up in the same step that spawns the result.
                    inv.amountPerSlot = amount;
                    // Puts the result one unit in front of the player and one unit up.
                    Vector3 pos = player.position + player.forward + new Vector3(0, 1, 0);
                    Instantiate(results, pos, Quaternion.identity);
                }
            }

            // Same steps as the xenon block, for carbon dioxide.
            if (gasRequired == GasRequired.CarbonDioxide && dec.HasCarbonDioxide)
            {
                int[] cont = inv.contents;
                int[] amount = (int[])inv.amountPerSlot.Clone();

                float completion = 0;

                for (int x = 0; x < Reciepe.Length; x++)
                {
                    int currentRequired = Reciepe[x];
                    for (int j = 0; j < cont.Length; j++)
                    {
                        if (cont[j] == currentRequired)
                        {
                            if (amount[j] > 0)
                            {
                                amount[j]--;
                                completion++;
                                break;
                            }
                        }
                    }
                }

                if (completion == Reciepe.Length)
                {
                    inv.amountPerSlot = amount;
                    Vector3 pos = player.position + player.forward + new Vector3(0, 1, 0);
                    Instantiate(results, pos, Quaternion.identity);
                }
            }

            // Same steps again, for oxygen.
            if (gasRequired == GasRequired.Oxygen && dec.HasOxygen)
            {
                int[] cont = inv.contents;
                int[] amount = (int[])inv.amountPerSlot.Clone();

                float completion = 0;

                for (int x = 0; x < Reciepe.Length; x++)
                {
                    int currentRequired = Reciepe[x];
                    for (int j = 0; j < cont.Length; j++)
                    {
                        if (cont[j] == currentRequired)
                        {
                            if (amount[j] > 0)
                            {
                                amount[j]--;
                                completion++;
                                break;
                            }
                        }
                    }
                }

                if (completion == Reciepe.Length)
                {
                    inv.amountPerSlot = amount;
                    Vector3 pos = player.position + player.forward + new Vector3(0, 1, 0);
                    Instantiate(results, pos, Quaternion.identity);
                }
            }

            // Same steps, for nitrogen.
            if (gasRequired == GasRequired.Nitrogen && dec.HasNitrogen)
            {
                int[] cont = inv.contents;
                int[] amount = (int[])inv.amountPerSlot.Clone();

                float completion = 0;

                for (int x = 0; x < Reciepe.Length; x++)
                {
                    int currentRequired = Reciepe[x];
                    for (int j = 0; j < cont.Length; j++)
                    {
                        if (cont[j] == currentRequired)
                        {
                            if (amount[j] > 0)
                            {
                                amount[j]--;
                                completion++;
                                break;
                            }
                        }
                    }
                }

                if (completion == Reciepe.Length)
                {
                    inv.amountPerSlot = amount;
                    Vector3 pos = player.position + player.forward + new Vector3(0, 1, 0);
                    Instantiate(results, pos, Quaternion.identity);
                }
            }

            // Same steps, for hydrogen.
            if (gasRequired == GasRequired.Hydrogen && dec.HasHydrogen)
            {
                int[] cont = inv.contents;
                int[] amount = (int[])inv.amountPerSlot.Clone();

                float completion = 0;

                for (int x = 0; x < Reciepe.Length; x++)
                {
                    int currentRequired = Reciepe[x];
                    for (int j = 0; j < cont.Length; j++)
                    {
                        if (cont[j] == currentRequired)
                        {
                            if (amount[j] > 0)
                            {
                                amount[j]--;
                                completion++;
                                break;
                            }
                        }
                    }
                }

                if (completion == Reciepe.Length)
                {
                    inv.amountPerSlot = amount;
                    Vector3 pos = player.position + player.forward + new Vector3(0, 1, 0);
                    Instantiate(results, pos, Quaternion.identity);
                }
            }

            // Same steps, for methane.
            if (gasRequired == GasRequired.Methane && dec.HasMethane)
            {
                int[] cont = inv.contents;
                int[] amount = (int[])inv.amountPerSlot.Clone();

                float completion = 0;

                for (int x = 0; x < Reciepe.Length; x++)
                {
                    int currentRequired = Reciepe[x];
                    for (int j = 0; j < cont.Length; j++)
                    {
                        if (cont[j] == currentRequired)
                        {
                            if (amount[j] > 0)
                            {
                                amount[j]--;
                                completion++;
                                break;
                            }
                        }
                    }
                }

                if (completion == Reciepe.Length)
                {
                    inv.amountPerSlot = amount;
                    Vector3 pos = player.position + player.forward + new Vector3(0, 1, 0);
                    Instantiate(results, pos, Quaternion.identity);
                }
            }
        }
    }
}
