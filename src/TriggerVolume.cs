/*
 * Applies effects to an object tagged "Trickster" that touches this trigger, chosen by the boolean
 * flags: pickup, end-game sequence, respawn, camera offset, fading a target, moving a target, or
 * marking a small space. Non-interactable volumes fire their effects in OnTriggerEnter;
 * interactable ones only set canInteract in OnTriggerStay, and Update calls Interact when
 * "Interact" is pressed. OnTriggerStay keeps refreshing checkExitStartTime, so CheckExit calls
 * Exit once no refresh arrives for checkExitTime seconds, alongside OnTriggerExit. The end-game
 * countdown and the alpha fade share startTime and interval.
 */
using UnityEngine;

public class TriggerVolume: MonoBehaviour{
	public bool interactable = false; //do you have to press the spacebar while in the collider?
	public bool oneTime = false;
	/// <summary>
	/// Set on first firing when oneTime is true; blocks later enter effects, interaction and the
	/// camera "out" offset in Exit.
	/// </summary>
	private bool locked = false;
	
	//target object (or None for camOffset)
	public Transform target;
	
	//interactable
	private bool canInteract = false;
	
	//smallSpace
	public bool smallSpace = false;
	
	//addGravity
	public bool addGravity = false;

	/// <summary>
	/// Passed with interpTime to Cam.StartOffset for both the "in" and "out" offsets.
	/// </summary>
	public float interpFactor = 1f;
	
	//puzzle type 3
	public bool pickup = false;
	
	//puzzle type 4
	public Transform trickster;
	/// <summary>
	/// Scale given to target when it is picked up.
	/// </summary>
	public Vector3 targetScale;
	/// <summary>
	/// Offset from the trickster's position where the picked-up target is placed before being
	/// parented.
	/// </summary>
	public Vector3 targetPos;
	
	//endGame
	public bool endGame = false;
	/// <summary>
	/// Seconds for both the end-game countdown and the alpha fade; TurnInvisible replaces 0 with
	/// 0.1 permanently.
	/// </summary>
	public float interval = 0f;
	private float startTime = 0f;
	private bool gameEnding = false;

	
	//deadly
	public bool deadly = false;
	
	//makeInvisible
	public bool makeInvisible = false;
	private bool turningInvisible = false;
	private float startAlpha;
	private float endAlpha;
	
	//camOffset
	public bool camOffset = false;
	public Vector3 offset;
	public float offsetZoom;
	public float offsetDelay;
	public float interpTime;
	
	//moveTarget
	public bool moveTarget = false;
	public Transform destination;
	
	//checkExit
	public bool checkExit = true;
	public float checkExitTime = 0.5f;
	private bool inUse = false;
	private float checkExitStartTime;
	
	//vibrate while in
	private bool canVibrate = true;
	/// <summary>
	/// x is the low motor strength, y the high one, z the duration in seconds, as passed to
	/// Vibrate.StartVibration.
	/// </summary>
	public Vector3 vibration = new Vector3(0f, 0.5f, 0.5f);

	
	void Start(){

	}
	
	void Update(){
		// Runs before interaction, so a timed-out Exit clears canInteract before the button is
		// checked this frame.
		CheckExit();
		
		//is in interactable trigger coll & interacts
		if (canInteract && Input.GetButtonDown("Interact") && !locked && !Global.paused){
			Interact();
		}
		
		//game ending countdown
		if (gameEnding){
			Countdown();
		}
		
		if (turningInvisible){
			TurnInvisible();
		}
	}
	
	void TurnInvisible(){
		// A zero interval would divide by zero below.
		if (interval == 0f){
			interval = 0.1f;
		}
		
		// With interval 0.5 and 0.25 s elapsed, perc is 0.5 and alpha is halfway between
		// startAlpha and endAlpha.
		float perc = (Time.time - startTime) / interval;
		
		// Clamped so the final frame lands exactly on endAlpha and the fade stops.
		if (perc >= 1f){
			perc = 1f;
			turningInvisible = false;
		}
		
		float transparency = Mathf.Lerp(startAlpha, endAlpha, perc);
		
		// Keeps the material's RGB and replaces only alpha.
		Color newColor = new Color(target.renderer.material.color.r, target.renderer.material.color.g, target.renderer.material.color.b, transparency);
		
		target.renderer.material.color = newColor;
		
		print(target.renderer.material.color);
	}
	
	void Countdown(){
		if (Time.time - startTime >= interval){
			EndGame();
		}
	}
	
	void EndGame(){
		// Keeps the trickster and the main camera alive through the load of "EndScene".
		DontDestroyOnLoad(trickster);
		DontDestroyOnLoad(GameObject.Find("Main Camera"));
		Application.LoadLevel("EndScene");
	}
	
	//called only if you hit the interact button
	void Interact(){
		// Locking here stops Update from calling Interact again.
		if (oneTime){
			locked = true;
		}
		
		//addGravity
		if (addGravity && target != null){
			target.rigidbody.useGravity = true;
		}

	}
	
