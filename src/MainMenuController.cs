/*
 * Runs the title screen as three timed phases chosen by flags: waiting, checking and fading. After
 * textWaitTime it shows a start prompt that matches the controller state and waits for space or
 * joystick button 7. A press plays audio, fades the camera, makes the title glow, and loads
 * StartScene after finalFadeTime. Each phase resets startTime.
 */
using UnityEngine;

public class MainMenuController : MonoBehaviour {

	public Transform controllerOutText;
	public Transform controllerInText;
	public Transform neutralText;

	private bool waiting;
	private bool checking;
	public bool ignoreController = true;
	
	public float textWaitTime = 2.0f;
	
	private float startTime;
	
	private bool fading;
	public float finalFadeTime = 4.0f;
	

	// Use this for initialization
	void Start () {
		waiting = true;
		startTime = Time.time;
	}
	
	// Update is called once per frame
	void Update () {
		if (waiting) {
			CheckWait();
		}
		if (checking) {
			CheckPress();
		}
		if (fading) {
			CheckFade();
		}
	}
	
	private void CheckWait() {
		if (Time.time - startTime >= textWaitTime) {
			ShowText ();
		}
	}
	
	private void ShowText() {
		waiting = false;
		checking = true;
		startTime = Time.time;
	}

	private void CheckFade() {
		if (Time.time - startTime >= finalFadeTime) {
			StartGame ();
		}
	}
	
	private void CheckPress() {
		// Rechecked every frame, so the prompt follows a controller being plugged in or out.
		if (ignoreController) {
			controllerInText.renderer.enabled = false;
			controllerOutText.renderer.enabled = false;
			neutralText.renderer.enabled = true;
		} else if (Global.controllerIn) {
			controllerInText.renderer.enabled = true;
			controllerOutText.renderer.enabled = false;
			neutralText.renderer.enabled = false;
		} else {
			controllerInText.renderer.enabled = false;
			controllerOutText.renderer.enabled = true;
			neutralText.renderer.enabled = false;
		}
		
		// GetKeyDown is true only on the press frame, and the fade turns checking off, so one
		// press starts one fade.
		if (Input.GetKeyDown ("space") || Input.GetKeyDown("joystick button 7")) {
			StartFade();
		}
	}
	
	private void StartFade() {
		audio.Play ();
		GameObject.Find ("Main Camera").GetComponent<CameraFade> ().StartFade (Color.black, finalFadeTime);
		// The fade timer restarts here, so StartGame waits the full finalFadeTime after the press.
		checking = false;
		fading = true;
		startTime = Time.time;

		controllerInText.renderer.enabled = false;
		controllerOutText.renderer.enabled = false;
		neutralText.renderer.enabled = false;

		GameObject.Find ("Title").GetComponent<tk2dAnimatedSprite> ().Play ("Glow");
	}

	private void StartGame() {
		Application.LoadLevel ("StartScene");
	}
}
