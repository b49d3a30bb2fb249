/*
 * Lets the trickster, in fox form inside the trigger, press "Interact" to shift to woman form
 * through Shiftshape.ShiftFoxWoman, the same call used to shift back. If womanTime is 0, pressing
 * "Interact" again in woman form shifts back; otherwise the shift ends after womanTime seconds.
 * Leaving the trigger only clears canWomanNow, so an active shift keeps running.
 */
using UnityEngine;

public class WomanZone : MonoBehaviour {
	public bool womanAble = true;
	
	bool canWomanNow = false;
	
	Transform trickster;
	
	public float womanTime;
	float startTime;
	
	bool inUse = false;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Paused frames neither start nor time the shift.
		if (!Global.paused){
			//is not woman
			if (!inUse){
				if (canWomanNow && trickster != null && trickster.GetComponent<Shiftshape>().form == Global.FOX){
					if (Input.GetButtonDown("Interact")){
						StartWoman();
					}
				}
			}else{
				//shift not timed
				if (womanTime == 0f){
					if (trickster != null && trickster.GetComponent<Shiftshape>().form == Global.WOMAN){
						if (Input.GetButtonDown("Interact")){
							EndWoman();
						}
					}
				}else{
					CheckWoman();
				}
			}
		}
	}
	
	void CheckWoman(){
		float howLong = Time.time - startTime;
		// With womanTime 5, the shift ends on the first frame at least 5 s after StartWoman.
		if (howLong >= womanTime){
			EndWoman();
		}
	}
	
	void StartWoman(){
		trickster.GetComponent<Shiftshape>().ShiftFoxWoman();
		// inUse is set only if the call really produced woman form.
		inUse = trickster.GetComponent<Shiftshape>().form == Global.WOMAN;
		
		if (womanTime > 0){
			startTime = Time.time;
		}
	}
	
	void EndWoman(){
		inUse = false;
		trickster.GetComponent<Shiftshape>().ShiftFoxWoman();
	}
	
	
	
	void OnTriggerEnter(Collider obj){
		if (obj.tag == "Trickster" && womanAble){
			canWomanNow = true;
			trickster = obj.transform;
		}
	}
	void OnTriggerExit(Collider obj){
		if (obj.tag == "Trickster"){
			canWomanNow = false;
		}
	}
}