	void OnTriggerEnter(Collider obj){
		if (obj.collider.tag == "Trickster"){
			trickster = obj.transform;
			
			//check if interactable (to decide if interactable or not)
			if (!interactable && !locked){
				if (oneTime){
					locked = true;
				}

				//pick up
				if (pickup && target != null){
					target.localScale = targetScale;
					target.position = trickster.position + targetPos;
					target.parent = trickster;
				}
				
				//game ending, and there's a buildup to the ending scene (optional), animate stuff.
				if (endGame){
					// End sequence: force raven form facing right, take away control and death,
					// then start a countdown and a black fade of the same interval, so the screen
					// is black when EndGame loads the scene.
					trickster.GetComponent<Shiftshape>().foxOnLand = false;

					if (!trickster.GetComponent<Trickster>().faceRight){
						trickster.GetComponent<Trickster>().faceRight = true;
					}
					// RavenForm's x scale is negated only while positive, so repeated entries
					// never flip it back.
					if (trickster.FindChild("RavenForm").localScale.x > 0){
						trickster.FindChild("RavenForm").localScale = new Vector3(-trickster.FindChild("RavenForm").localScale.x,
						                                                       trickster.FindChild("RavenForm").localScale.y,
						                                                       trickster.FindChild("RavenForm").localScale.z);
					}
					
					if (trickster.GetComponent<Shiftshape>().form != Global.RAVEN){
						trickster.FindChild("FoxForm").renderer.enabled = false;

						trickster.FindChild("SpiderForm").renderer.enabled = false;

						trickster.FindChild("RavenForm").renderer.enabled = true;
						trickster.GetComponent<Shiftshape>().form = Global.RAVEN;
						trickster.GetComponent<Shiftshape>().SetStats();
						
						if (trickster.GetComponent<Shiftshape>().resetVelOnRaven){
							trickster.GetComponent<CharacterMotor>().SetVelocity(new Vector3(0, 0, 0));
							trickster.GetComponent<CharacterMotor>().allowExternalForce = true;
							trickster.GetComponent<Shiftshape>().SetRavenSpeed();
						}
					}
					
					trickster.GetComponent<CharacterMotor>().canControl = false;
					
					trickster.GetComponent<Trickster>().canDie = false;

					
					startTime = Time.time;
					gameEnding = true;
					
					GameObject.Find("Main Camera").GetComponent<CameraFade>().StartFade(Color.black, interval);
				}
				
				//kill you
				if (deadly){
					// Respawns the trickster through its Trickster component.
					trickster.GetComponent<Trickster>().Spawn();
				}

				//Camera offset
				if (camOffset){
					if (target != null){
						target.GetComponent<Cam>().StartOffset("in", offset, offsetZoom, offsetDelay, interpTime, interpFactor);
					}else{
						// With no target set, the main camera is stored into target, so Exit later
						// sends the "out" offset to it.
						target = GameObject.Find("Main Camera").transform;
						target.GetComponent<Cam>().StartOffset("in", offset, offsetZoom, offsetDelay, interpTime, interpFactor);
					}
					// Arms CheckExit; OnTriggerStay keeps pushing the timeout back while the
					// trickster remains.
					inUse = true;
					checkExitStartTime = Time.time;
				}
				
				//invisibility of object
				if (makeInvisible){
					if (target != null){
						//tk2d
						if (target.tag == "Sprite"){
							if (target.GetComponent<tk2dAnimatedSprite>().CurrentClip == target.GetComponent<tk2dAnimatedSprite>().GetClipByName("fadeIn")){
								target.GetComponent<tk2dAnimatedSprite>().Play("fadeOut");
							}
						}else{
							// Other renderers fade their material alpha to 0 over interval via
							// TurnInvisible.
							startTime = Time.time;
							turningInvisible = true;
							startAlpha = target.renderer.material.color.a;
							endAlpha = 0f;
						}
					}
					inUse = true;
					checkExitStartTime = Time.time;
				}
				
				//move object out of the way!
				if (moveTarget && target != null){
					target.position = destination.position;
				}

				if (smallSpace){
					checkExitStartTime = Time.time;
					inUse = true;
				}
			}
		}
	}
	
	void OnTriggerStay(Collider obj){
		// Each physics step inside the volume refreshes the exit timer for the timed effects.
		if (smallSpace && obj.collider.tag == "Trickster"){
			trickster = obj.transform;
		
			obj.transform.GetComponent<Shiftshape>().inSmallSpace = true;
			checkExitStartTime = Time.time;
			inUse = true;
		}
		if (camOffset && obj.collider.tag == "Trickster"){
			checkExitStartTime = Time.time;
			inUse = true;
		}
		if (makeInvisible && obj.collider.tag == "Trickster"){
			checkExitStartTime = Time.time;
			inUse = true;
		}
		if (interactable && obj.collider.tag == "Trickster" && !locked){
			canInteract = true;

			// Vibrates once per stay; Exit re-enables it.
			if (canVibrate){
				canVibrate = false;
				Vibrate.StartVibration(vibration.x, vibration.y, vibration.z);
			}
		}
	}
	
	void CheckExit(){
		// With checkExit off, only OnTriggerExit ends the effects.
		if (checkExit && inUse){
			if (Time.time - checkExitStartTime >= checkExitTime){
				Exit();
			}
		}
	}

	void Exit(){
		// Exit can run from both CheckExit and OnTriggerExit; each enabled effect is undone in
		// turn.
		if (smallSpace){
			trickster.GetComponent<Shiftshape>().inSmallSpace = false;
			inUse = false;
		}
		if (interactable){
			canInteract = false;
			canVibrate = true;
		}
		if (makeInvisible && target != null){
			if (target.tag == "Sprite"){
				if (target.GetComponent<tk2dAnimatedSprite>().CurrentClip == target.GetComponent<tk2dAnimatedSprite>().GetClipByName("fadeOut")){
					target.GetComponent<tk2dAnimatedSprite>().Play("fadeIn");
				}
			}else{
				startTime = Time.time;
				turningInvisible = true;
				startAlpha = target.renderer.material.color.a;
				endAlpha = 1f;
			}

			inUse = false;
		}
		// A locked one-time volume leaves the camera offset in place.
		if (camOffset && target != null && !locked){
			target.GetComponent<Cam>().StartOffset("out", offset, offsetZoom, offsetDelay, interpTime, interpFactor);
			inUse = false;
		}
	}
	
	void OnTriggerExit(Collider obj){
		if (obj.collider.tag == "Trickster"){
			Exit();
		}
	}
}
