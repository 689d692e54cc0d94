using UnityEngine;

/// <summary>
/// Sits on the player's camera: the mouse turns the body about Y and tilts the camera about X.
/// </summary>
public class FirstPersonLook : MonoBehaviour
{
    public float sensitivity = 1;
    Transform character;

    void Start()
    {
        character = GetComponentInParent<FirstPersonMovement>().transform;
        // The cursor is locked to the screen centre and hidden for play.
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
    }

    void Update()
    {
        // Turns from the current rotation, so turns made by other code (a trader facing the
        // player) stay; sensitivity 0 holds the view while a menu is open.
        character.Rotate(Vector3.up, Input.GetAxis("Mouse X") * sensitivity, Space.World);

        float pitch = transform.localEulerAngles.x;
        if (pitch > 180)
        {
            pitch -= 360;
        }
        pitch = Mathf.Clamp(pitch - Input.GetAxis("Mouse Y") * sensitivity, -90, 90);
        transform.localRotation = Quaternion.Euler(pitch, 0, 0);
    }
}
