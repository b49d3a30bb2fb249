using UnityEngine;

public class Checkpoint : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Each checkpoint entered replaces the previous one, so the latest one touched wins.
	/// </summary>
	void OnTriggerEnter(Collider obj) {
		if (obj.collider.tag == "Trickster") {
			obj.transform.GetComponent<Trickster>().lastCheckpoint = transform;
		}
	}
}
