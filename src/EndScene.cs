/*
 * Runs the ending as timed steps. Start forces the Trickster into raven form facing right and
 * begins a camera zoom-out, and Update then measures each phase's waitTime from startTime. Step 0
 * slides the hills onto the camera; 1 starts a pan and waits; 2 grows the sun while the sky, hill
 * light and music rise; 3 shows credits until an absolute deadline; 4 waits out the fade and loads
 * the main menu. Each step's handler resets startTime and waitTime for the next phase.
 */
using UnityEngine;

public class EndScene : MonoBehaviour {

	Transform cam;
	Transform trickster;
	Transform sun;
	Transform rollingHills;
	Transform sunlight;
	Transform endText;
	Vector3 rollingHillsStart;
	float startTime;
	int step;
	float waitTime;
	public float fadeTime = 3f;
	float firstWaitTime = 12.5f;
	float creditsWaitTime = 50f;
	float finalFadeTime = 5f;
	Color graySky;
	public Color blueSky;
	Color grayHills;
	public Color greenHills;
	float sunWaitTime = 1f;
	float sunGrowTime = 7f;

	// Use this for initialization
	void Start () {
		cam = GameObject.Find("Main Camera").transform;
		trickster = GameObject.Find("Trickster").transform;
		sun = GameObject.Find("Sun").transform;
		rollingHills = GameObject.Find("RollingHills").transform;
		sunlight = GameObject.Find("Sunlight").transform;
		endText = GameObject.Find("EndCredits").transform;
		graySky = cam.camera.backgroundColor;
		grayHills = sunlight.light.color;
		rollingHillsStart = rollingHills.position;
		// The sunlight is parented to the Trickster so it travels with it, and LookAt in Update
		// keeps it aimed at the hills.
		sunlight.position = trickster.position;
		sunlight.parent = trickster;
		if (trickster.GetComponent<Shiftshape>().form != Global.RAVEN) {
			trickster.FindChild("FoxForm").renderer.enabled = false;
			trickster.FindChild("SpiderForm").renderer.enabled = false;
			trickster.FindChild("RavenForm").renderer.enabled = true;
			// Renderers and stats are swapped here; velocity is zeroed only when resetVelOnRaven
			// is set.
			trickster.GetComponent<Shiftshape>().form = Global.RAVEN;
			trickster.GetComponent<Shiftshape>().SetStats();
			if (trickster.GetComponent<Shiftshape>().resetVelOnRaven) {
				trickster.GetComponent<CharacterMotor>().SetVelocity(new Vector3(0, 0, 0));
				trickster.GetComponent<CharacterMotor>().allowExternalForce = true;
				trickster.GetComponent<Shiftshape>().SetRavenSpeed();
			}
		}
		if (!trickster.GetComponent<Trickster>().faceRight) {
			trickster.GetComponent<Trickster>().faceRight = true;
		}
		ZoomOut();
	}
	
	// Update is called once per frame
	void Update () {
		if (!Global.paused) {
			float t = (Time.time - startTime) / waitTime;
			if (t >= 1) {
				if (step == 0) {
					step++;
					CrossScreen();
					SteadyRollingHills();
				} else if (step == 1) {
					step++;
					StartSun ();
				} else if (step == 2) {
					step++;
					PlayCredits();
				} else if (step == 4) {
					step++;
					EndGame();
				}
			}
			if (step == 0) {
				MoveRollingHills();
			}
			if (step == 2) {
				GrowSun();
			}
			// This runs on every unpaused frame, whatever the step.
			sunlight.LookAt(rollingHills);
			if (step == 3) {
				CheckEnd();
			}
		}
	}

	void MoveRollingHills() {
		float t = (Time.time - startTime) / waitTime;
		// Lerp clamps t, so the hills reach the camera when firstWaitTime ends and stay there
		// until they are parented.
		rollingHills.position = Vector3.Lerp(rollingHillsStart, cam.position, t);
	}
	void SteadyRollingHills() {
		rollingHills.position = cam.position;
		rollingHills.parent = cam;
	}

