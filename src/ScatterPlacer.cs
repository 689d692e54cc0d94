/*
 * Places one randomly chosen scatter prefab on the ground below this object, under the mesh
 * generator's scatter parent, then destroys ToDestroy. Any rejected ground point leaves nothing
 * placed and ToDestroy in place.
 */
using UnityEngine;

public class ScatterPlacer : MonoBehaviour
{
    public GameObject[] AvailiableScatters;
    public GameObject ToDestroy;

    public bool OrientToNormal;
    public bool CannotBeUnderwater;

    Transform scatterParent;
    void Start()
    {
        MeshGenerator meshGen = FindObjectOfType<MeshGenerator>();

        scatterParent = meshGen.ScatterParent;

        GameObject toPlace = AvailiableScatters[Random.Range(0, AvailiableScatters.Length)];

        RaycastHit hit;
        Physics.Raycast(transform.position, Vector3.down, out hit);
        float hitHeight = hit.point.y;

        // Ground points below -5 or above 25 are rejected, and so is a ray that hits nothing.
        if (hitHeight < -5 || hit.collider == null)
            return;

        if (CannotBeUnderwater)
            if (meshGen.HasWater)
                if (hitHeight < meshGen.WaterLevel)
                    return;

        // Hits on other scenery, by tag or by layer, are rejected, so scatters land only on
        // non-scenery ground.
        if (hit.collider.CompareTag("Scenery"))
            return;
        if (hit.collider.gameObject.layer == LayerMask.NameToLayer("Scenery"))
            return;

        if (hitHeight > 25)
            return;

        // Oriented scatters tilt to the ground normal; the others stay upright with a random turn
        // about y.
        if (OrientToNormal)
            Instantiate(toPlace, hit.point, Quaternion.FromToRotation(Vector3.up, hit.normal), scatterParent);
        else
            Instantiate(toPlace, hit.point, Quaternion.Euler(0, Random.Range(0, 360), 0), scatterParent);

        Destroy(ToDestroy);
    }
}
