/*
 * The mouse wheel moves zoomAmount within 0 to 1, and the field of view is interpolated from its
 * starting value toward maxZoom by that amount.
 */
using UnityEngine;

public class Zoom : MonoBehaviour
{
    public float sensitivity = 1f;

    [Tooltip("Effectively the min FOV that we can reach while zooming with this camera.")]
    public float maxZoom = 15f;

    private new Camera camera;

    [HideInInspector]
    public float defaultFOV;
    [HideInInspector]
    public float zoomAmount;

    private void Awake()
    {
        camera = GetComponent<Camera>();
    }

    private void Start()
    {
        defaultFOV = camera.fieldOfView;
    }

    private void Update()
    {
        // With sensitivity 1, each scroll step of 1 adds 0.05, so 20 steps go from the default to
        // full zoom; scrolling the other way lowers it.
        zoomAmount += (Input.mouseScrollDelta.y * sensitivity) * 0.05f;
        zoomAmount = Mathf.Clamp01(zoomAmount);

        camera.fieldOfView = Mathf.Lerp(defaultFOV, maxZoom, zoomAmount);
    }
}
