/*
 * Handles facing, respawning and effects for the character. Spawn moves it to lastCheckpoint and
 * clears its velocity. Spawn is triggered at Start when startAtCheckpoint is true, by the Panic
 * button, or by falling to deathAlt. canDie set to false blocks all of these. Poof creates the
 * puff prefab and asks TricksterSounds for the matching sound.
 */
using UnityEngine;

public class Trickster : MonoBehaviour {

	public bool startAtCheckpoint;

	public bool faceRight = true;
	public bool moving = true;

	public Transform lastCheckpoint;

	public bool canDie = true;
	public bool deathAtYPos;
	public float deathAlt;

	public GameObject poof;
	public bool poofOnSpawn = true;
	public bool poofOnShift = true;

	private bool startedYet;

	/// <summary>
	/// Null selects the walk animation; any chaser selects the run animation.
	/// </summary>
	public Transform chaser; // who is currently chasing the trickster, if anyone

	
	// Use this for initialization
	void Start () {
		if (startAtCheckpoint) {
			Spawn();
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (!Global.paused) {
			if (deathAtYPos) {
				CheckAlt();
			}
			// Zero input keeps the last facing. Facing is not updated while control is disabled.
			if (GetComponent<CharacterMotor>().canControl && Input.GetAxis("Horizontal") != 0) {
				faceRight = Input.GetAxis("Horizontal") > 0;
			}
			if (Input.GetButtonDown("Panic")) {
				Spawn();
			}
			CheckChase();
		}
	}

	void CheckChase () {
		if (chaser == null) {
			GetComponent<AnimationController>().moveAnimation = "FoxWalk";
		}
		else {
			GetComponent<AnimationController>().moveAnimation = "FoxRun";
		}
	}

	void CheckAlt () {
		if (transform.position.y <= deathAlt) {
			Spawn();
		}
	}

	public void Spawn () {
		if (canDie) {
			// The first spawn places the character without a puff. numDeaths still counts it.
			if (startedYet) {
				Poof("spawn");
			}
			transform.position = lastCheckpoint.transform.position;
			GetComponent<CharacterMotor>().movement.velocity = Vector3.zero;
			Global.numDeaths++;
			if (!startedYet) {
				startedYet = true;
			}
		}
	}

	public void Poof (string type) {
		if (poof != null) {
			if (type == "spawn") {
				if (poofOnSpawn) {
					// A z of -15 and a scale of (10, 10, 1) are used for both spawn and shift
					// puffs.
					Vector3 pos = new Vector3(transform.position.x, transform.position.y, -15.0f);
					GameObject newPuff = Instantiate(poof, pos, Quaternion.identity) as GameObject;
					newPuff.transform.localScale = new Vector3(10.0f, 10.0f, 1.0f);
					GetComponent<TricksterSounds>().CheckPoof(type);
				}
			}
			else if (type == "shift"){
				if (poofOnShift) {
					Vector3 pos = new Vector3(transform.position.x, transform.position.y, -15.0f);
					GameObject newPuff = Instantiate(poof, pos, Quaternion.identity) as GameObject;
					newPuff.transform.localScale = new Vector3(10.0f, 10.0f, 1.0f);
					GetComponent<TricksterSounds>().CheckPoof(type);
				}
			}
		}
	}
}
