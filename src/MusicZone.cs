using UnityEngine;

/// <summary>
/// Trigger volume that fades the layers listed in track, each using the fade time at the same index
/// in time. time must be at least as long as track.
/// </summary>
public class MusicZone : MonoBehaviour {

	public int[] track;//array of tracks that will be changed 
	public float[] time;
	public bool oneTime;
	private bool locked;


	public bool bringInNotOut=true;

	//guarding
	public bool guardDrums;
	public bool guardCellos;
	public Transform targetGuard;

	// Use this for initialization
	void Start () {}
	
	// Update is called once per frame
	void Update () {}

	void OnTriggerEnter(Collider obj) {
		// The zone acts only when the object named MusicBox exists, because SetTrack looks it up
		// by that name.
		if(obj.tag=="Trickster"&&GameObject.Find("MusicBox")!=null&&!locked) {
			if(guardDrums&&targetGuard!=null){
				bool on=CheckDrums();
				if(on){	
					SetTrack(1.0f);
				}
			}
			else if(guardCellos&&targetGuard!=null){
				bool on=CheckCellos();
				if(on){
					SetTrack(1.0f);
				}
			}
			else if(oneTime){
				if(bringInNotOut){
					SetTrack(1.0f);
				}
				else{
					SetTrack(0.0f);
				}
			}
			else {
				SetTrack(1.0f);
			}
		}
	}//enter

	void OnTriggerExit(Collider obj) {
		// Leaving the zone always fades the tracks out, but oneTime zones are locked after their
		// first change and ignore this.
		if(obj.tag=="Trickster"&&GameObject.Find("MusicBox")!=null&&!locked) {
			SetTrack(0.0f);
		}
	}//exit

	/// <summary>
	/// The lock is not checked here, so guard-driven changes keep running even after a oneTime zone
	/// has fired. Both guard checks can apply in the same frame.
	/// </summary>
	void OnTriggerStay(Collider obj) {
		if(obj.tag=="Trickster"&&GameObject.Find("MusicBox")!=null) {
			if(guardDrums&&targetGuard!=null){
				bool on=CheckDrums();
				if(!on){	
					SetTrack(0.0f);
				}
			}
			if(guardCellos&&targetGuard!=null){
				bool on=CheckCellos();
				if(on){
					SetTrack(1.0f);
				}
			}
		}
	}//stay

	bool CheckCellos(){
		bool on=false;

		//check to see if the guard is in convo
		if(targetGuard.GetComponent<Guard>().inConvo){
			on=true;
		}

		return on;
	}//cellos

	/// <summary>
	/// Drums play only while the guard is neither trapped nor in a conversation.
	/// </summary>
	bool CheckDrums(){
		bool on=true;

		//check to see if the guard is trapped, if so then turn off
		if(targetGuard.GetComponent<Guard>().trapped || targetGuard.GetComponent<Guard>().inConvo){
			on=false;
		}

		return on;
	}//check drums

	void SetTrack(float volume) {
		// The lock is set before the layers change, so later enter and exit events are skipped.
		if(oneTime){
			locked=true;
		}
		for(int i=0;i<track.Length;i++) {
			GameObject.Find("MusicBox").GetComponent<MusicManager>().ChangeLayer(track[i], volume, time[i]);
		}
	}//SetTrack

}//MusicZone
