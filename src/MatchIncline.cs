/*
 * While the trickster is inside this trigger, its FoxForm child takes this object's rotation; on
 * exit the rotation returns to identity.
 */
using UnityEngine;

public class MatchIncline : MonoBehaviour {
	bool active;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	private void OnTriggerEnter(Collider obj) {
		if (obj.gameObject.tag == "Trickster") {
			active = true;
			obj.transform.FindChild("FoxForm").rotation = transform.rotation;
		}
	}
	
	private void OnTriggerExit(Collider obj) {
		if (obj.gameObject.tag == "Trickster") {
			active = true;
			obj.transform.FindChild("FoxForm").rotation = Quaternion.identity;
			
		}
	}
}
