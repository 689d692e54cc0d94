/*
 * Moves a storm's parent toward target and fades its material's _Dissolve toward
 * currentAlphaTarget. It pushes exposed rigidbodies inside the trigger along the storm's forward.
 * Within 40 units of target the dissolve target switches to 1, and within 10 units the parent is
 * destroyed. With DoLightning set, strikes come at random intervals. Each strike picks a random
 * line renderer and raycasts down from it to damage or detonate what it hits. It then draws a
 * jagged line for flashTime seconds before scheduling the next strike.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StormTrigger : MonoBehaviour
{
    [Header("Wind Forces")]
    public float force;
    [Header("Movement")]
    public Vector3 target;
    public float currentAlphaTarget;
    public float DefaultAlpha;
    public float MoveSpeed;
    public Renderer rend;
    Material runtimeMat;
    [Header("Fog")]
    public bool DoFog;
    public float FogDensity;
    public float sphereSize;
    public GameObject fogSphere;
    public GameObject fogGO;
    [Header("Lightning")]
    public bool DoLightning;
    public float lightningNoiseAmount;
    public float flashTime;
    public Vector2 LightningFrequency;
    public int lightningIterations;
    public LineRenderer[] lightningRenderers;
    Transform player;
    private void Start()
    {
        // A per-storm material copy, so this storm's _Dissolve changes affect no other storm.
        runtimeMat = new Material(rend.material);
        rend.material = runtimeMat;
        player = GameObject.FindGameObjectWithTag("Player").transform;
        currentAlphaTarget = DefaultAlpha;
        foreach(LineRenderer lr in lightningRenderers)
        lr.enabled = false;
        if(DoLightning)
            StartCoroutine(LightningLoop());
    }
    /// <summary>
    /// A body counts as exposed only when nothing lies above it within 100 units, starting 2 units
    /// over its position; any hit means it is sheltered and gets no wind.
    /// </summary>
    bool CheckInside(Transform ob)
    {
        if (Physics.Raycast(new Vector3(ob.position.x, ob.position.y+2, ob.position.z), Vector3.up, 100))
        {
            return false;
        }
        return true;
    }

    private void OnTriggerStay(Collider other)
    {
        if(other.attachedRigidbody && CheckInside(other.transform))
        {
            Rigidbody rb = other.attachedRigidbody;
            Vector3 direction = this.transform.forward;
            // With the default ForceMode.Force, this push is applied on every physics step the
            // body stays inside and exposed.
            rb.AddForce(direction * force);
        }
    }

    private void Update()
    {
        // MoveSpeed is a distance per frame, not scaled by deltaTime.
        transform.parent.position = Vector3.MoveTowards(transform.position, target, MoveSpeed);

        // Steps 0.025 per frame, so going from 0 to 1 takes 40 frames.
        runtimeMat.SetFloat("_Dissolve", Mathf.MoveTowards(runtimeMat.GetFloat("_Dissolve"), currentAlphaTarget, 0.025f));
        if(Vector3.Distance(transform.position, target) <= 40)
        {
            currentAlphaTarget = 1;

            // The fade to 1 begins at 40 units, so the storm has the last 30 units of travel to
            // dissolve before it is destroyed.
            if(Vector3.Distance(transform.position, target) <= 10)
            {
                Destroy(transform.parent.gameObject);
            }
        }
    }

    IEnumerator LightningLoop()
    {
        yield return new WaitForSeconds(Random.Range(LightningFrequency.x, LightningFrequency.y));
        Transform tr = lightningRenderers[Random.Range(0, lightningRenderers.Length)].transform;
        Vector3 start = tr.position;
        Vector3 end = Vector3.zero;

        // If the ray hits nothing, end stays at the zero vector and the bolt is drawn toward the
        // world origin.
        if(Physics.Raycast(tr.position, Vector3.down, out RaycastHit hit))
        {
            end = hit.point;
            if (hit.collider.GetComponent<ItemSource>())
            {
                // Each hit deals 125 to an ItemSource or playerHealth on the struck object and
                // sets off an Explosive.
                hit.collider.GetComponent<ItemSource>().TakeDamage(125);
            }
            if (hit.collider.GetComponent<Explosive>())
            {
                hit.collider.GetComponent<Explosive>().PublicExplode();
            }
            if (hit.transform.GetComponent<playerHealth>())
            {
                hit.transform.GetComponent<playerHealth>().TakeDamage(125);
            }
        }

        StartCoroutine(Lightning(start, end, tr.GetComponent<LineRenderer>()));
    }
    IEnumerator Lightning(Vector3 startpos, Vector3 endpos, LineRenderer renderer) {

		// Making the points for the lightning.
		Vector3[] positions = new Vector3[lightningIterations];
		// Needs lightningIterations of at least 2: with 1, the end overwrites the start, and with
		// 0 the array access throws.
		positions[0] = startpos;
		// With 5 points, the midpoints fall at 1/4, 2/4 and 3/4 of the way along, each jittered by
		// up to lightningNoiseAmount.
		positions[positions.Length - 1] = endpos;

		// Placing the midpoints.
		for (var i = 1; i < positions.Length - 1; i++) {
			// We're placing points in a line between the start and the end.
			Vector3 linePoint = Vector3.Lerp(startpos, endpos, (float)i / (positions.Length - 1));
			// We're adding some noise to that position along the line.
			Vector3 lineOffset = Random.insideUnitSphere * lightningNoiseAmount;
			// Sticking that with our existing midpoint in the list.
			positions[i] = linePoint + lineOffset;
		}

        // And passing that back to the lr!
        renderer.positionCount = lightningIterations;
		// positionCount must be set first, since SetPositions writes only as many points as the
		// count allows.
		renderer.SetPositions(positions);
        renderer.enabled = true;
        yield return new WaitForSeconds(flashTime);
        renderer.enabled = false;
        renderer.SetPositions(new Vector3[0]);
        // Chains the next strike, so lightning repeats for as long as the storm exists.
        StartCoroutine(LightningLoop());
    }
}
