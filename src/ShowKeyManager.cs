/*
 * Each frame, casts a ray of up to 51 units along the main camera's forward. If it hits an object
 * with HoverText and the camera is closer than that object's Distance, the GameOB prompt is shown
 * with its description and, if enabled, its key. Every other case hides the prompt.
 */
using UnityEngine;
using TMPro;
public class ShowKeyManager : MonoBehaviour
{
    public TMP_Text Key;
    public TMP_Text Desc;
    public GameObject GameOB;
    Transform camera;
    private void Start()
    {
        camera = Camera.main.transform;
    }
    private void Update()
    {
        // 51 is the maximum ray length, so a HoverText farther than 51 units is never detected,
        // whatever its Distance.
        if(Physics.Raycast(new Ray(camera.position, camera.forward), out RaycastHit hit, 51)){
            // hit.transform belongs to the rigidbody's object when the hit collider sits under a
            // rigidbody, so HoverText must be on that object.
            HoverText hovered = hit.transform.GetComponent<HoverText>();
            if (hovered)
            {
                if(Vector3.Distance(camera.position, hovered.transform.position) < hovered.Distance)
                {
                    GameOB.SetActive(true);
                    Desc.text = hovered.HoveredText;
                    // When ShowKeyBind is false, Key is not rewritten and keeps whatever text it
                    // last had.
                    if (hovered.ShowKeyBind)
                    {
                        Key.text = hovered.ShownKey;
                    }
                }
                else{
                    GameOB.SetActive(false);
                }
            }
            else
            {
                GameOB.SetActive(false);
            }
        }
        else
        {
            GameOB.SetActive(false);
        }
    }
}
