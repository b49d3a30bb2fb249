/*
 * Picks and plays sprite clips for the fox, spider and raven forms on each unpaused frame. It
 * reads grounded state and vertical velocity from CharacterMotor, the current form from Shiftshape
 * and the facing from Trickster. The clip field holds the last clip name set, and every check
 * compares against it. While the fox jumps or falls its sprite is shifted and scaled, and on the
 * ground it returns to its starting position and size. The raven switches between flapping and
 * gliding at random intervals, separately from the other forms.
 */
using UnityEngine;

public class AnimationController : MonoBehaviour {

	string clip;
	public Transform[] guise;
	public float waitTimeAfterJump = 0.3f;
	public Vector3 jumpSpritePos;
	public Vector3 jumpSpritePosRight;
	public float jumpSpriteSize = 0.5f;
	public float moveTolerance = 0.1f;
	float landTime;
	float startTime;
	Vector3 originalPos;
	float originalSize;
	bool flappingWings;
	public float ravenFrameMin = 0.5f;
	public float ravenFrameMax = 3f;
	public float ravenFrameTime;
	float ravenFrameStartTime;
	public string moveAnimation;

	// Use this for initialization
	void Start () {
		// guise must already have an element at each Global form index; these lines fill the
		// entries by child name.
		guise[Global.FOX] = transform.FindChild("FoxForm");
		guise[Global.SPIDER] = transform.FindChild("SpiderForm");
		guise[Global.RAVEN] = transform.FindChild("RavenForm");
		SetClip(Global.FOX, "FoxIdle");
		float fps = guise[Global.FOX].GetComponent<tk2dAnimatedSprite>().GetClipByName("FoxLand").fps;
		float frames = guise[Global.FOX].GetComponent<tk2dAnimatedSprite>().GetClipByName("FoxLand").frames.Length;
		// Landing lasts one pass of the FoxLand clip, e.g. 6 frames at 12 fps gives 0.5 s.
		landTime = frames / fps;
		originalPos = guise[Global.FOX].transform.localPosition;
		originalSize = guise[Global.FOX].transform.localScale.y;
		// Both jump values are offsets added to the starting sprite transform; the right-facing
		// position doubles the resulting x, e.g. 0.2 becomes 0.4.
		jumpSpriteSize += originalSize;
		jumpSpritePos += originalPos;
		jumpSpritePosRight = new Vector3(jumpSpritePos.x*2, jumpSpritePos.y, jumpSpritePos.z);
		// flappingWings starts false, so this first toggle starts the raven flapping.
		SetRaven();
		moveAnimation = "FoxWalk";
	}
	
	// Update is called once per frame
	void Update () {
		if (!Global.paused) {
			CheckJump();
			CheckRaven();
			if (GetComponent<CharacterMotor>().grounded) {
				if (clip == "FoxJump") {
					// CheckJump sets FoxJump while still grounded, so CheckWalk waits
					// waitTimeAfterJump; otherwise it would at once replace FoxJump with a walk or
					// land clip.
					if (Time.time - startTime >= waitTimeAfterJump) {
						CheckWalk();
					}
				} else {
					CheckWalk();
				}

				if (clip != "FoxLand" && clip != "FoxJump") {
					guise[Global.FOX].transform.localPosition = originalPos;
					guise[Global.FOX].transform.localScale = new Vector3(originalSize, originalSize, originalSize);
				}
			} else {
				CheckFall();
			}
		}
	}

	void CheckRaven() {
		if (Time.time - ravenFrameStartTime >= ravenFrameTime) {
			SetRaven();
		}
		if (GetComponent<Shiftshape>().form == Global.RAVEN) {
			if (flappingWings) {
				clip = "RavenFly";
			} else {
				clip = "RavenGlide";
			}
		}
	}

	void SetRaven() {
		ravenFrameTime = Random.Range(ravenFrameMin, ravenFrameMax);
		ravenFrameStartTime = Time.time;
		// Each period lasts a random time between ravenFrameMin and ravenFrameMax and plays on the
		// raven sprite, whatever the current form.
		flappingWings = !flappingWings;
		if (flappingWings) {
			guise[Global.RAVEN].GetComponent<tk2dAnimatedSprite>().Play("RavenFly");
		} else {
			guise[Global.RAVEN].GetComponent<tk2dAnimatedSprite>().Play("RavenGlide");
		}
	}

