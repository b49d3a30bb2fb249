using UnityEngine;

public class FirstScene : MonoBehaviour {
	Transform trickster;		//Ref to the player
	Transform cam;				//Ref to the camera
	Transform rollingHills;		//Part of the camera's end state
	Transform tree;				//Ref to the lone tree on the hill
	Vector3 hillsStart;			//Used to reset the hills position

	public float thirdWaitTime;	//Allows this wait to be configured independently of the first and second waits



	//Lots of little control variables
	private int step;			//Where in the cutscene we are (or are transitioning to)
	private float startTime;
	private float wait;


	//Static positions
	private Vector3 camStart;			//Starting position of the camera
	public Vector3 panDownCamEnd;		//Position of the camera after panning down
	public Vector3 panRightCamEnd;		//Position of the camera after panning down and to the right
	public Vector3 hillsMaxOffset;		//Maximum horizontal offset of the hills
	public Vector3 panTreeCamEnd;		//Position of the camera panning over to the tree
	public Vector3 tricksterOffset;		//Offet from the trickster to the end of the camera's path
	private Vector3 panTricksterCamEnd;	//End position of the camera, calced to account for the trickster's position
	public Vector3 hillsFinalStart;		//Start position of hills for the final sequence
	public Vector3 hillsFinalOffset;	//End position offset of the hills for the final sequence

	private float startZoom;			//Starting orthographic size of the camera
	public float finalZoom = 5f;		//Ending orthographic size of the camera

	private Vector3 hillsStartScale;	//Scale of the hills at the start of the final stage
	public float hillsTargetScale;		//Target scale of the hills at end of final stage


	//Wait times
	public float initialWaitTime = 0.5f;	//Time until camera starts panning
	public float secondWaitTime = 1f;		//Time after the first text before panning right
	public float fourthWaitTime = 1f;		//Time after stopping on the tree before panning to the trickster
	public float fifthWaitTime = 5f;		//Time after showing extra dialogue on trickster

	public float panDownTime = 5f;			//Time to pan down
	public float panRightTime = 5f;			//Time to pan right
	public float panTreeTime = 5f;			//Time to pan to the tree
	public float panTricksterTime = 5f;		//Time to pan to the trickster

	public float finalFadeTime = 2f;		//Time to fade out at the end of the cutscene

	//Enemies to destroy
	public GameObject[] guards;

	//Dialogue
	public string firstMessage;
	public string secondMessage;
	public string thirdMessage;
	public string fourthMessage;
	public string fifthMessage;

	private Transform currentText;


	
	void Start() {
		trickster = GameObject.Find("Trickster").transform;
		cam = GameObject.Find("Main Camera").transform;
		rollingHills = GameObject.Find("RollingHills").transform;
		tree = GameObject.Find("TreeSprite").transform;

		camStart = cam.position;
		hillsStart = rollingHills.position;

		wait = initialWaitTime;

		startTime = Time.time;

		//Change music to calm
		GameObject.Find("MusicBox").GetComponent<MusicManager>().ChangeLayer(0, 1, 10); 
	}
	
