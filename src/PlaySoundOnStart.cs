using UnityEngine;

public class PlaySoundOnStart : MonoBehaviour {

	public AudioClip[] SFX;

	// Use this for initialization
	void Start () {
		// The int overload of Random.Range excludes its upper end, so every index is valid. An
		// empty SFX array throws.
		int rand=Random.Range(0, SFX.Length);
		GetComponent<AudioSource>().clip=SFX[rand];
		GetComponent<AudioSource>().Play();
	}
	
	// Update is called once per frame
	void Update () {}

}
