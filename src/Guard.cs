/*
 * Runs a guard's behaviour once per physics step. It faces a side, which it can flip on a timer,
 * and casts rays for what it wants (desire). When it sees that, it walks there and stays. If
 * killOnSight is set and nothing desired is in view, it charges a trickster seen on its facing
 * side, then walks back to where it stood. The flags huntingTrickster, walkingBack, desireInSight
 * and atDesire choose which method sets the rigidbody velocity, and CheckFootsteps picks animation
 * and step sounds from the same flags. A "Conversation" desire pairs two guards who take turns
 * showing word bubbles.
 */
using UnityEngine;
using XInputDotNetPure;

public class Guard : MonoBehaviour {


	public float range = 5.0f;
	/// <summary>
	/// walkSpeed moves the guard toward its desire or back home. huntSpeed drives a charge. Both
	/// also scale how often footsteps play.
	/// </summary>
	public float walkSpeed = 5.0f;
	public float huntSpeed = 10.0f;
	/// <summary>
	/// Horizontal distance to objectOfDesire within which GoToDesire counts as arrived.
	/// </summary>
	public float stopRange = 0.5f;

	/// <summary>
	/// A value of null, "none" or "None" turns desire search off. "Love" seeks the trickster in
	/// woman form, "Conversation" seeks another guard, and any other value is compared with the hit
	/// collider's tag.
	/// </summary>
	public string desire;
	public bool desireInSight;

	private bool inRange;
	private Transform trickster;
	private Transform raycastStart;
	private Transform raycastEnd;
	public bool raycastFromHead;
	private RaycastHit raycastHit;

	private Transform objectOfDesire;
	/// <summary>
	/// Only GoToDesire assigns this, and only to true, so within this class arrival is permanent.
	/// </summary>
	private bool atDesire;

	/// <summary>
	/// Positive localScale.x means facing left; CheckFacing flips the scale sign to match this flag
	/// or the current velocity.
	/// </summary>
	public bool faceRight;

	public Transform wordBubble;
	private Transform thoughtBubble;
	private Transform otherGuard;
	/// <summary>
	/// Seconds between bubble turns in HaveConvo; 0 freezes the turn order. StartConvo copies this
	/// value to the partner.
	/// </summary>
	public float talkInterval = 2;
	private float startTalkTime;
	public float bubbleLife = 3;
	/// <summary>
	/// True means it is this guard's turn to talk; HaveConvo flips it each interval.
	/// </summary>
	private bool bubbleOn;
	/// <summary>
	/// A sleeptalking guard starts a conversation in Start and afterwards only runs HaveConvo.
	/// </summary>
	public bool sleeptalking;

	public bool inConvo;

	/// <summary>
	/// These flags choose which layers SearchForDesire's ray can hit besides ground. SetSights sets
	/// them from desire and nothing here clears them.
	/// </summary>
	public bool seeTrickster;
	public bool seeObject;
	public bool seeGuard;

	public Transform sprite;

	public bool killOnSight;
	private bool huntingTrickster;
	/// <summary>
	/// Whenever a hunt ends, walkingBack is set, so the guard returns to returnPosition.
	/// </summary>
	private bool walkingBack;
	/// <summary>
	/// Used both as the arrival distance and as the largest vertical gap WalkBack tolerates.
	/// </summary>
	public float walkBackThreshold = 0.1f;

	public bool trapped;
	private Transform trap;

	/// <summary>
	/// Refreshed every step while neither hunting nor walking back, so it keeps the spot where the
	/// last hunt began.
	/// </summary>
	private Vector3 returnPosition;

	/// <summary>
	/// Seconds between automatic turns; 0 turns the timer off.
	/// </summary>
	public float changeDirectionInterval = 0;
	private float changeDirectionStartTime;

	public AudioClip[] footsteps;
	public float stepInterval = 1;
	private float stepStartTime;
	private int stepNum;

	/// <summary>
	/// A drumDistance of 0 turns off all drum handling. drumCheckBounds limits when this guard may
	/// fade the drums out.
	/// </summary>
	public float drumDistance;
	public float drumCheckBounds;
	public float drumFadeTime = 1.0f;

