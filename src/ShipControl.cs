/*
 * Free-flight steering. Each frame the ship rotates by how far the mouse is from the screen
 * centre. It then eases its forward, strafe and hover speeds toward the input targets, moves along
 * its local axes, and forces its roll back to 180 degrees.
 */
using UnityEngine;

public class ShipControl : MonoBehaviour
{
    public float forwardSpeed = 25f, strafeSpeed = 15f, hoverSpeed = 15f;
    private float ActiveForward, ActiveStrafe, ActiveHover;
    private float ForwardAccel = 2.5f, StrafeAccel = 2f, HoverAccel = 2f;
    public float lookSpeed = 40f;
    private Vector2 lookInput, screenCenter, mouseDistance;
    private void Start()
    {
        // The centre is computed once, from the screen size at Start.
        screenCenter.x = Screen.width * .5f;
        screenCenter.y = Screen.height * .5f;
    }

    private void Update()
    {
        lookInput.x = Input.mousePosition.x;
        lookInput.y = Input.mousePosition.y;

        // Normalises the offset to about -1..1. With a width of 1920, the centre is 960, and a
        // mouse x of 1440 gives (1440-960)/960 = 0.5. That yields a yaw of 0.5 * 40 = 20 degrees
        // per second.
        mouseDistance.x = (lookInput.x - screenCenter.x) / screenCenter.x;
        mouseDistance.y = (lookInput.y - screenCenter.y) / screenCenter.y;

        transform.Rotate(-mouseDistance.y * lookSpeed * Time.deltaTime, -mouseDistance.x * lookSpeed * Time.deltaTime, 0, Space.Self);

        // A Lerp factor of ForwardAccel*deltaTime closes a share of the remaining gap each frame.
        // At 60 fps that is 2.5/60 ≈ 4%, so speed approaches the target smoothly instead of
        // jumping.
        ActiveForward = Mathf.Lerp(ActiveForward, Input.GetAxisRaw("Vertical") * forwardSpeed, ForwardAccel * Time.deltaTime);
        ActiveStrafe = Mathf.Lerp(ActiveStrafe, Input.GetAxisRaw("Horizontal") * strafeSpeed, StrafeAccel * Time.deltaTime);

        ActiveHover = Mathf.Lerp(ActiveHover, Input.GetAxisRaw("Hover") * hoverSpeed, HoverAccel * Time.deltaTime);

        // Forward and strafe are negated here, so positive Vertical input moves along -forward;
        // hover is not negated.
        transform.position += transform.forward * -ActiveForward * Time.deltaTime;
        transform.position += transform.right * -ActiveStrafe * Time.deltaTime;
        transform.position += transform.up * ActiveHover * Time.deltaTime;

        var rot = transform.rotation;
        // Overwrites the z angle every frame, so any roll introduced by Rotate is discarded and
        // roll stays at 180.
        rot.eulerAngles = new Vector3(rot.eulerAngles.x, rot.eulerAngles.y, 180);
        transform.rotation = rot;
    }
}
