/*
 * Plays a set of looping music layers together and fades each one toward its own target volume, so
 * layers can be mixed in and out over time. Start creates a separate persistent GameObject with an
 * AudioSource for each clip, all playing from the start at volume zero. Scene loads, test keys and
 * other scripts only set a target volume and fade time per layer through ChangeLayer. CheckVolumes
 * then moves each volume a step every frame, and it is skipped while Global.paused is set. All the
 * lists are indexed in parallel by layer number.
 */
using UnityEngine;
using System.Collections.Generic;

public class MusicManager : MonoBehaviour {
	/// <summary>
	/// Fade length in seconds used by the number-key toggles when test is on.
	/// </summary>
	public float testTime=2.0f;

	public AudioClip[] mx_layer;
	private List<GameObject> musicObject;
	public List<AudioSource> mx_audiosource;
	/// <summary>
	/// Seconds a full 0-to-1 volume swing takes for each layer; CheckVolumes divides by this every
	/// frame.
	/// </summary>
	private List<float> fadeTime;
	private List<float> targetVolume;
	/// <summary>
	/// Per-layer flag set true once a layer rests at volume 1 and false at 0. Start does not create
	/// this list, so it must already exist when Start adds to it.
	/// </summary>
	public List<bool> on;

	public bool test;

	/// <summary>
	/// Incremented once per layer in Start and never reset here, so it counts up from whatever
	/// value it already holds.
	/// </summary>
	public int numTracks;

	// Use this for initialization
	void Start () {
		// Keeps the manager alive across scene loads, so the music continues and OnLevelWasLoaded
		// can re-mix the layers for each new scene.
		DontDestroyOnLoad(gameObject);
		musicObject=new List<GameObject>();
		mx_audiosource=new List<AudioSource>();
		fadeTime=new List<float>();
		targetVolume=new List<float>();

		for(int i=0;i<mx_layer.Length;i++){
			GameObject newsong=new GameObject();
			newsong.name="MusicTrack"+i;
			musicObject.Add(newsong);

			AudioSource newmusic=musicObject[i].AddComponent<AudioSource>();
			mx_audiosource.Add(newmusic);

			// A panLevel of zero plays the source as 2D, so the listener's position does not
			// change its loudness.
			mx_audiosource[i].panLevel=0f;
			mx_audiosource[i].clip=mx_layer[i];
			mx_audiosource[i].loop=true;
			mx_audiosource[i].volume=0.0f;
			fadeTime.Add(0.0f);
			targetVolume.Add(0.0f);
			on.Add(false);

			numTracks++;

			// Each track object is also kept across scene loads; otherwise its source would be
			// destroyed while the manager survived.
			DontDestroyOnLoad(musicObject[i]);
		}

		//play all layers at zero volume by default 
		for(int i=0;i<mx_layer.Length;i++) {
			// All layers start together at zero volume so they stay in sync; mixing here is then
			// done by changing volume rather than by starting clips.
			mx_audiosource[i].Play();
		}

	}//start

	// Update is called once per frame
	void Update () {

		// While paused, fades stop advancing and the test keys are ignored.
		if(!Global.paused){
			CheckVolumes();
			if(test) {	TestLayers();  }
		}

	}//update

	void OnLevelWasLoaded(int level) {
		CheckLevel();
	}

