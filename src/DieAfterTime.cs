/*
 * Destroys its own game object once life seconds have passed since Start.
 */
using UnityEngine;

public class DieAfterTime : MonoBehaviour {

	public float life;
	float birth;

	void Start () {
		birth = Time.time;
	}
	
	void Update () {
		if (Time.time - birth >= life) {
			Destroy(gameObject);
		}
	}
}
