/*
 * Makes the collider solid only while Trickster is more than yOffset above the platform, so the
 * character can pass through it from below.
 */
using UnityEngine;

public class ThinPlatform : MonoBehaviour {

	public float yOffset = 1.5f;


	// Update is called once per frame
	void FixedUpdate () {
		if (!Global.paused) {
			Transform trickster = GameObject.Find("Trickster").transform;
			Collider col = GetComponent<Collider>();
			if (trickster.position.y > transform.position.y + yOffset) {
				col.isTrigger = false;
			}
			else {
				col.isTrigger = true;
			}
		}
	}
}