	//toggle layers with the number keys
	void TestLayers() {

		//toggle layer0
		if(Input.GetKeyDown(KeyCode.Alpha1)) {
			// Toggles only from a resting volume of exactly 1 or 0, so a key press during a fade
			// is ignored. Key N acts on layer N-1, and that layer must exist.
			if(mx_audiosource[0].volume==1.0f) {
				GetComponent<MusicManager>().ChangeLayer(0, 0.0f, testTime);
				on[0]=false;
			}
			else if(mx_audiosource[0].volume==0.0f) {
				GetComponent<MusicManager>().ChangeLayer(0, 1.0f, testTime);
				on[0]=true;
			}
		}

		//toggle layer1
		if(Input.GetKeyDown(KeyCode.Alpha2)) {
			if(mx_audiosource[1].volume==1.0f) {
				GetComponent<MusicManager>().ChangeLayer(1, 0.0f, testTime);
				on[1]=false;
			}
			else if(mx_audiosource[1].volume==0.0f) {
				GetComponent<MusicManager>().ChangeLayer(1, 1.0f, testTime);
				on[1]=true;
			}
		}

		//toggle layer2
		if(Input.GetKeyDown(KeyCode.Alpha3)) {
			if(mx_audiosource[2].volume==1.0f) {
				GetComponent<MusicManager>().ChangeLayer(2, 0.0f, testTime);
				on[2]=false;
			}
			else if(mx_audiosource[2].volume==0.0f) {
				GetComponent<MusicManager>().ChangeLayer(2, 1.0f, testTime);
				on[2]=true;
			}
		}

		//toggle layer3
		if(Input.GetKeyDown(KeyCode.Alpha4)) {
			if(mx_audiosource[3].volume==1.0f) {
				GetComponent<MusicManager>().ChangeLayer(3, 0.0f, testTime);
				on[3]=false;
			}
			else if(mx_audiosource[3].volume==0.0f) {
				GetComponent<MusicManager>().ChangeLayer(3, 1.0f, testTime);
				on[3]=true;
			}
		}

		//toggle layer4
		if(Input.GetKeyDown(KeyCode.Alpha5)) {
			if(mx_audiosource[4].volume==1.0f) {
				GetComponent<MusicManager>().ChangeLayer(4, 0.0f, testTime);
				on[4]=false;
			}
			else if(mx_audiosource[4].volume==0.0f) {
				GetComponent<MusicManager>().ChangeLayer(4, 1.0f, testTime);
				on[4]=true;
			}
		}

		//toggle layer5
		if(Input.GetKeyDown(KeyCode.Alpha6)) {
			if(mx_audiosource[5].volume==1.0f) {
				GetComponent<MusicManager>().ChangeLayer(5, 0.0f, testTime);
				on[5]=false;
			}
			else if(mx_audiosource[5].volume==0.0f) {
				GetComponent<MusicManager>().ChangeLayer(5, 1.0f, testTime);
				on[5]=true;
			}
		}

		//toggle layer6
		if(Input.GetKeyDown(KeyCode.Alpha7)) {
			if(mx_audiosource[6].volume==1.0f) {
				GetComponent<MusicManager>().ChangeLayer(6, 0.0f, testTime);
				on[6]=false;
			}
			else if(mx_audiosource[6].volume==0.0f) {
				GetComponent<MusicManager>().ChangeLayer(6, 1.0f, testTime);
				on[6]=true;
			}
		}

		//toggle layer7
		if(Input.GetKeyDown(KeyCode.Alpha8)) {
			if(mx_audiosource[7].volume==1.0f) {
				GetComponent<MusicManager>().ChangeLayer(7, 0.0f, testTime);
				on[7]=false;
			}
			else if(mx_audiosource[7].volume==0.0f) {
				GetComponent<MusicManager>().ChangeLayer(7, 1.0f, testTime);
				on[7]=true;
			}
		}

		//toggle layer8
		if(Input.GetKeyDown(KeyCode.Alpha9)) {
			if(mx_audiosource[8].volume==1.0f) {
				GetComponent<MusicManager>().ChangeLayer(8, 0.0f, testTime);
				on[8]=false;
			}
			else if(mx_audiosource[8].volume==0.0f) {
				GetComponent<MusicManager>().ChangeLayer(8, 1.0f, testTime);
				on[8]=true;
			}
		}


	}//TestLayers

