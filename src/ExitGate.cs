/*
 * Trickster contact loads the next scene by build index, or scene 0 from "Level 4".
 */
using UnityEngine;

public class ExitGate : MonoBehaviour {

	void OnCollisionEnter(Collision collision) {
		if (collision.gameObject.tag == "Trickster") {
			if (Application.loadedLevelName != "Level 4") {
				Application.LoadLevel(Application.loadedLevel+1);
			} else {
				Application.LoadLevel(0);
			}
		}
	}
}