	void CheckJump() {
		if (Input.GetButtonDown("Jump") && GetComponent<Shiftshape>().form == Global.FOX && GetComponent<CharacterMotor>().grounded) {
			startTime = Time.time;
			if (GetComponent<Trickster>().faceRight) {
				guise[Global.FOX].transform.localPosition = jumpSpritePosRight;

			} else {
				guise[Global.FOX].transform.localPosition = jumpSpritePos;
			}
			guise[Global.FOX].transform.localScale = new Vector3(jumpSpriteSize, jumpSpriteSize, jumpSpriteSize);
			SetClip(Global.FOX, "FoxJump");
		}
	}

	void CheckFall() {
		if (GetComponent<Shiftshape>().form == Global.FOX && GetComponent<CharacterMotor>().netVelocity.y < 0f && clip != "FoxFall") {
			if (GetComponent<Trickster>().faceRight) {
				guise[Global.FOX].transform.localPosition = jumpSpritePosRight;
				
			} else {
				guise[Global.FOX].transform.localPosition = jumpSpritePos;
			}
			guise[Global.FOX].transform.localScale = new Vector3(jumpSpriteSize, jumpSpriteSize, jumpSpriteSize);
			SetClip(Global.FOX, "FoxFall");
		}

		// This runs for any form while airborne and keeps the fox sprite at its jump offset and
		// size every frame.
		if (GetComponent<Trickster>().faceRight) {
			guise[Global.FOX].transform.localPosition = jumpSpritePosRight;
			
		} else {
			guise[Global.FOX].transform.localPosition = jumpSpritePos;
		}
		guise[Global.FOX].transform.localScale = new Vector3(jumpSpriteSize, jumpSpriteSize, jumpSpriteSize);
	}

	void CheckLand() {

	}

	void CheckWalk() {
		float a = Mathf.Abs(Input.GetAxis("Horizontal"));

		if (GetComponent<Shiftshape>().form == Global.SPIDER) {
			if (GetComponent<Trickster>().moving && a > moveTolerance) {
				if (clip == "SpiderIdle") {
					SetClip(Global.SPIDER, "SpiderWalk");
				}
			} else {
				if (clip == "SpiderWalk") {
					SetClip(Global.SPIDER, "SpiderIdle");
				}
			}
		} else if (GetComponent<Shiftshape>().form == Global.FOX) {
			// Coming from an air clip, moving goes straight to moveAnimation at normal size;
			// otherwise FoxLand starts and its timer restarts.
			if (clip == "FoxJump" || clip == "FoxFall" || clip == "RavenFly" || clip == "RavenGlide") {
				if (GetComponent<Trickster>().moving && a > moveTolerance) {
					SetClip(Global.FOX, moveAnimation);
					guise[Global.FOX].transform.localPosition = originalPos;
					guise[Global.FOX].transform.localScale = new Vector3(originalSize, originalSize, originalSize);
				} else {
					SetClip(Global.FOX, "FoxLand");
					startTime = Time.time;
				}
			} else if (clip == "FoxLand") {
				if (Time.time - startTime >= landTime) {
					guise[Global.FOX].transform.localPosition = originalPos;
					guise[Global.FOX].transform.localScale = new Vector3(originalSize, originalSize, originalSize);
					SetClip(Global.FOX, "FoxIdle");
				}
			} else {
				if (GetComponent<Trickster>().moving && a > moveTolerance) {
					// The clip only switches when it differs, because SetClip restarts the
					// animation from time 0.
					if (clip != moveAnimation) {
						SetClip(Global.FOX, moveAnimation);
					}
				} else {
					if (clip != "FoxIdle") {
						SetClip(Global.FOX, "FoxIdle");
					}
				}
			}
		}
	}

	public void SetClip(int form, string clipName) {
		// Update and CheckWalk read this stored name as their state.
		clip = clipName;
		guise[form].GetComponent<tk2dAnimatedSprite>().Play(clipName, 0);
	}
}