	/// <summary>
	/// Sets targets for layers 0 to 3 by the loaded scene's name; any unlisted scene leaves every
	/// target as it was. StartScene fades layer 0 in over 5 seconds, and every other fade here
	/// takes 3 seconds.
	/// </summary>
	void CheckLevel() {

		if(Application.loadedLevelName=="StartScene") {
			GetComponent<MusicManager>().ChangeLayer(0, 1.0f, 5.0f);
			GetComponent<MusicManager>().ChangeLayer(1, 0.0f, 3.0f);
			GetComponent<MusicManager>().ChangeLayer(2, 0.0f, 3.0f);
			GetComponent<MusicManager>().ChangeLayer(3, 0.0f, 3.0f);
		}//StartScene
		else if(Application.loadedLevelName=="Level 1b") {
			GetComponent<MusicManager>().ChangeLayer(0, 1.0f, 3.0f);
			GetComponent<MusicManager>().ChangeLayer(1, 0.0f, 3.0f);
			GetComponent<MusicManager>().ChangeLayer(2, 0.0f, 3.0f);
			GetComponent<MusicManager>().ChangeLayer(3, 0.0f, 3.0f);
		}//Level1
		else if(Application.loadedLevelName=="Level 2") {
			GetComponent<MusicManager>().ChangeLayer(0, 1.0f, 3.0f);
			GetComponent<MusicManager>().ChangeLayer(1, 1.0f, 3.0f);
			GetComponent<MusicManager>().ChangeLayer(2, 0.0f, 3.0f);
			GetComponent<MusicManager>().ChangeLayer(3, 0.0f, 3.0f);
		}//Level2
		else if(Application.loadedLevelName=="Level 4") {
			GetComponent<MusicManager>().ChangeLayer(0, 1.0f, 3.0f);
			GetComponent<MusicManager>().ChangeLayer(1, 1.0f, 3.0f);
			GetComponent<MusicManager>().ChangeLayer(2, 1.0f, 3.0f);
			GetComponent<MusicManager>().ChangeLayer(3, 1.0f, 3.0f);
		}//Level4
		else if(Application.loadedLevelName=="Boss") {
			GetComponent<MusicManager>().ChangeLayer(0, 0.0f, 3.0f);
			GetComponent<MusicManager>().ChangeLayer(1, 1.0f, 3.0f);
			GetComponent<MusicManager>().ChangeLayer(2, 0.0f, 3.0f);
			GetComponent<MusicManager>().ChangeLayer(3, 0.0f, 3.0f);
		}//Boss
		else if(Application.loadedLevelName=="EndScene") {
			GetComponent<MusicManager>().ChangeLayer(0, 1.0f, 3.0f);
			GetComponent<MusicManager>().ChangeLayer(1, 1.0f, 3.0f);
			GetComponent<MusicManager>().ChangeLayer(2, 1.0f, 3.0f);
			GetComponent<MusicManager>().ChangeLayer(3, 1.0f, 3.0f);
		}//EndScene

	}//CheckLevel

	///
	///indicate number of track and desired receiving volume and time to get there
	///
	public void ChangeLayer(int layerNum, float intensity, float fade) {
		// Only records the goal; the volume actually moves later in CheckVolumes. layerNum must be
		// a valid index into the layer lists.
		if(mx_audiosource[layerNum]!=null){
			targetVolume[layerNum]=intensity;
			fadeTime[layerNum]=fade;
		}
	}//ChangeLayer

	void CheckVolumes() {
		//determine if music value needs to be transitioned
		for(int i=0;i<mx_audiosource.Count;i++) {

			AudioSource music=mx_audiosource[i];
			if(music.volume!=targetVolume[i]) {
				//determine if iterate up or down
				if(music.volume>targetVolume[i]) {
					// Each step is deltaTime divided by the fade time, so a full swing takes about
					// that many seconds. With a fade of 3.0 at 60 frames per second, each frame
					// moves about 0.0056, so going from 0 to 1 takes roughly 180 frames.
					music.volume-=Time.deltaTime/fadeTime[i];
				}//decrease
				else if(music.volume<targetVolume[i]) {
					music.volume+=Time.deltaTime/fadeTime[i];
				}//increase
			}//if != target
			else {
				// The on flag changes only once a layer rests exactly at 0 or 1; a layer held at a
				// middle target keeps its previous flag.
				if(music.volume==0.0f) { on[i]=false; }
				else if(music.volume==1.0f) { on[i]=true; }
			}

		}//for each track


	}//CheckVolumes

}//MusicManager