	/// <summary>
	/// Seconds during which a playing Stomp clip is not replaced by Run or Walk.
	/// </summary>
	public float stompTime = 0.5f;

	private float stompStartTime;

	public float idleTime;
	public float idleFrameMin = 0.5f;
	public float idleFrameMax = 5.0f;

	private float idleStartTime;

	// Use this for initialization
	void Start () {
		// The ray origin is the Head or Feet child; both searches and WalkBack cast from it.
		if (raycastFromHead) {
			raycastStart = transform.FindChild ("Head");
		} else {
			raycastStart = transform.FindChild ("Feet");
		}
		// The inspector value is kept when no GuardSprite child exists.
		if (transform.FindChild ("GuardSprite") != null) {
			sprite = transform.FindChild ("GuardSprite");
		}
		
		thoughtBubble = transform.FindChild ("ThoughtBubble");

		changeDirectionStartTime = Time.time;

		// Sets the scale to match faceRight before the first step.
		CheckFacing();
		trickster = GameObject.Find ("Trickster").transform;
		if (sleeptalking) {
			// objectOfDesire is still null here, so only this guard's own bubble starts and
			// otherGuard stays unset.
			StartConvo();
		}
	}

	public void ToggleBubble(bool onOff) {
		if (wordBubble != null) {
			// Shows or hides the bubble's collider, sprite and text together. With no wordBubble,
			// only the flag changes.
			wordBubble.FindChild ("Collider").collider.enabled = onOff;
			wordBubble.FindChild ("WordBubbleSprite").renderer.enabled = onOff;
			wordBubble.FindChild ("TextMesh").renderer.enabled = onOff;
		}
		bubbleOn = onOff;
	}

	public void ReactToCollision(Transform obj) {
		if (obj.tag == "Trickster") {
			if (!trapped) {
				// Touching an untrapped guard respawns the trickster. stompStartTime opens the
				// window in which CheckFootsteps leaves Stomp playing.
				trickster.GetComponent<Trickster> ().Spawn ();
				sprite.GetComponent<tk2dAnimatedSprite>().Play("Stomp");
				stompStartTime = Time.time;
			}
		}
	}

	void SetIdle() {
		// Holds the next idle pose for a random time; with the defaults, between 0.5 and 5
		// seconds.
		idleTime = Random.Range (idleFrameMin, idleFrameMax);
		idleStartTime = Time.time;

		// Alternates between the IdleDown and IdleUp poses.
		if (sprite.GetComponent<tk2dAnimatedSprite>().CurrentClip == sprite.GetComponent<tk2dAnimatedSprite>().GetClipByName("IdleDown")) {
			sprite.GetComponent<tk2dAnimatedSprite>().Play("IdleUp");
		}
		else {
			sprite.GetComponent<tk2dAnimatedSprite>().Play("IdleDown");
		}

	}

	void CheckIdle() {
		if (sprite.GetComponent<tk2dAnimatedSprite>().CurrentClip == sprite.GetComponent<tk2dAnimatedSprite>().GetClipByName("IdleDown")
		    || sprite.GetComponent<tk2dAnimatedSprite>().CurrentClip == sprite.GetComponent<tk2dAnimatedSprite>().GetClipByName("IdleUp")) {
			// Switches pose only once an idle clip has played for idleTime; other clips are left
			// to CheckFootsteps.
			if (Time.time - idleStartTime >= idleTime) {
				SetIdle();
			}
		}
	}

