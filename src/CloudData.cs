/*
 * Holds one cloud's position, scale, rotation, grid cell (x, y) and camera distance, and builds
 * its render matrix from these on each read. It starts active, and only SetActive changes that
 * flag.
 */
using UnityEngine;

public class CloudData
{
    public Vector3 pos;
    public Vector3 scale;
    public Quaternion rot;

    bool _isActive;
    public bool isActive
    {
        get { return _isActive; }
    }

    public Matrix4x4 matrix
    {
        get { return Matrix4x4.TRS(pos, rot, scale); }
    }

    public int x;
    public int y;

    public float distFromCam;

    public CloudData(Vector3 pos, Vector3 scale, Quaternion rot, int x, int y, float distFromCam)
    {
        this.pos = pos;
        this.scale = scale;
        this.rot = rot;
        SetActive(true);

        this.x = x;
        this.y = y;

        this.distFromCam = distFromCam;
    }

    public void SetActive(bool desState)
    {
        _isActive = desState;
    }
}