	void Update() {
		if (!Global.paused) {
		
			// Re-applied every frame so input stays locked until step 8, when control is handed
			// back.
			if (step < 8) {
				trickster.GetComponent<CharacterMotor>().canControl = false;
			}
		
			// Every step is timed as elapsed / wait; with wait 5 and 2.5s elapsed, frac is 0.5. A
			// wait of zero makes frac infinite or NaN, so that step advances on its first frame.
			float frac = (Time.time - startTime) / wait;
			// Only odd steps are animated; even steps are holds. Each branch advances step once,
			// so only one transition happens per frame.
			if (frac >= 1) {
				if (step == 0) {
					StartPanDown();
				}
				else if (step == 1) {
					cam.FindChild("FirstText").renderer.enabled = false;
					currentText = null;
					
					startTime = Time.time;
					wait = secondWaitTime;
					++step;
				}
				else if (step == 2) {
					StartPanRight();
				}
				else if (step == 3) {
					startTime = Time.time;
					wait = thirdWaitTime;
					++step;
					cam.FindChild("SecondText").renderer.enabled = false;
					currentText = null;
				}
				else if (step == 4) {
					StartPanTree();
				}
				else if (step == 5) {
					startTime = Time.time;
					wait = fourthWaitTime;
					++step;
					cam.FindChild("ThirdText").renderer.enabled = false;
					currentText = null;
					cam.FindChild("FourthText").renderer.enabled = true;
					currentText = cam.FindChild("FourthText");
				}
				else if (step == 6) {
					StartPanTrickster();
				}
				else if (step == 7) {
					startTime = Time.time;
					wait = fifthWaitTime;
					++step;

					//Change to fight music
					if (GameObject.Find("MusicBox") != null) {
						GameObject.Find("MusicBox").GetComponent<MusicManager>().ChangeLayer(1, 1, 2);
					}

					//Allow player to move
					trickster.GetComponent<CharacterMotor>().canControl = true;
					// Negative x scale is what makes the fox face the required way; the check
					// keeps a second flip from undoing the first.
					if (trickster.FindChild("FoxForm").localScale.x > 0) {
						trickster.FindChild("FoxForm").localScale = new Vector3(-trickster.FindChild("FoxForm").localScale.x, 
						                                                   trickster.FindChild("FoxForm").localScale.y, 
						                                                   trickster.FindChild("FoxForm").localScale.z);
					}

					//Show fifth text
					cam.FindChild("FifthText").renderer.enabled = true;
					currentText = cam.FindChild("FifthText");

					//Destroy guards
					for (int i = 0; i < guards.Length; ++i) {
						Destroy(guards[i]);
					}
				}
				else if (step == 8) {
					StartFade();
				}
				else if (step == 9) {
					EndScene();
				}
			}
			
			//Decide which function to call
			if (step == 1) {
				PanDown();
			}
			if (step == 3) {
				PanRight();
			}
			if (step == 5) {
				PanTree();
			}
			if (step == 7) {
				PanTrickster();

				//Clear trickster facing
				if (trickster.FindChild("FoxForm").localScale.x > 0) {
					trickster.FindChild("FoxForm").localScale = new Vector3(-trickster.FindChild("FoxForm").localScale.x, 
					                                                   trickster.FindChild("FoxForm").localScale.y, 
					                                                   trickster.FindChild("FoxForm").localScale.z);
				}
			}

			//Show the current text
			if (currentText != null) {
				currentText.renderer.enabled = true;
			}
		}
		//Game paused control
		else {
			if (currentText != null) {
				currentText.renderer.enabled = false;
			}

			//Unpause and fade out of the scene if skipped
			if (Input.GetButtonDown("Skip")) {
				cam.GetComponent<Pause>().PauseGame(false);

				// From step 9 a fade is already running, so it is not restarted.
				if (step < 9) {
					//Change to fight music
					if (GameObject.Find("MusicBox") != null) {
						GameObject.Find("MusicBox").GetComponent<MusicManager>().ChangeLayer(1, 1, 2);
					}

					StartFade();
				}
			}
		}
	}
	
	/// <summary>
	/// Starts pan 1. step is advanced here, so the next Update calls PanDown.
	/// </summary>
	void StartPanDown() {
		++step;

		startTime = Time.time;
		wait = panDownTime;
		cam.FindChild("FirstText").renderer.enabled = true;
		currentText = cam.FindChild("FirstText");
	}
	
