using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
public class U10PS_SnowOverTime : MonoBehaviour
{
	public float speed = 0.6f;
	private MeshRenderer meshRenderer;

	private float totalTime;

	// Start is called before the first frame update
	void Start()
	{
		meshRenderer = gameObject.GetComponent<MeshRenderer>();
		// Starts at phase 4.71, about 3π/2, where sine is -1, so snow begins at 0 and rises.
		totalTime = (1 / speed) * 4.71f;
	}

	// Update is called once per frame
	void Update()
	{
		// get all materials in the meshRenderer
		Material[] materials = meshRenderer.materials;
		// Adding 1 and halving maps the sine into 0..1.
		materials[0].SetFloat ("_SnowAmount", (Mathf.Sin(totalTime * speed) + 1) / 2);
		totalTime += Time.deltaTime;
		meshRenderer.materials = materials;

	}
}
