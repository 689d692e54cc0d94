/*
 * Orbits this object around the world origin about the x axis, always facing the origin.
 */
using UnityEngine;

public class DayNight : MonoBehaviour
{
    public float DayNightSpeed;

    void Update()
    {
        transform.RotateAround(Vector3.zero, Vector3.right, DayNightSpeed * Time.deltaTime);
        transform.LookAt(Vector3.zero);
    }
}
