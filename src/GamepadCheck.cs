/*
 * Persists across scene loads and checks each frame whether the named joystick is connected. It
 * calls Vibrate.StartVibration once when the joystick goes from absent to present, and stores the
 * result in Global.controllerIn.
 */
using UnityEngine;

public class GamepadCheck : MonoBehaviour {
	public string targetJoystick = "Controller (XBOX 360 For Windows)";
	public bool vibrateOnPlugin = true;

	public float low = 0.5f;
	public float hi;
	public float vibTime = 0.5f;



	void Start() {
		DontDestroyOnLoad(gameObject);
	}

	void Update() {
		bool controllerNowIn = false;

		string[] joysticks = Input.GetJoystickNames();
		for (var i = 0; i < joysticks.Length; i++) {
			if(joysticks[i] == targetJoystick) {
				controllerNowIn = true;
			}
		}

		if (controllerNowIn && !Global.controllerIn && vibrateOnPlugin) {
			Vibrate.StartVibration(low, hi, vibTime);
		}

		Global.controllerIn = controllerNowIn;
	}
}
