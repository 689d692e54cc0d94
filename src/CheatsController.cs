/*
 * Spawns a chosen number of copies of a chosen item just in front of the player, with the index
 * and amount set from text input.
 */
using UnityEngine;

public class CheatsController : MonoBehaviour
{
    [Header("Spawn Items")]
    public int Index;
    public int Amount;
    public GameObject[] Items;

    Transform player;

    private void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player").transform;
    }

    public void IndexSetter(string index)
    {
        // TryParse leaves 0 when the text is not a number, so Spawn then does nothing.
        int.TryParse(index, out Index);
    }

    public void AmountSetter(string amount)
    {
        int.TryParse(amount, out Amount);
    }

    public void Spawn()
    {
        if(Index > 0 && Index < Items.Length && Amount > 0)
        {
            for (int i = 0; i < Amount; i++)
            {
                Vector3 pos = player.position + player.forward + new Vector3(0, 1, 0);
                Instantiate(Items[Index], pos, Quaternion.identity);
            }
        }
    }
}
