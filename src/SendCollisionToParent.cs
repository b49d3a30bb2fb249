/*
 * Forwards trigger events from a child collider to a script on its parent, choosing the handler by
 * the parent's tag and passing this child's transform wherever the handler takes it. For the
 * object tagged Trickster it also synthesizes an exit. Each stay event refreshes a timestamp, and
 * if no stay arrives for checkExitTime seconds, Exit sends an out event as though the Trickster
 * had left. A real Trickster exit goes straight to Exit instead of through the per-tag exit
 * branches.
 */
using UnityEngine;

public class SendCollisionToParent : MonoBehaviour {

	//check exit variables
	public bool checkExit=true;
	/// <summary>
	/// Seconds without a Trickster stay event before an exit is sent.
	/// </summary>
	public float checkExitTime=0.5f;
	private bool active;
	private float checkExitStartTime;
	private Transform trickster;

	// Use this for initialization
	void Start () {}
	
	// Update is called once per frame
	void Update () {

		if(!Global.paused){
			// Skipped while paused, so a pause cannot trigger a synthetic exit.
			CheckExit();
		}

	}//update

	void CheckExit() {
		// Example: with a checkExitTime of 0.5 and the last stay at 10.0 seconds, the first Update
		// at or after 10.5 sends Exit. Clearing active makes it fire only once until the next
		// stay.
		if(checkExit && active && (Time.time-checkExitStartTime)>=checkExitTime){
			active=false;
			Exit();
		}
	}//CheckExit

	void OnTriggerEnter(Collider obj) {
		if(transform.parent.gameObject.tag=="SpiderWall") {
			transform.parent.GetComponent<SpiderWall>().ReactToCollision(obj.transform, "in", transform);		
		}
		// Guard, Hint and Cutscene parents receive enter events here, while SpiderTrap,
		// SpiderBridge and Mite parents receive only stay and out events.
		if(transform.parent.gameObject.tag=="Guard"){
			transform.parent.GetComponent<Guard>().ReactToCollision(obj.transform);
		}
		if(transform.parent.gameObject.tag=="Updraft"){
			transform.parent.GetComponent<Updraft>().ReactToCollision(obj.transform, "in", transform);
		}
		if(transform.parent.gameObject.tag=="Hint"){
			transform.parent.GetComponent<Hint>().ReactToCollision(obj.transform, "in");
		}
		if(transform.parent.gameObject.tag=="Cutscene"){
			if(transform.parent.GetComponent<Cutscene>()!=null){
				transform.parent.GetComponent<Cutscene>().ReactToCollision(obj.transform);
			}
			else{
				// A Cutscene-tagged parent without a Cutscene component must carry a FirstScene
				// component instead.
				transform.parent.GetComponent<FirstScene>().ReactToCollision(obj.transform);
			}
		}
	}//OnTriggerEnter

	void OnTriggerStay(Collider obj) {
		// Every stay from the Trickster restarts the exit timer and remembers its transform for a
		// later synthetic exit.
		if(obj.tag=="Trickster"){
			active=true;
			checkExitStartTime=Time.time;
			trickster=obj.transform;
		}
		if(transform.parent.gameObject.tag=="SpiderWall") {
			transform.parent.GetComponent<SpiderWall>().ReactToCollision(obj.transform, "stay", transform);		
		}
		if(transform.parent.gameObject.tag=="SpiderTrap") {
			transform.parent.GetComponent<SpiderTrap>().ReactToCollision(obj.transform, "stay", transform);		
		}
		if(transform.parent.gameObject.tag=="SpiderBridge") {
			transform.parent.GetComponent<SpiderBridge>().ReactToCollision(obj.transform, "stay", transform);		
		}
		if(transform.parent.gameObject.tag=="Updraft"){
			transform.parent.GetComponent<Updraft>().ReactToCollision(obj.transform, "stay", transform);
		}
		if(transform.parent.gameObject.tag=="Mite") {
			transform.parent.GetComponent<Mite>().ReactToCollision("stay", obj.transform);		
		}
	}//OnTriggerStay

	void OnTriggerExit(Collider obj) {
		// A Trickster exit clears the timer and sends out at once, so no second exit is
		// synthesized later.
		if(obj.tag=="Trickster"){
			active=false;
			trickster=obj.transform;
			Exit();
		}
		else{
			if(transform.parent.gameObject.tag=="SpiderWall") {
				transform.parent.GetComponent<SpiderWall>().ReactToCollision(obj.transform, "out", transform);		
			}
			if(transform.parent.gameObject.tag=="SpiderTrap") {
				transform.parent.GetComponent<SpiderTrap>().ReactToCollision(obj.transform, "out", transform);		
			}
			if(transform.parent.gameObject.tag=="SpiderBridge") {
				transform.parent.GetComponent<SpiderBridge>().ReactToCollision(obj.transform, "out", transform);		
			}
			if(transform.parent.gameObject.tag=="Updraft"){
				transform.parent.GetComponent<Updraft>().ReactToCollision(obj.transform, "out", transform);
			}
			if(transform.parent.gameObject.tag=="Mite") {
				transform.parent.GetComponent<Mite>().ReactToCollision("out", obj.transform);		
			}
			if(transform.parent.gameObject.tag=="Hint"){
				transform.parent.GetComponent<Hint>().ReactToCollision(obj.transform, "out");
			}
		}
	}//OnTriggerExit

	void Exit() {
		// trickster is set by a stay event, or by the Trickster's own exit.
		if(transform.parent.gameObject.tag=="SpiderWall") {
			transform.parent.GetComponent<SpiderWall>().ReactToCollision(trickster, "out", transform);		
		}
		if(transform.parent.gameObject.tag=="SpiderTrap") {
			transform.parent.GetComponent<SpiderTrap>().ReactToCollision(trickster, "out", transform);		
		}
		if(transform.parent.gameObject.tag=="SpiderBridge") {
			transform.parent.GetComponent<SpiderBridge>().ReactToCollision(trickster, "out", transform);		
		}
		if(transform.parent.gameObject.tag=="Updraft"){
			transform.parent.GetComponent<Updraft>().ReactToCollision(trickster, "out", transform);
		}
		if(transform.parent.gameObject.tag=="Mite") {
			transform.parent.GetComponent<Mite>().ReactToCollision("out", trickster);		
		}
		if(transform.parent.gameObject.tag=="Hint"){
			transform.parent.GetComponent<Hint>().ReactToCollision(trickster, "out");
		}
	}//Exit

}//SendCollisionToParent
