/*
 * Toggles an on-screen list of control hints with the Pause button. Update switches message
 * between all hint strings joined together and empty, and OnGUI draws whatever message holds each
 * frame.
 */
using UnityEngine;

public class GUIScript : MonoBehaviour {

	public bool showHints;
	private string hints1 = "Press A to jump\n";
	private string hints2 = "Press Y in midair to glide\n";
	private string hints3 = "Press B to enter spider form\n";
	private string hints4 = "Press X to climb purple walls as a spider\n";
	private string hints5 = "Press X to interact with objects\n";
	private string hints6 = "Press Start to return to game\n";
	public string message = string.Empty;


	void Start () {
	}

	void OnGUI () {
		// The label's corner sits 100 left of and 50 above screen centre, so longer text runs
		// right and down from there.
		GUI.Label(new Rect(Screen.width/2-100,Screen.height/2-50,400,400),this.message);
	}

	void Update () {
		if(!showHints) {
			if(Input.GetButtonDown("Pause")) {
				this.message = hints1 + hints2 + hints3 + hints4 + hints5 + hints6;
				showHints = true;
			}
		}
		else {
			if(Input.GetButtonDown("Pause")) {
				this.message = string.Empty;
				showHints = false;
			}
		}
	}
}
