using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
public class U10PS_DissolveOverTime : MonoBehaviour
{
	public float speed = 0.5f;
	private MeshRenderer meshRenderer;

	private float t;
	
	// Start is called before the first frame update
	void Start()
	{
		meshRenderer = GetComponent<MeshRenderer>();
	}

	// Update is called once per frame
	void Update()
	{
		// get all materials in the meshRenderer
		Material[] materials = meshRenderer.materials;
		// Cutoff follows a sine of elapsed time. It swings between -1 and 1 and repeats every
		// 2π/speed seconds, about 12.6 s at 0.5.
		materials[0].SetFloat ("_Cutoff", Mathf.Sin(t * speed));
		t += Time.deltaTime;
		meshRenderer.materials = materials;
	}
}
