/*
 * When the Trickster enters this trigger, it asks musicBox's MusicManager to move one layer to the
 * set intensity over time.
 */
using UnityEngine;

public class AudioZone : MonoBehaviour {

	public int layer;
	public float time;
	public float intensity;
	public GameObject musicBox;

	void Start () {
	
	}
	
	void Update () {
	
	}

	void OnTriggerEnter(Collider obj) {
		if (obj.tag == "Trickster") {
			musicBox.GetComponent<MusicManager>().ChangeLayer(layer, intensity, time);
		}
	}
}
