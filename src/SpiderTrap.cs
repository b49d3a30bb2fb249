/*
 * Lets the character, while in spider form, set a web trap in an area. ReactToCollision arms it
 * while a spider stays inside. Interact grows the web from the character's x and y out to the
 * web's placed position, scaling it from zero to its starting scale over growTime. Once isTrap is
 * set, any Guard-tagged object staying in the area that is not yet trapped gets StartTrap with
 * this transform. Nothing in this class clears isTrap.
 */
using UnityEngine;

public class SpiderTrap : MonoBehaviour {

	private bool canTrap;

	private Transform trickster;
	/// <summary>
	/// Start overwrites this with the child named Web.
	/// </summary>
	public Transform spiderweb;

	// a spiderweb grows out to cover an area

	
	public bool isTrap;

	/// <summary>
	/// The web's placed position, saved in Start before it is hidden.
	/// </summary>
	private Vector3 webPoint;

	private Vector3 startPoint;

	public float growTime = 0.5f;
	private float startTime;

	private bool makingWeb;

	private Vector3 startScale;

	public Vector3 trapOffset;

	public Vector3 vibration;
	private float vibrateStartTime;
	
	// Use this for initialization
	void Start () {
		trickster = GameObject.Find("Trickster").transform;
		spiderweb = transform.FindChild("Web");
		spiderweb.renderer.enabled = false;
		webPoint = spiderweb.position;
		startScale = spiderweb.localScale;
	}
	
	// Update is called once per frame
	void Update () {
		if (!Global.paused) {
			if (canTrap) {
				// isTrap blocks a second build, and it also blocks the prompt pulses.
				if (Input.GetButtonDown("Interact") && !isTrap) {
					BuildTrap();
				}
				if (!isTrap) {
					CheckVibration();
				}
			}
			if (makingWeb) {
				MoveWeb();
			}
		}
	}

	void CheckVibration () {
		if (vibration.z > 0) {
			if (Time.time - vibrateStartTime >= vibration.z * 2) {
				vibrateStartTime = Time.time;
				Vibrate.StartVibration(vibration.x, vibration.y, vibration.z);
			}
		}
	}

	void BuildTrap () {
		trickster.GetComponent<TricksterSounds>().CheckBridge();
		isTrap = true;
		spiderweb.renderer.enabled = true;
		// Keeps the web's own z, so the web stays on its layer depth while it grows from the
		// character.
		startPoint = new Vector3(trickster.position.x, trickster.position.y, spiderweb.position.z);
		startTime = Time.time;
		makingWeb = true;
	}

	void MoveWeb () {
		// Clamped to 1 on the last frame, so the web ends exactly at webPoint and startScale. With
		// a growTime of 0.5, after 0.25 s the web is at half scale.
		float travelPercent = (Time.time - startTime) / growTime;
		if (travelPercent >= 1.0f) {
			travelPercent = 1.0f;
			makingWeb = false;
		}
		spiderweb.position = Vector3.Lerp(startPoint, webPoint, travelPercent);
		spiderweb.localScale = Vector3.Lerp(Vector3.zero, startScale, travelPercent);
	}

	public void ReactToCollision (Transform obj, string type, Transform contact) {
		if (type == "stay") {
			if (obj == trickster) {
				if (obj.GetComponent<Shiftshape>().form == Global.SPIDER) {
					if (!canTrap && !isTrap) {
						vibrateStartTime = Time.time;
						Vibrate.StartVibration(vibration.x, vibration.y, vibration.z);
					}
					canTrap = true;
				}
				else {
					canTrap = false;
				}
			}
			else if (obj.tag == "Guard" && isTrap) {
				if (!obj.GetComponent<Guard>().trapped) {
					obj.GetComponent<Guard>().StartTrap(transform);
				}
			}
		}
		else if (type == "out") {
			if (obj == trickster) {
				canTrap = false;
			}
		}
	}
}
