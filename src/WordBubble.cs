/*
 * Shows a speech bubble made of three children for a set time; TurnOn enables them and records
 * startTime, and Update uses the Collider's enabled flag as the on-state and hides the bubble when
 * life runs out. Start hides it.
 */
using UnityEngine;

public class WordBubble : MonoBehaviour {
	public float life;
	float startTime;
	
	// Use this for initialization
	void Start () {
		TurnOff();
	}
	
	// Update is called once per frame
	void Update () {
		if (!Global.paused && transform.FindChild("Collider").collider.enabled){
			CheckLife();
		}
	}
	
	void CheckLife(){
		// With life 2 and 3 s elapsed, perc is 1.5 and the bubble turns off.
		float perc = (Time.time - startTime) / life;
		if (perc >= 1){
			TurnOff();
		}
	}
	
	public void TurnOn(float duration){
		startTime = Time.time;
		life = duration;
		transform.FindChild("Collider").collider.enabled = true;
		transform.FindChild("WordBubbleSprite").renderer.enabled = true;
		transform.FindChild("TextMesh").renderer.enabled = true;
	}
	
	void TurnOff(){
		transform.FindChild("Collider").collider.enabled = false;
		transform.FindChild("WordBubbleSprite").renderer.enabled = false;
		transform.FindChild("TextMesh").renderer.enabled = false;
	}
	
	
}
