using UnityEngine;

public class SetSortingOrder : MonoBehaviour
{
	// Start is called before the first frame update
	public int setTo;
	void Start(){
		// Applied once at start; later changes to setTo have no effect.
		this.GetComponent<Renderer>().sortingOrder = setTo;
	}
}