	void FixedUpdate () {
		if (!Global.paused) {
			if (sleeptalking) {
				HaveConvo ();
			} else if (!trapped) {
				CheckDrums();
				CheckFacing ();
				if (!huntingTrickster && !walkingBack) {
					// Must run before the searches below, so returnPosition is taken before a new
					// hunt can start this step.
					SetReturnPosition ();
				}
				
				//check if desire is in sight
				if (desire != null && desire != "none" && desire != "None") {
					SetSights ();
					SearchForDesire ();
				}
				
				if (killOnSight) {
					if (!desireInSight && !atDesire) {
						SearchForTrickster ();
					} else {
						// If desire is in view or reached, an ongoing hunt ends and the guard
						// heads home.
						if (huntingTrickster) {
							walkingBack = true;
						}
						huntingTrickster = false;
					}
				} else {
					if (huntingTrickster) {
						walkingBack = true;
					}
					huntingTrickster = false;
				}
				if (huntingTrickster) {
					HuntTrickster ();
					// Claims the trickster's chaser slot while hunting. It releases the slot only
					// if it still holds it, so another guard's claim is not cleared.
					trickster.GetComponent<Trickster>().chaser = transform;
				} else if (trickster.GetComponent<Trickster>().chaser == transform) {
					trickster.GetComponent<Trickster>().chaser = null;
				}
				
				if (walkingBack) {
					WalkBack ();
				}
				
				if (desireInSight && !atDesire) {
					// Runs after WalkBack, so walking toward a seen desire overrides the velocity
					// set for walking home.
					GoToDesire ();
				}  

				else if (!huntingTrickster && !walkingBack) {
					// Zeroes only horizontal speed so gravity still acts.
					StayInPlace ();
				}
				
				if (atDesire) {
					EnjoyDesire ();
				}

				if (sprite != null) {
					CheckFootsteps();
				}
				CheckIdle();
			} else {
				if (trickster.GetComponent<Trickster>().chaser == transform) {
					trickster.GetComponent<Trickster>().chaser = null;
				}
			}
		}
	}

	private void CheckDrums() {
		if (!trapped && !inConvo && drumDistance != 0) {
			float distance = Mathf.Abs(Vector3.Distance (transform.position, trickster.position));
			// Asks the MusicBox's MusicManager to fade layer 8 up over drumFadeTime while the
			// trickster is within drumDistance.
			if (distance <= drumDistance) {
				GameObject.Find("MusicBox").GetComponent<MusicManager>().ChangeLayer(8,1.0f,drumFadeTime);
			}
			else {
				TurnOffDrums();
			}
		}
	}

	private void TurnOffDrums() {
		float distance = Mathf.Abs(Vector3.Distance (transform.position, trickster.position));
		// Fades out only while the trickster is within drumCheckBounds. For example, with
		// drumDistance 10 and drumCheckBounds 15, a trickster at 12 fades the drums and one at 20
		// leaves them alone.
		if (distance <= drumCheckBounds) {
			GameObject.Find("MusicBox").GetComponent<MusicManager>().ChangeLayer(8,0.0f,drumFadeTime);
		}
	}

	private void CheckFootsteps() {
		bool playSteps = false;
		float stepSpeed = 0;

		// Priority order is hunting, then walking to desire, then walking back. The Run/Walk clip
		// and step rate follow the first that applies.
		if (huntingTrickster) {
			playSteps = true;
			stepSpeed = huntSpeed;
			// This empty branch lets Stomp finish for stompTime before Run takes over.
			if (sprite.GetComponent<tk2dAnimatedSprite>().CurrentClip == sprite.GetComponent<tk2dAnimatedSprite>().GetClipByName("Stomp") && Time.time - stompStartTime < stompTime) {
				
			} else if (sprite.GetComponent<tk2dAnimatedSprite>().CurrentClip != sprite.GetComponent<tk2dAnimatedSprite>().GetClipByName("Run")) {
				sprite.GetComponent<tk2dAnimatedSprite>().Play("Run");
			}

		} else if (desireInSight && !atDesire) {
			playSteps = true;
			stepSpeed = walkSpeed;
			if (sprite.GetComponent<tk2dAnimatedSprite>().CurrentClip != sprite.GetComponent<tk2dAnimatedSprite>().GetClipByName("Walk")) {
				sprite.GetComponent<tk2dAnimatedSprite>().Play("Walk");
			}
		} else if (walkingBack) {
			playSteps = true;
			stepSpeed = walkSpeed;
			
			if (sprite.GetComponent<tk2dAnimatedSprite>().CurrentClip == sprite.GetComponent<tk2dAnimatedSprite>().GetClipByName("Stomp") && Time.time - stompStartTime < stompTime) {
				
			} else if (sprite.GetComponent<tk2dAnimatedSprite>().CurrentClip != sprite.GetComponent<tk2dAnimatedSprite>().GetClipByName("Walk")) {
				sprite.GetComponent<tk2dAnimatedSprite>().Play("Walk");
			}
		}

		if (playSteps) {
			// Counts steps in proportion to speed. With stepInterval 1, walkSpeed 5 plays a step
			// every 0.2 s and huntSpeed 10 every 0.1 s.
			float steper = (Time.time - stepStartTime) * stepSpeed / stepInterval;

			if (steper >= 1) {
				stepStartTime = Time.time;
				
				GetComponent<AudioSource>().clip = footsteps[stepNum];
				GetComponent<AudioSource>().Play();
				stepNum ++;
				// Cycles through the clips in order and wraps to the first.
				if (stepNum == footsteps.Length) {
					stepNum = 0;
				}
			}
		} else {
			// Starts idling only from a non-idle clip, so CheckIdle keeps control of the idle
			// alternation.
			if (sprite.GetComponent<tk2dAnimatedSprite>().CurrentClip != sprite.GetComponent<tk2dAnimatedSprite>().GetClipByName("IdleDown") &&
			    sprite.GetComponent<tk2dAnimatedSprite>().CurrentClip != sprite.GetComponent<tk2dAnimatedSprite>().GetClipByName("IdleUp")) {
				SetIdle();
			}
		}
	}

