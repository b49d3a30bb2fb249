using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Climb area for spider form: the Trickster moves along climbPoints from the end she touched to
/// the opposite SW_top or SW_bottom child, locked out of control while moving.
/// </summary>
public class SpiderWall : MonoBehaviour {

	public bool canClimb; // if the Trickster can currently climb (she's in the area)
	private bool alreadyClimbing; // if the Trickster is currently climbing
	
	private Transform trickster;
	private Transform start;
	private Transform end;
	// get the climb point points in the child object only when you start the climb
	// always starts with the thing you hit first and ends with the very top or very bottom
	// define the points going bottom to top in reference to the other object
	// if you get to the top in the list, trigger the event to move to the top
	// if you get to the bottom in the list, trigger the event to move to the bottom
	public List<Transform> climbPoints;
	public float climbZPos; //the z position during the climb
	private Transform climbPointHolder;

	public float climbTime;
	private float startTime;
	private int currentPoint;

	public Vector3 vibration;
	private float vibrateStartTime;

	private bool goingUp;

	void Start() {
		trickster = GameObject.Find("Trickster").transform;
		climbPointHolder = transform.FindChild("ClimbPointHolder");
	}

	/// <summary>
	/// With no child points, the path is just bottom and top. With children, climbPoints keeps
	/// whatever list is already set.
	/// </summary>
	void SetClimbPoints () {
		if (climbPointHolder.childCount == 0) {
			// there are no climb points, define them as the top and bottom of the cliff
			climbPoints = new List<Transform>();
			climbPoints.Add(transform.FindChild("SW_bottom"));
			climbPoints.Add(transform.FindChild("SW_top"));
		}
	}

	void Update () {
		if (!Global.paused) {
			if (alreadyClimbing) {
				Climb();
			}
			else {
				if (Input.GetButtonDown("Interact")) {
					if (canClimb) {
						StartClimb();
					}
				}
				if (canClimb) {
					CheckVibration();
				}
			}
		}
	}

	void StartClimb () {
		trickster.GetComponent<CharacterMotor>().canControl = false;
		trickster.GetComponent<TricksterSounds>().CheckClimb();
		alreadyClimbing = true;
		// The entry contact decides direction: entering at SW_top climbs down, at SW_bottom climbs
		// up.
		if (start.gameObject.name == "SW_top") {
			end = transform.FindChild("SW_bottom");
			goingUp = false;
		}
		else if (start.gameObject.name == "SW_bottom") {
			end = transform.FindChild("SW_top");
			goingUp = true;
		}
		SetClimbPoints();
		startTime = Time.time;
		if (goingUp) { // going up
			currentPoint = 0;
		}
		else {
			currentPoint = climbPoints.Count-1;
		}
		trickster.GetComponent<AnimationController>().SetClip(Global.SPIDER, "SpiderClimb");
		// Flips the spider upside down before RotateSprite adds the turn for the first segment.
		trickster.FindChild("SpiderForm").Rotate(Vector3.forward, 180.0f);
		RotateSprite();
	}

	/// <summary>
	/// Turns the sprite by the angle between the previous and next segment; at the first point the
	/// previous segment is taken as straight down by 10 units.
	/// </summary>
	void RotateSprite () {
		Vector3 oldRelative;
		Vector3 newRelative;
		if (goingUp) {
			if (currentPoint == 0) {
				oldRelative = new Vector3(climbPoints[currentPoint].position.x - climbPoints[currentPoint].position.x,
				                          climbPoints[currentPoint].position.y - climbPoints[currentPoint].position.y - 10.0f, 0.0f);
				newRelative = new Vector3(climbPoints[currentPoint+1].position.x - climbPoints[currentPoint].position.x,
				                          climbPoints[currentPoint+1].position.y - climbPoints[currentPoint].position.y, 0.0f);
			}
			else {
				oldRelative = new Vector3(climbPoints[currentPoint].position.x - climbPoints[currentPoint-1].position.x,
				                          climbPoints[currentPoint].position.y - climbPoints[currentPoint-1].position.y, 0.0f);
				newRelative = new Vector3(climbPoints[currentPoint+1].position.x - climbPoints[currentPoint].position.x,
				                          climbPoints[currentPoint+1].position.y - climbPoints[currentPoint].position.y, 0.0f);
			}
		}
		else { // going down
			if (currentPoint == climbPoints.Count-1) {
				oldRelative = new Vector3(climbPoints[currentPoint].position.x - climbPoints[currentPoint].position.x,
				                          climbPoints[currentPoint].position.y - climbPoints[currentPoint].position.y - 10.0f, 0.0f);
				newRelative = new Vector3(climbPoints[currentPoint-1].position.x - climbPoints[currentPoint].position.x,
				                          climbPoints[currentPoint-1].position.y - climbPoints[currentPoint].position.y, 0.0f);
			}
			else {
				oldRelative = new Vector3(climbPoints[currentPoint].position.x - climbPoints[currentPoint+1].position.x,
				                          climbPoints[currentPoint].position.y - climbPoints[currentPoint+1].position.y, 0.0f);
				newRelative = new Vector3(climbPoints[currentPoint-1].position.x - climbPoints[currentPoint].position.x,
				                          climbPoints[currentPoint-1].position.y - climbPoints[currentPoint].position.y, 0.0f);
			}
		}
		Quaternion rotation = Quaternion.FromToRotation(oldRelative, newRelative);
		trickster.FindChild("SpiderForm").Rotate(rotation.eulerAngles);
	}