	void PanDown() {
		float frac = (Time.time - startTime) / wait;
		// Lerp clamps frac to 1, so frames past the pan time hold the camera at the end point.
		cam.position = Vector3.Lerp(camStart, panDownCamEnd, frac);
	}
	
	
	void StartPanRight() {
		++step;
		
		startTime = Time.time;
		wait = panRightTime;
		// Each pan begins where the camera actually is, so overshoot or skipped frames cause no
		// jump.
		camStart = cam.position;
		
		// The hills are parented to the camera only for this pan and are freed again in
		// StartPanTree.
		rollingHills.parent = cam;
		
		cam.FindChild("SecondText").renderer.enabled = true;
		currentText = cam.FindChild("SecondText");
	}
	
	void PanRight() {
		float frac = (Time.time - startTime) / wait;
		cam.position = Vector3.Lerp(camStart, panRightCamEnd, frac);
		// The hills track the camera's x, and squaring frac eases their offset in. At frac 0.5
		// only a quarter of hillsMaxOffset is applied.
		Vector3 hillStart = new Vector3(cam.position.x, rollingHills.position.y, 0);
		float fracSqr = frac*frac;
		Vector3 hillAdd = Vector3.Lerp(Vector3.zero, hillsMaxOffset, fracSqr);
		rollingHills.position = hillStart + hillAdd;
	}
	
	
	void StartPanTree() {
		++step;
		
		startTime = Time.time;
		wait = panTreeTime;
		// Unparented so the hills stay put while the camera pans to the tree.
		rollingHills.parent = null;
		camStart = cam.position;
		
		cam.FindChild("ThirdText").renderer.enabled = true;
		currentText = cam.FindChild("ThirdText");
	}
	
	void PanTree() {
		float frac = (Time.time - startTime) / wait;
		cam.position = Vector3.Lerp(camStart, panTreeCamEnd, frac);
	}	
	
	
	void StartPanTrickster() {
		++step;
		
		startTime = Time.time;
		wait = panTricksterTime;
		camStart = cam.position;

		//Calculate end position based on trickster position
		panTricksterCamEnd = trickster.position + tricksterOffset;

		//Show fox form
		trickster.FindChild("FoxForm").renderer.enabled = true;
		// Captured so the zoom can be interpolated from whatever size the camera has at this
		// point.
		startZoom = cam.camera.orthographicSize;

		//Set hills position based on panning position
		tree.parent = null;
		// The position is set before reparenting so the jump happens in world space and the hills
		// then ride with the camera.
		rollingHills.position = hillsFinalStart;
		rollingHills.parent = cam;
		hillsStartScale = rollingHills.localScale;


		cam.FindChild("FourthText").renderer.enabled = false;
		currentText = null;
	}
	
	void PanTrickster() {
		float frac = (Time.time - startTime) / wait;
		cam.position = Vector3.Lerp(camStart, panTricksterCamEnd, frac);

		// The end point is recomputed from the current camera position each frame, so the hills
		// stay offset from the moving camera.
		rollingHills.position = Vector3.Lerp(hillsFinalStart, hillsFinalOffset+cam.position, frac);

		float fracSqr = frac*frac;
		// The squared frac makes the zoom and scale start slowly and finish quickly.
		cam.camera.orthographicSize = Mathf.Lerp(startZoom, finalZoom, fracSqr);
		Vector3 targetScale = new Vector3(hillsTargetScale, hillsTargetScale, hillsTargetScale);
		rollingHills.localScale = Vector3.Lerp(hillsStartScale, targetScale, fracSqr);
	}
	
	
	void StartFade() {
		// Jumps straight to 9 from any step, so skip and collision both end in EndScene once
		// finalFadeTime has passed.
		step = 9;
		wait = finalFadeTime;
		startTime = Time.time;
		// The fade length matches the wait, so the level loads as the fade finishes.
		cam.GetComponent<CameraFade>().StartFade(Color.black, finalFadeTime);
	}
	
	void EndScene() {
		Application.LoadLevel("Level 1b");
	}
	
	public void ReactToCollision(Transform obj) {
		// Touching a trigger only starts the fade once, and only for the player.
		if(obj == trickster && step < 9) {
			StartFade();
		}
	}
}