	private void WalkBack() {
		// Snaps exactly onto the return point once within the threshold.
		if (Mathf.Abs(Vector3.Distance (transform.position, returnPosition)) < walkBackThreshold) {
			transform.position = returnPosition;
			walkingBack = false;
		} else if (Mathf.Abs(transform.position.y - returnPosition.y) > walkBackThreshold) {
			walkingBack = false;
		} else {
			Vector3 direction = returnPosition - raycastStart.position;
			
			int mask = 1 << Global.GROUND;
			
			// Ground between the ray origin and the return point also abandons the walk.
			if (Physics.Raycast (raycastStart.position, direction, out raycastHit, direction.magnitude, mask)) {
				walkingBack = false;
			}
			
			else  {
				// Moves only horizontally. At equal x neither branch runs and the velocity is
				// kept.
				if (returnPosition.x < transform.position.x) {
					rigidbody.velocity = new Vector3 (-walkSpeed, rigidbody.velocity.y, 0);
				} 
				if (returnPosition.x > transform.position.x) {
					rigidbody.velocity = new Vector3 (walkSpeed, rigidbody.velocity.y, 0);
				}
			}
		}
	}

	private void StayInPlace() {
		rigidbody.velocity = new Vector3 (0, rigidbody.velocity.y, 0);
	}

	private void SetSights() {
		if (desire == "Love") {
			seeTrickster = true;
		} if (desire == "Conversation") {
			seeGuard = true;
		} 
		
		// The flags add up; a desire change does not clear flags set earlier.
		if (desire != "Love" && desire != "Conversation") {
			seeObject = true;
		}
	}

	private void SetReturnPosition() {
		//move back to position
		returnPosition = transform.position;
	}

	private void EnjoyDesire() {
		rigidbody.velocity = Vector3.zero;
		if (desire == "Conversation") {
			HaveConvo();
		}
	}

	private void StartConvo() {
		inConvo = true;
		if (objectOfDesire != null) {
			// The hit collider may belong to a child of the partner guard, so the parent is used
			// when there is one.
			if (objectOfDesire.parent == null) {
				otherGuard = objectOfDesire;
			} else {
				otherGuard = objectOfDesire.parent;
			}
			otherGuard.GetComponent<Guard>().talkInterval = talkInterval;
			otherGuard.GetComponent<Guard>().inConvo = true;
			// Both partners silence their drums, and inConvo stops CheckDrums from raising them
			// again.
			if (drumDistance != 0) {
				TurnOffDrums();
			}
			if (otherGuard.GetComponent<Guard>().drumDistance != 0) {
				otherGuard.GetComponent<Guard>().TurnOffDrums();
			}
		}
		startTalkTime = Time.time;
		wordBubble.GetComponent<WordBubble> ().TurnOn (bubbleLife);
		bubbleOn = true;
	}

