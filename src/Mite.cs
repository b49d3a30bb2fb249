/*
 * Moves an object right at a constant speed along a stretch of x measured from its start.
 */
using UnityEngine;

public class Mite : MonoBehaviour {
	
	public float speed = 1.0f;
	public float constantPoint = 30f;
	public float stopPoint = 65f;
	
	private float startPoint;
	
	// Use this for initialization
	void Start () {
		// Inspector offsets become absolute positions. A start x of 10 gives constantPoint 40 and
		// stopPoint 75.
		startPoint = transform.position.x;
		stopPoint += startPoint;
		constantPoint += startPoint;
	}
	
	// Update is called once per frame
	void Update () {
		if (transform.position.x < stopPoint) {
			if (transform.position.x >= constantPoint) {
				rigidbody.velocity = new Vector3(speed, 0, 0);
			}
		} else {
			rigidbody.velocity = Vector3.zero;
		}
	}
	
	public void ReactToCollision(string type, Transform obj) {
		if (obj.tag == "Trickster") {
			// Before constantPoint, the object moves only while the trickster stays in contact;
			// past it, Update keeps it moving until stopPoint.
			if (transform.position.x < constantPoint) {
				if (type == "stay") {
					rigidbody.velocity = new Vector3(speed, 0, 0);
				} else if (type == "out") {
					rigidbody.velocity = Vector3.zero;
				}
			}
		}
	}
}
