/*
 * Shows a hint once the trickster has stayed inside this object's trigger for waitTime seconds,
 * and hides it on exit. Each frame CheckHint decides visibility, then DisplayHint turns on just
 * one of the neutral, controller or keyboard texts.
 */
using UnityEngine;

public class Hint : MonoBehaviour {
	public float waitTime = 1.0f;
	public bool ignoreController = true;
	
	/// <summary>
	/// Set by an "in" event and cleared by "out". startTime marks the latest entry.
	/// </summary>
	private bool active;
	private float startTime;
	
	private bool displayHint;   
	
	private Transform keyboardText;   
	private Transform controllerText;   
	private Transform neutralText;   
	
	
	// Use this for initialization
	void Start () {
		keyboardText = transform.FindChild ("KeyboardHint");
		controllerText = transform.FindChild ("ControllerHint");
		neutralText = transform.FindChild("NeutralHint");
	}
	
	// Update is called once per frame
	void Update () {
		CheckHint();
		DisplayHint ();
	}
	
	private void CheckHint() {
		if (active) {
			if (Time.time - startTime >= waitTime) {
				displayHint = true;
			} else {
				displayHint = false;
			}
		} else {
			displayHint = false;
		}
	}
	
	private void DisplayHint() {
		if (displayHint) {

			// ignoreController takes precedence and forces the neutral text whatever the
			// controller state.
			if (ignoreController) {
				keyboardText.renderer.enabled = false;
				controllerText.renderer.enabled = false;
				neutralText.renderer.enabled = true;
			} else if (Global.controllerIn) {
				keyboardText.renderer.enabled = false;
				controllerText.renderer.enabled = true;
				neutralText.renderer.enabled = false;
			} else {
				keyboardText.renderer.enabled = true;
				controllerText.renderer.enabled = false;
				neutralText.renderer.enabled = false;
			}

			
		} else {
			keyboardText.renderer.enabled = false;
			controllerText.renderer.enabled = false;
			neutralText.renderer.enabled = false;
		}
	}
	
	public void ReactToCollision(Transform obj, string type) {
		if (obj.tag == "Trickster") {
			// Re-entering restarts the wait; other type strings are ignored.
			if (type == "in") {
				active = true;
				startTime = Time.time;
			} else if (type == "out") {
				active = false;
			}
		}
	}
}
