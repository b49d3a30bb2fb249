using UnityEngine;

/// <summary>
/// Keeps a pause overlay attached to the main camera and scales it to that camera's orthographic
/// size.
/// </summary>
public class PauseScreen : MonoBehaviour {

	private float defaultScale;
	public float defaultZoom=14.0f;

	// Use this for initialization
	void Start () {
		transform.parent=GameObject.Find("Main Camera").transform;
		// z is fixed at -19 in world space, while x and y follow the camera.
		transform.position=new Vector3(transform.parent.position.x, transform.parent.position.y, -19.0f);
		renderer.enabled=false;
		defaultScale=transform.localScale.x;
	}
	
	// Update is called once per frame
	void Update () {
		ScaleScreen();
	}

	//scale screen to match camera zoom
	void ScaleScreen() {
		// Scale grows in proportion to orthographicSize. For example, a default scale of 1 with
		// size 28 and defaultZoom 14 gives a scale of 2.
		float newScale=defaultScale*(transform.parent.camera.orthographicSize/defaultZoom);
		transform.localScale=new Vector3(newScale, newScale, newScale);
	}//ScaleScreen

}//PauseScreen
