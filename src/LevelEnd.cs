/*
 * When the trickster enters this trigger, it starts a camera fade to black. Halfway through the
 * fade it prints and resets the per-level metrics, then loads the target scene.
 */
using UnityEngine;

public class LevelEnd : MonoBehaviour {
	public string target;
	
	private Transform musicBox;
	private float startTime;
	private bool fading;

	public float fadeTime = 2.0f;
	public float audioFadeTime = 3.0f;
	
	public bool reportMetrics = true;

	// Use this for initialization
	void Start () {
		if (GameObject.Find ("MusicBox") != null) {
			musicBox = GameObject.Find ("MusicBox").transform;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (fading) {
			CheckEndLevel();
		}
	}
	
	private void OnTriggerEnter(Collider obj) {
		if (obj.gameObject.tag == "Trickster") {
			StartFade();
		}
	}
	
	private void StartFade() {
		GameObject.Find ("Main Camera").GetComponent<CameraFade> ().StartFade (Color.black, fadeTime);
		startTime = Time.time;
		fading = true;
	}	
	
	private void CheckEndLevel() {
		// Loads halfway through the fade; with fadeTime 2 that is after 1 second.
		float val = (Time.time - startTime) / (fadeTime/2);
		if (val >= 1) {
			EndLevel ();
		}
	}

	void PrintMetrics() {
		string metrics = "--Your Data-- \n \n Finished Level: "+Application.loadedLevelName+"\n TotalTime: "+Global.totalTime+"\n Time to Complete: "+Global.timePlayed+ "\n Number of deaths: "+Global.numDeaths+"\n Time as fox: "+Global.timeAsFox+ " \n Time as spider: "+Global.timeAsSpider+" \n Time as raven: "+Global.timeAsRaven+ " \n ";
		print(metrics);
	}

	void ResetMetrics() {
		// totalTime is left out, so it keeps adding up across levels.
		Global.timePlayed = 0;
		Global.numDeaths = 0;
		Global.timeAsFox = 0;
		Global.timeAsSpider = 0;
		Global.timeAsRaven = 0;
	}

	private void EndLevel() {
		// Clearing fading first keeps Update from ending the level again.
		fading = false;
		if (reportMetrics) {
			PrintMetrics ();
		}
		ResetMetrics ();
		Application.LoadLevel (target);
	}
}