	void PlayCredits() {
		endText.renderer.enabled = true;
		endText.position = new Vector3(cam.position.x, cam.position.y, 0);
		endText.parent = cam;
		endText.localScale = new Vector3(100f, 100f, 1f);
		endText.GetComponent<tk2dAnimatedSprite>().Play();
	}

	void ZoomOut() {
		Color clearBlack = new Color(0, 0, 0, 0);
		cam.GetComponent<CameraFade>().StartFade(clearBlack, fadeTime);
		trickster.position = Vector3.zero;

		Vector3 finalCamOffset = new Vector3(17f, -7f, 0f);
		// Arguments are zoom 100, a 5 s delay and a 7 s blend, with linear easing.
		cam.GetComponent<Cam>().StartOffset("in", finalCamOffset, 100f, 5f, 7f, 1f);

		startTime = Time.time;
		waitTime = firstWaitTime;
	}

	void CrossScreen() {
		Vector3 finalCamOffset = new Vector3(-15f, -7f, 0f);
		// The pan lasts creditsWaitTime plus finalFadeTime, 55 s with the defaults, so it is still
		// moving during the final fade.
		cam.GetComponent<Cam>().StartOffset("in", finalCamOffset, 100f, 0f, creditsWaitTime + finalFadeTime, 1f);
		// This turns the duration into an absolute deadline for CheckEnd, e.g. called at 20 s it
		// becomes 70 s.
		creditsWaitTime += Time.time;
		startTime = Time.time;
		waitTime = sunWaitTime;
	}

	void StartSun() {
		sun.transform.position = new Vector3(trickster.position.x, trickster.position.y, -10);
		sun.parent = trickster;
		sun.renderer.enabled = true;
		startTime = Time.time;
		waitTime = sunGrowTime;
		GameObject musicBox = GameObject.Find("MusicBox");
		if (musicBox != null) {
			// Raises every layer to full intensity over the same time the sun takes to grow.
			int tracks = musicBox.GetComponent<MusicManager>().mx_layer.Length;
			for (int i=0; i<tracks; i++) {
				musicBox.GetComponent<MusicManager>().ChangeLayer(i, 1f, sunGrowTime);
			}
		}
	}

	void GrowSun() {
		float t = (Time.time - startTime) / sunGrowTime;
		Vector3 minVal = new Vector3(0.15f, 0.15f, 0.15f);
		Vector3 maxVal = new Vector3(30f, 30f, 30f);
		sun.transform.localScale = Vector3.Lerp(minVal, maxVal, t);
		cam.camera.backgroundColor = Color.Lerp(graySky, blueSky, t);
		sunlight.light.color = Color.Lerp(grayHills, greenHills, t);
		sunlight.light.intensity = Mathf.Lerp(0.25f, 0.5f, t);

	}

	void CheckEnd() {
		if (Time.time >= creditsWaitTime) {
			cam.GetComponent<CameraFade>().StartFade(Color.black, finalFadeTime/2);
			if (GameObject.Find("MusicBox") != null) {
				int tracks = GameObject.Find("MusicBox").GetComponent<MusicManager>().numTracks;
				for (int i=0; i<tracks; i++) {
					GameObject.Find("MusicBox").GetComponent<MusicManager>().ChangeLayer(i, 0, finalFadeTime);
				}
			}
			startTime = Time.time;
			// The extra second past finalFadeTime lets the screen and music fades finish before
			// EndGame.
			waitTime = finalFadeTime+1f;
			step++;
		}
	}

	void EndGame() {
		Destroy(trickster.gameObject);
		Destroy(cam.gameObject);
		if (GameObject.Find("MusicBox") != null) {
			for (int i=0; i<GameObject.Find("MusicBox").GetComponent<MusicManager>().mx_layer.Length; i++) {
				// Removes objects named MusicTrack0 onward, one per layer, before removing the
				// music box itself.
				string name = "MusicTrack" + i;
				if (GameObject.Find(name) != null) {
					Destroy(GameObject.Find(name));
				}
			}
			Destroy (GameObject.Find("MusicBox"));
		}

		if (GameObject.Find("GamepadCheck") != null) {
			Destroy(GameObject.Find("GamepadCheck"));
		}
		
		Application.LoadLevel("MainMenu");
	}
}
