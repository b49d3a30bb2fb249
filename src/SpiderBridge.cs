/*
 * Lets the character, while in spider form, cross between two spike points. ReactToCollision arms
 * the crossing when a spider touches either sensor and sets the direction: sensorL starts at
 * spikeL, ends at spikeR and lands at sensorR, and sensorR does the mirror image. Interact in
 * Update starts the crossing, which disables control and moves the character in a straight line
 * over bridgeTime seconds. EndBridge places the character at the return point, restores control
 * and shows the finished bridge. bridgeBuilt is private and nothing clears it, so each bridge is
 * crossed in this way once.
 */
using UnityEngine;

public class SpiderBridge : MonoBehaviour {

	// spider shapeshift only
	// press a button to build

	private bool canBridge; // inside collider
	/// <summary>
	/// Set as soon as the crossing starts; it blocks a second start and stops the vibration prompt.
	/// </summary>
	private bool bridgeBuilt;

	private Transform trickster;
	private Transform bridge;
	private Transform silkStrand;
	private Transform sensorL;
	private Transform sensorR;
	private Transform spikeL;
	private Transform spikeR;

	private Vector3 startPoint;
	private Vector3 endPoint;
	/// <summary>
	/// The sensor on the far side. The character lands here, not on the far spike.
	/// </summary>
	private Vector3 returnTricksterPoint;

	/// <summary>
	/// While true, Update only advances the crossing and ignores input.
	/// </summary>
	private bool inUse;
	private float startTime;
	public float bridgeTime = 1.0f;

	public bool drawLine;

	/// <summary>
	/// Records that the spider sprite was mirrored for the crossing, so EndBridge can undo it.
	/// </summary>
	private bool spriteFlipped;

	/// <summary>
	/// x and y are passed through to Vibrate. z is passed as well and also sets the repeat period.
	/// </summary>
	public Vector3 vibration;
	private float vibrateStartTime;

	// Use this for initialization
	void Start () {
		trickster = GameObject.Find("Trickster").transform;
		bridge = transform.FindChild("Bridge");
		silkStrand = transform.FindChild("SilkStrand");
		spikeL = transform.FindChild("SpikeL");
		spikeR = transform.FindChild("SpikeR");
		sensorL = transform.FindChild("SensorL");
		sensorR = transform.FindChild("SensorR");
	}
	
	// Update is called once per frame
	void Update () {
		if (!Global.paused) {
			if (inUse) {
				BuildBridge();
			}
			else {
				if (canBridge) {
					if (Input.GetButtonDown("Interact") && !bridgeBuilt) {
						StartBridge();
					}
					if (!bridgeBuilt) {
						CheckVibration();
					}
				}
			}
		}
	}

	/// <summary>
	/// Repeats the prompt every 2 × vibration.z seconds, so a z of 0.25 gives a pulse every 0.5 s.
	/// A z of zero or less stops the repeats, but the first pulse in ReactToCollision still fires.
	/// </summary>
	void CheckVibration () {
		if (vibration.z > 0) {
			if (Time.time - vibrateStartTime >= vibration.z * 2) {
				vibrateStartTime = Time.time;
				Vibrate.StartVibration(vibration.x, vibration.y, vibration.z);
			}
		}
	}

	void BuildBridge () {
		// travelPercent is elapsed time divided by bridgeTime. With a bridgeTime of 1, after 0.5 s
		// the character is halfway along.
		float travelPercent = (Time.time - startTime) / bridgeTime;
		if (travelPercent >= 1.0f) {
			// The last step jumps to returnTricksterPoint instead of stopping on endPoint.
			EndBridge();
		}
		else {
			trickster.transform.position = Vector3.Lerp(startPoint, endPoint, travelPercent);
			if (drawLine) {
				GetComponent<LineRenderer>().SetPosition(1, trickster.position);
			}
		}
	}

	void StartBridge () {
		bridgeBuilt = true;
		trickster.GetComponent<CharacterMotor>().canControl = false;
		trickster.GetComponent<TricksterSounds>().CheckBridge();
		// Snaps the character to the start spike before the first movement step.
		trickster.transform.position = startPoint;
		startTime = Time.time;
		inUse = true;
		if (drawLine) {
			GetComponent<LineRenderer>().SetPosition(0, startPoint);
			GetComponent<LineRenderer>().SetPosition(1, trickster.position);
		}
		// The sprite is mirrored when facing away from the direction of travel. Because control is
		// off, Shiftshape.CheckFacing does not flip it back during the crossing.
		if (startPoint == spikeL.position) {
			if (!trickster.GetComponent<Trickster>().faceRight) {
				trickster.FindChild("SpiderForm").localScale = new Vector3(-trickster.FindChild("SpiderForm").localScale.x,
				                                                           trickster.FindChild("SpiderForm").localScale.y,
				                                                           trickster.FindChild("SpiderForm").localScale.z);
				spriteFlipped = true;
			}
		}
		else if (startPoint == spikeR.position && trickster.GetComponent<Trickster>().faceRight) {
			trickster.FindChild("SpiderForm").localScale = new Vector3(-trickster.FindChild("SpiderForm").localScale.x,
			                                                           trickster.FindChild("SpiderForm").localScale.y,
			                                                           trickster.FindChild("SpiderForm").localScale.z);
			spriteFlipped = true;
		}
	}

	void EndBridge () {
		trickster.transform.position = returnTricksterPoint;
		trickster.GetComponent<CharacterMotor>().canControl = true;
		bridge.collider.enabled = true;
		silkStrand.renderer.enabled = true;
		inUse = false;
		if (spriteFlipped) {
			trickster.FindChild("SpiderForm").localScale = new Vector3(-trickster.FindChild("SpiderForm").localScale.x,
			                                                           trickster.FindChild("SpiderForm").localScale.y,
			                                                           trickster.FindChild("SpiderForm").localScale.z);
			spriteFlipped = false;
		}
		if (drawLine) {
			GetComponent<LineRenderer>().enabled = false;
		}
	}

	/// <summary>
	/// "stay" re-arms the crossing and updates the direction each time it is called. "out", or any
	/// form other than spider, disarms it. The first pulse fires only on the change from unarmed to
	/// armed.
	/// </summary>
	public void ReactToCollision (Transform obj, string type, Transform contact) {
		if (type == "stay") {
			if (obj == trickster) {
				if (obj.GetComponent<Shiftshape>().form == Global.SPIDER) {
					if (!canBridge && !bridgeBuilt) {
						vibrateStartTime = Time.time;
						Vibrate.StartVibration(vibration.x, vibration.y, vibration.z);
					}
					canBridge = true;
					if (contact == sensorL) {
						startPoint = spikeL.position;
						endPoint = spikeR.position;
						returnTricksterPoint = sensorR.position;
					}
					else if (contact == sensorR) {
						startPoint = spikeR.position;
						endPoint = spikeL.position;
						returnTricksterPoint = sensorL.position;
					}
				}
				else {
					canBridge = false;
				}
			}
		}
		else if (type == "out") {
			if (obj == trickster) {
				canBridge = false;
			}
		}
	}

}
