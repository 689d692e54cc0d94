/*
 * Public handlers that quit the application or load the MainMenu or Outdoors scene by name.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneSwitchFunctions : MonoBehaviour
{
    public void Quit()
    {
        Application.Quit();
    }
    public void Menu()
    {
        SceneManager.LoadScene("MainMenu");
    }
    public void Play()
    {
        SceneManager.LoadScene("Outdoors");
    }
}
