/*
 * Drives XInput gamepad rumble from static fields, so any script can call StartVibration without a
 * reference; this component's Update pushes the current strengths to the pad each frame and zeroes
 * them once duration has passed. SetPlayerIndex picks a connected controller and reports it in
 * Global.controllerIn.
 */
using UnityEngine;
using XInputDotNetPure; // Required in C#

public class Vibrate : MonoBehaviour {
	bool playerIndexSet = false;
	PlayerIndex playerIndex;
	GamePadState state;
	GamePadState prevState;
	
	
	static public float lowFreq;
	static public float highFreq;
	static public float duration;
	static public float startTime;
	
	int thing = 0;
	
	// Use this for initialization
	void Start () {

	}
	
	/// <summary>
	/// Strengths are clamped to 0..1 and a non-positive duration becomes 1 second; (-0.2, 1.5, 0)
	/// becomes 0, 1 and 1.
	/// </summary>
	static public void StartVibration(float low, float high, float dur){
		if (low < 0){
			low = 0;
		}else if (low > 1){
			low = 1;
		}
		if (high < 0){
			high = 0;
		}else if (high > 1){
			high = 1;
		}
		
		lowFreq = low;
		highFreq = high;
		if (dur <= 0){
			dur = 1;
		}
		duration = dur;
		
		startTime = Time.time;
	}
	
	static public void EndVibration(){
		lowFreq = 0;
		highFreq = 0;
	}

	
	// Update is called once per frame
	void Update () {
		// After expiry, zero strengths are still sent every frame.
		if (Time.time - startTime >= duration){
			EndVibration();
		}
		
		//check for controller
		SetPlayerIndex();
		GamePad.SetVibration(playerIndex, lowFreq, highFreq);	
	
	}
	
	void SetPlayerIndex(){
		if (!playerIndexSet || !prevState.IsConnected){
			bool foundController = false;
			// Keeps the last connected index of the four, so the highest-numbered connected pad
			// wins.
			for (int p = 0; p < 4; p++){
				PlayerIndex tempPi = (PlayerIndex)p;
				if (GamePad.GetState(tempPi).IsConnected){
					foundController = true;
					playerIndex = tempPi;
					playerIndexSet = true;
				}
			}

			Global.controllerIn = foundController;
		}
	}

	//This line is required to stop the controller after quitting.
	void OnApplicationQuit(){
		GamePad.SetVibration(playerIndex, 0f, 0f);
	}
}
