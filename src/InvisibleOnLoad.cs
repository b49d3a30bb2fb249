using UnityEngine;

public class InvisibleOnLoad : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Hides this renderer when the scene starts, while the object itself stays active.
		renderer.enabled = false;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