	private void HaveConvo() {
		// Stops all motion, vertical included, while talking.
		rigidbody.velocity = new Vector3 (0, 0, 0);
		if (talkInterval == 0) {
			
		} else {
			float talkTimeSpend = Time.time - startTalkTime;
			
			// Turns alternate between the guards. With talkInterval 2, this guard's bubble shows
			// at 0 s, the partner's at 2 s, and this guard's again at 4 s.
			if (talkTimeSpend >= talkInterval) {
				
				bubbleOn = !bubbleOn;
				
				if (bubbleOn) {
					wordBubble.GetComponent<WordBubble> ().TurnOn (bubbleLife);
				} else {
					if (otherGuard != null) {
						otherGuard.GetComponent<Guard>().wordBubble.GetComponent<WordBubble> ().TurnOn (bubbleLife);
					}
				}
				startTalkTime = Time.time;
			}
		}	
	}

	private void HuntTrickster() {
		// Runs straight along the facing direction without steering toward the trickster;
		// SearchForTrickster ends the hunt once the trickster is behind.
		if (faceRight) {
			rigidbody.velocity = new Vector3 (huntSpeed, rigidbody.velocity.y, 0);
		} else {
			rigidbody.velocity = new Vector3 (-huntSpeed, rigidbody.velocity.y, 0);
		}
	}

	private void CheckFacing() {
		if (changeDirectionInterval != 0) {
			// A timer turn changes faceRight itself.
			if (Time.time - changeDirectionStartTime >= changeDirectionInterval) {
				faceRight = !faceRight;
				changeDirectionStartTime = Time.time;
			}
		}
		
		
		if (faceRight) {
			if (transform.localScale.x > 0) {
				transform.localScale = new Vector3 (-transform.localScale.x, transform.localScale.y, transform.localScale.z);
			}
		} else {
			if (transform.localScale.x < 0) {
				transform.localScale = new Vector3 (-transform.localScale.x, transform.localScale.y, transform.localScale.z);
			}

		}
		// Movement overrides only the scale, so the sprite faces its motion while faceRight stays
		// unchanged. At zero velocity the faceRight scale stands.
		if (rigidbody.velocity.x > 0) {
			if (transform.localScale.x > 0) {
				transform.localScale = new Vector3 (-transform.localScale.x, transform.localScale.y, transform.localScale.z);
			}
		} else if (rigidbody.velocity.x < 0){
			if (transform.localScale.x < 0) {
				transform.localScale = new Vector3 (-transform.localScale.x, transform.localScale.y, transform.localScale.z);
			}
		}
	}

	

	private void GoToDesire () {
		
		float targetX = objectOfDesire.position.x;
		float selfX = transform.position.x;
		

		// Compares x only. With stopRange 0.5 and a target at x 10, a guard at 9.6 has arrived,
		// while one at 9 walks right.
		if (Mathf.Abs(targetX - selfX) <= stopRange) {
			atDesire = true;
			if (desire == "Conversation") {
				// GoToDesire is skipped once atDesire is set, so the conversation starts once.
				StartConvo();
			}
			rigidbody.velocity = new Vector3 (0,0,0);
		} else {
		
			if (objectOfDesire.position.x < transform.position.x) {
				rigidbody.velocity = new Vector3 (-walkSpeed, rigidbody.velocity.y, 0);
			} 
			if (objectOfDesire.position.x > transform.position.x) {
				rigidbody.velocity = new Vector3 (walkSpeed, rigidbody.velocity.y, 0);
			}

		}
	}

	private void CheckInRange() {
		// Measures the full 3D distance, unlike the x-only checks elsewhere.
		Vector3 distanceCheck = transform.position - trickster.position;
		float distance = distanceCheck.magnitude;
		if (distance <= range) {
			inRange = true;
		} else {
			inRange = false;
		}
	}

