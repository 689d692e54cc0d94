/*
 * Toggles a menu object with a chosen key: the cursor is freed and shown while the menu is open,
 * and locked and hidden when it closes. Opening disables every other OpenMenu so their keys cannot
 * open a second menu, and closing re-enables them.
 */
using UnityEngine;

public class OpenMenu : MonoBehaviour
{
    public GameObject Menu;
    public KeyCode Button;
    [SerializeField] private bool IsOpen;

    void Start()
    {
        // The menu starts hidden whatever IsOpen holds.
        Menu.SetActive(false);
        
    }

    void Update()
    {
        if (Input.GetKeyDown(Button))
        {
            if(IsOpen == false)
            {
                IsOpen = true;
                Menu.SetActive(true);
                Cursor.lockState = CursorLockMode.None;
                Cursor.visible = true;
                OpenMenu[] menus = FindObjectsOfType<OpenMenu>();
                for(int i = 0; i < menus.Length; i++)
                {
                    // This component stays enabled so its own key can still close the menu.
                    if (menus[i] != this)
                    {
                        menus[i].enabled = false;
                    }
                }
            }
            else
            {
                IsOpen = false;
                Menu.SetActive(false);
                Cursor.lockState = CursorLockMode.Locked;
                Cursor.visible = false;
                OpenMenu[] menus = FindObjectsOfType<OpenMenu>();
                for(int i = 0; i < menus.Length; i++)
                {
                    if (menus[i] != this)
                    {
                        menus[i].enabled = true;
                    }
                }
            }   
        }
    }
}
