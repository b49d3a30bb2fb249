/*
 * Plays all character sounds through one AudioSource. Each call replaces the clip, so a new sound
 * cuts off the current one. Landing is found by watching grounded each frame, and this runs even
 * while the game is paused. The poof flags here are checked after Trickster's own flags, so both
 * must be true for a poof sound to play.
 */
using UnityEngine;

public class TricksterSounds : MonoBehaviour {

	public AudioClip[] landing;
	private bool inAir;

	public AudioClip climb;
	public AudioClip bridge;

	public AudioClip[] poof;

	public bool soundOnLand = true;
	public bool soundOnClimb = true;
	public bool soundOnBridge = true;

	public bool poofOnSpawn = true;
	public bool poofOnShift = true;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		CheckLanding();
	}

	void CheckLanding () {
		// A frame in the air followed by a grounded frame counts as one landing.
		if (!GetComponent<CharacterMotor>().grounded) {
			inAir = true;
		}
		else {
			if (inAir) {
				inAir = false;
				if (soundOnLand) {
					// The upper bound of an integer Random.Range is exclusive, so every clip in
					// landing can be picked and the index stays in range.
					int rand = Random.Range(0, landing.Length);
					GetComponent<AudioSource>().clip = landing[rand];
					GetComponent<AudioSource>().Play();
				}
			}
		}
	}

	public void CheckClimb () {
		if (soundOnClimb) {
			GetComponent<AudioSource>().clip = climb;
			GetComponent<AudioSource>().Play();
		}
	}

	public void CheckBridge () {
		if (soundOnBridge) {
			GetComponent<AudioSource>().clip = bridge;
			GetComponent<AudioSource>().Play();
		}
	}

	public void CheckPoof (string type) {
		if (type == "spawn") {
			if (poofOnSpawn) {
				int rand = Random.Range(0, poof.Length);
				GetComponent<AudioSource>().clip = poof[rand];
				GetComponent<AudioSource>().Play();
			}
		}
		else if (type == "shift") {
			if (poofOnShift) {
				int rand = Random.Range(0, poof.Length);
				GetComponent<AudioSource>().clip = poof[rand];
				GetComponent<AudioSource>().Play();
			}
		}
	}
}