	public void StartTrap(Transform obj) {
		trap = obj.transform;
		trapped = true;

		rigidbody.velocity = Vector3.zero;
		// Snaps the guard to the web plus trapOffset, tilts it 150 degrees about z, and makes it
		// kinematic so physics stops moving it.
		transform.position = trap.GetComponent<SpiderTrap>().spiderweb.position + trap.GetComponent<SpiderTrap>().trapOffset;
		transform.Rotate (new Vector3(0,0,150));
		rigidbody.isKinematic = true;
		if (drumDistance != 0) {
			TurnOffDrums();
		}
		sprite.GetComponent<tk2dAnimatedSprite>().Play("Trapped");
	}

	private void SearchForTrickster() {
		//searches for trickster if not already hunting
		
		if (huntingTrickster) {
			// A hunt tracks the trickster itself; otherwise the ray aims at the fixed
			// TricksterFocus point ahead.
			raycastEnd = trickster;
		} else {
			raycastEnd = transform.FindChild ("TricksterFocus");
		}

		//checks to see if trickster is even on correct side before hunting trickster
		if (faceRight) {
			// A trickster behind the guard ends any hunt before the ray is cast.
			if (trickster.position.x < transform.position.x) {
				if (huntingTrickster) {
					walkingBack = true;
				}
				huntingTrickster = false;
				return;
			}
		} if (!faceRight) {
			if (trickster.position.x > transform.position.x) {
				if (huntingTrickster) {
					walkingBack = true;
				}
				huntingTrickster = false;
				return;
			}
		}
		Vector3 direction = raycastEnd.position - raycastStart.position;
		
		// Including ground lets terrain block sight, because the ray reports the first hit.
		int mask = 1 << Global.TRICKSTER | 1 << Global.GROUND;
		if (Physics.Raycast (raycastStart.position, direction, out raycastHit, direction.magnitude, mask)) {
			if (raycastHit.collider.tag == "Trickster") {
				huntingTrickster = true;
				walkingBack = false;
			} else {
				if (huntingTrickster) {
					walkingBack = true;
				}
				huntingTrickster = false;
			}
		} else {
			if (huntingTrickster) {
				walkingBack = true;
			}
			huntingTrickster = false;
		}
	}

	private void SearchForDesire() {
		raycastEnd = transform.FindChild ("Focus");
		
		Vector3 direction = raycastEnd.position - raycastStart.position;
		
		// Unwanted layers are replaced by the ground index, so OR-ing them adds nothing. With
		// seeGuard alone, the mask is just ground and guard.
		int maskG = Global.GROUND;
		int maskGu;
		int maskO;
		int maskT;

		if (seeGuard) {
			maskGu = Global.GUARD;
		} else {
			maskGu = maskG;
		}

		if (seeObject) {
			maskO = Global.OBJECT;
		} else {
			maskO = maskG;
		}

		if (seeTrickster) {
			maskT = Global.TRICKSTER;
		} else {
			maskT = maskG;
		}

		int mask = 1 << maskG | 1 << maskGu | 1 << maskO | 1 << maskT;

		if (Physics.Raycast (raycastStart.position, direction, out raycastHit, direction.magnitude, mask)) {
			if (desire == "Love") {
				// A hit on anything not tagged Trickster leaves desireInSight and objectOfDesire
				// as they were.
				if (raycastHit.collider.tag == "Trickster") {
					// Love requires the trickster's Shiftshape form to be Global.WOMAN.
					if (raycastHit.collider.transform.GetComponent<Shiftshape>().form == Global.WOMAN) {
						desireInSight = true;
						objectOfDesire = raycastHit.collider.transform;
					} else {
						desireInSight = false;
						objectOfDesire = null;
					}
				}
			} else if (desire == "Conversation") {
				if (raycastHit.collider.tag == "Guard") {
					desireInSight = true;
					objectOfDesire = raycastHit.collider.transform;
				} else {
					desireInSight = false;
					objectOfDesire = null;
				}
			}else if (raycastHit.collider.tag == desire) {
				desireInSight = true;
				objectOfDesire = raycastHit.collider.transform;
			} else {
				desireInSight = false;
				objectOfDesire = null;
			}
		} else {
			desireInSight = false;
			objectOfDesire = null;
		}
	}
	
}
