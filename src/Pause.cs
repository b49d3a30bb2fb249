/*
 * Toggles the game's pause state on the Pause button and applies it: it sets Global.paused, stops
 * the time scale, dims the ambient light by 0.2 per color channel, pauses the music layers and
 * shows a pause screen child. PauseGame makes the switch once, and Update then calls CheckPause
 * every frame to reassert the time scale, light and screen for the current state. Quitting is
 * accepted only while paused.
 */
using UnityEngine;

public class Pause : MonoBehaviour {

	public Color pausedColor;
	private Color oldColor;
	/// <summary>
	/// Resolved once in Start; if no MusicBox exists then, the music loops in PauseGame are
	/// skipped.
	/// </summary>
	private Transform music;

	// Use this for initialization
	void Start () {
		// Captured here so that unpausing can restore the light even if PauseGame has not run yet.
		oldColor=RenderSettings.ambientLight;
		if(GameObject.Find("MusicBox")!=null){
			music=GameObject.Find("MusicBox").transform;
		}
	}
	
	// Update is called once per frame
	void Update () {

		if(Input.GetButtonDown("Pause")){
			PauseGame(!Global.paused);
		}

		CheckPause(Global.paused);
		CheckQuit();

	}//update

	void CheckQuit() {
		if(Global.paused && Input.GetButtonDown("Quit")){
			Application.Quit();
		}
	}//CheckQuit

	void CheckPause(bool shouldPause) {
		if(shouldPause){
			//set time scale
			Time.timeScale=0.0f;

			//set color
			if(RenderSettings.ambientLight!=pausedColor){
				// Recomputed only when the light differs from pausedColor, so repeated frames do
				// not dim it further. For example, (0.5, 0.1, 0.3, 1) becomes (0.3, 0, 0.1, 1):
				// alpha is kept and each channel stops at 0.
				oldColor=RenderSettings.ambientLight;
				float r=oldColor.r-0.2f;
				if(r<0.0f){r=0.0f;}
				float g=oldColor.g-0.2f;
				if(g<0.0f){g=0.0f;}
				float b=oldColor.b-0.2f;
				if(b<0.0f){b=0.0f;}
				float a=oldColor.a;
				pausedColor=new Color(r, g, b, a);
				RenderSettings.ambientLight=pausedColor;
			}

			//check for pause screen
			if(transform.FindChild("PauseScreen")!=null){
				// A single PauseScreen child takes priority. Otherwise Global.controllerIn chooses
				// the controller or keyboard image, and both of those children must exist for
				// either branch to work.
				transform.FindChild("PauseScreen").renderer.enabled=true;
			}
			else if(transform.FindChild("PauseScreenController")!=null && Global.controllerIn){
				transform.FindChild("PauseScreenController").renderer.enabled=true;
				transform.FindChild("PauseScreenKeyboard").renderer.enabled=false;
			}
			else if(transform.FindChild("PauseScreenKeyboard")!=null && !Global.controllerIn){
				transform.FindChild("PauseScreenController").renderer.enabled=false;
				transform.FindChild("PauseScreenKeyboard").renderer.enabled=true;
			}


		}//if pause
		else{
			//set time scale
			Time.timeScale=1.0f;

			//set color
			RenderSettings.ambientLight=oldColor;

			//check for pause screen
			if(transform.FindChild("PauseScreen")!=null){
				transform.FindChild("PauseScreen").renderer.enabled=false;
			}
			else if(transform.FindChild("PauseScreenController")!=null){
				transform.FindChild("PauseScreenController").renderer.enabled=false;
				transform.FindChild("PauseScreenKeyboard").renderer.enabled=false;
			}
		}//if not pause
	}//CheckPause

	//use when pausing the game
	public void PauseGame(bool shouldPause) {
		Global.paused=shouldPause;
		// The same sound plays both when pausing and when resuming, so this object needs an
		// AudioSource.
		GetComponent<AudioSource>().Play();
		if(shouldPause){
			//set time scale
			Time.timeScale=0.0f;

			//set color
			oldColor=RenderSettings.ambientLight;
			float r=oldColor.r-0.2f;
			if(r<0.0f){r=0.0f;}
			float g=oldColor.g-0.2f;
			if(g<0.0f){g=0.0f;}
			float b=oldColor.b-0.2f;
			if(b<0.0f){b=0.0f;}
			float a=oldColor.a;
			pausedColor=new Color(r, g, b, a);
			RenderSettings.ambientLight=pausedColor;

			//pause all music
			if(music!=null){
				// Pauses every layer the MusicManager built, so their playback position is held
				// during the pause.
				for(int i=0;i<music.GetComponent<MusicManager>().mx_audiosource.Count;i++){
					music.GetComponent<MusicManager>().mx_audiosource[i].Pause();
				}
			}

			//check for pause screen
			if(transform.FindChild("PauseScreen")!=null){
				transform.FindChild("PauseScreen").renderer.enabled=true;
			}
			else if(transform.FindChild("PauseScreenController")!=null && Global.controllerIn){
				transform.FindChild("PauseScreenController").renderer.enabled=true;
				transform.FindChild("PauseScreenKeyboard").renderer.enabled=false;
			}
			else if(transform.FindChild("PauseScreenKeyboard")!=null && !Global.controllerIn){
				transform.FindChild("PauseScreenController").renderer.enabled=false;
				transform.FindChild("PauseScreenKeyboard").renderer.enabled=true;
			}
		}//if pause
		else{
			//set time scale
			Time.timeScale=1.0f;

			//play all music
			if(music!=null){
				for(int i=0;i<music.GetComponent<MusicManager>().mx_audiosource.Count;i++){
					music.GetComponent<MusicManager>().mx_audiosource[i].Play();
				}
			}

			//set color
			RenderSettings.ambientLight=oldColor;

			//check for pause screen
			if(transform.FindChild("PauseScreen")!=null){
				transform.FindChild("PauseScreen").renderer.enabled=false;
			}
			else if(transform.FindChild("PauseScreenController")!=null){
				transform.FindChild("PauseScreenController").renderer.enabled=false;
				transform.FindChild("PauseScreenKeyboard").renderer.enabled=false;
			}
		}//if not pause
	}//PauseGame

}//Pause
