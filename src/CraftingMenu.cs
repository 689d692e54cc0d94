/*
 * Shows exactly one panel from menus: the first at start, then whichever index SetMenuActive gets.
 * An index out of range hides every panel.
 */
using UnityEngine;

public class CraftingMenu : MonoBehaviour
{
    public GameObject[] menus;

    private void Start()
    {
        SetMenuActive(0);
    }

    public void SetMenuActive(int index)
    {
        for (int i = 0; i < menus.Length; i++)
        {
            if (i == index)
            {
                menus[i].SetActive(true);
                continue;
            }

            menus[i].SetActive(false);
        }
    }
}