	void CheckVibration () {
		if (vibration.z > 0) {
			if (Time.time - vibrateStartTime >= vibration.z * 2) {
				vibrateStartTime = Time.time;
				Vibrate.StartVibration(vibration.x, vibration.y, vibration.z);
			}
		}
	}

	void Climb () {
		// Each segment takes the same time; with climbTime 3 and 4 points each segment takes 1
		// second. Fewer than 2 points divides by zero.
		float timePerMove = climbTime / (climbPoints.Count-1);
		float travelPercent = (Time.time - startTime) / timePerMove;
		if (goingUp) {
			if (travelPercent >= 1.0f) {
				// The Trickster snaps to the reached point so small timing errors don't build up
				// across segments.
				trickster.transform.position = new Vector3(climbPoints[currentPoint+1].position.x, climbPoints[currentPoint+1].position.y, climbZPos);
				currentPoint++;
				if (currentPoint == climbPoints.Count-1) {
					EndClimb();
				}
				else {
					startTime = Time.time;
					RotateSprite();
				}
			}
			else {
				Vector3 pos = Vector3.Lerp(climbPoints[currentPoint].position, climbPoints[currentPoint+1].position, travelPercent);
				trickster.transform.position = new Vector3(pos.x, pos.y, climbZPos);
			}
		}
		else {
			if (travelPercent >= 1.0f) {
				trickster.transform.position = new Vector3(climbPoints[currentPoint-1].position.x, climbPoints[currentPoint-1].position.y, climbZPos);
				currentPoint--;
				if (currentPoint == 0) {
					EndClimb();
				}
				else {
					startTime = Time.time;
					RotateSprite();
				}
			}
			else {
				Vector3 pos = Vector3.Lerp(climbPoints[currentPoint].position, climbPoints[currentPoint-1].position, travelPercent);
				trickster.transform.position = new Vector3(pos.x, pos.y, climbZPos);
			}
		}
	}

	void EndClimb () {
		trickster.transform.position = end.position;
		// Velocity is cleared so no motion from before the climb carries on once control returns.
		trickster.GetComponent<CharacterMotor>().movement.velocity = Vector3.zero;
		trickster.GetComponent<CharacterMotor>().canControl = true;
		alreadyClimbing = false;
		trickster.GetComponent<AnimationController>().SetClip(Global.SPIDER, "SpiderIdle");
		// Rotates back by the current z angle so the sprite ends upright.
		Vector3 originalRotation = new Vector3(0.0f, 0.0f, -trickster.FindChild("SpiderForm").rotation.eulerAngles.z);
		trickster.FindChild("SpiderForm").Rotate(originalRotation);
	}

	public void ReactToCollision (Transform obj, string type, Transform contact) {
		if (type == "stay") {
			if (obj == trickster) {
				if (obj.GetComponent<Shiftshape>().form == Global.SPIDER) {
					if (!canClimb) {
						vibrateStartTime = Time.time;
						Vibrate.StartVibration(vibration.x, vibration.y, vibration.z);
					}
					canClimb = true;
					// The contact sensor becomes the climb start and is updated each frame she
					// stays inside.
					start = contact;
				}
				else {
					canClimb = false;
				}
			}
		}
		else if (type == "out") {
			if (obj == trickster) {
				canClimb = false;
			}
		}
	}
}
