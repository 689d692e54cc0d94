/*
 * Lets the player pick a building piece with keys 1 to 3, spawn it with Q, carry it over the
 * surface under the mouse, turn it with the scroll wheel and fix it in place with a left click.
 * ObjectCurrentPlaced holds the piece being carried. While it is set, Update moves it, rotates it
 * and checks for release every frame. Release clears it, so the next Q spawns a fresh copy of the
 * chosen prefab.
 */
using UnityEngine;

public class PlaceObjects : MonoBehaviour
{
    public GameObject TallCube;
    public GameObject Cube;
    public GameObject Torch;
    /// <summary>
    /// Prefab chosen by the number keys; it stays null until one of them is pressed.
    /// </summary>
    GameObject PlaceableObject;
    GameObject ObjectCurrentPlaced;

    public float speed;
    float ObRot;

    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Alpha1))
        {
            PlaceableObject = Cube;
        }
        if(Input.GetKeyDown(KeyCode.Alpha2))
        {
            PlaceableObject = TallCube;
        }
        if(Input.GetKeyDown(KeyCode.Alpha3))
        {
            PlaceableObject = Torch;
        }

    
        // Q does nothing until keys 1 to 3 have chosen a piece.
        HandleKeyDown();

        if(ObjectCurrentPlaced != null)
        {
            MoveToMouse();
            RotateWithScroll();
            Release();
        }
    }

    void MoveToMouse()
    {
        RaycastHit hit;

        // When the ray hits nothing, the piece stays where it was last frame.
        if(Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit))
        {
            ObjectCurrentPlaced.transform.position = hit.point;
        }
    }

    void RotateWithScroll()
    {
        ObRot = Input.mouseScrollDelta.y;
        // One scroll notch (delta 1) turns the piece 10 degrees about its up axis; with no scroll
        // the delta is 0 and it does not turn.
        ObjectCurrentPlaced.transform.Rotate(Vector3.up, ObRot * 10);
    }

    void HandleKeyDown()
    {
        if(Input.GetKeyDown(KeyCode.Q) && PlaceableObject != null)
        {
            if(ObjectCurrentPlaced == null)
            {
                ObjectCurrentPlaced = Instantiate(PlaceableObject);
                ObjectCurrentPlaced.AddComponent<Destroyable>();
            }
            else
            {
                // Q while carrying removes the piece instead. Once it is destroyed it compares
                // equal to null, so the next Q spawns again.
                Destroy(ObjectCurrentPlaced);
            }
        }
    }

    void Release()
    {
        if(Input.GetMouseButtonDown(0))
        {
            // Layer 0 is Unity's Default layer; the tag marks the piece as built before it is let
            // go.
            ObjectCurrentPlaced.layer = 0;
            CreateSnapPoints();
            ObjectCurrentPlaced.tag = "BuiltObject";
            ObjectCurrentPlaced = null;
        }
    }

    void CreateSnapPoints()
    {
        // One unit either way along each world axis; for example, a piece at (4, 0, 2) gives East
        // (5, 0, 2) and North (4, 0, 3).
        float px = ObjectCurrentPlaced.transform.position.x + 1;
        float nx = ObjectCurrentPlaced.transform.position.x - 1;
        float pz = ObjectCurrentPlaced.transform.position.z + 1;
        float nz = ObjectCurrentPlaced.transform.position.z - 1;
        float py = ObjectCurrentPlaced.transform.position.y + 1;
        float ny = ObjectCurrentPlaced.transform.position.y - 1;

        Vector3 East = new Vector3(px, ObjectCurrentPlaced.transform.position.y, ObjectCurrentPlaced.transform.position.z);
        Vector3 West = new Vector3(nx, ObjectCurrentPlaced.transform.position.y, ObjectCurrentPlaced.transform.position.z);
        Vector3 Up = new Vector3(ObjectCurrentPlaced.transform.position.x, py, ObjectCurrentPlaced.transform.position.z);
        Vector3 Down = new Vector3(ObjectCurrentPlaced.transform.position.x, ny, ObjectCurrentPlaced.transform.position.z);
        Vector3 North = new Vector3(ObjectCurrentPlaced.transform.position.x, ObjectCurrentPlaced.transform.position.y, pz);
        Vector3 South = new Vector3(ObjectCurrentPlaced.transform.position.x, ObjectCurrentPlaced.transform.position.y, nz);



    }
}
