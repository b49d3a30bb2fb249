/*
 * Gives the camera's child named Background parallax and zoom scaling. Each frame the child is
 * pushed back by a fraction of the camera's movement, so 0 follows the camera fully and 1 holds
 * still in the world. Its scale also follows the orthographic size.
 */
using UnityEngine;

public class Background : MonoBehaviour {

	private Transform bg;
	public float parallaxFractionX;
	public float parallaxFractionY;

	private Vector3 oldPos;
	private Vector3 newPos;

	private float originalZoom;
	private float originalScale;

	// Use this for initialization
	void Start () {
		bg = transform.FindChild("Background");
		if (parallaxFractionX < 0f) {
			parallaxFractionX = 0f;
		} else if (parallaxFractionX > 1f) {
			parallaxFractionX = 1f;
		}
		if (parallaxFractionY < 0f) {
			parallaxFractionY = 0f;
		} else if (parallaxFractionY > 1f) {
			parallaxFractionY = 1f;
		}
		newPos = transform.position;
		oldPos = transform.position;
		originalZoom = camera.orthographicSize;
		if (bg != null) {
			originalScale = bg.transform.localScale.x;
		}

	}
	
	// Update is called once per frame
	void Update () {
		if (bg != null) {
			CheckCamVel();
			SetScale();
		}
	}

	void CheckCamVel() {
		newPos = transform.position;
		if (oldPos != newPos) {
			SetBG();
		}
		oldPos = transform.position;
	}

	void SetScale() {
		// E.g. zooming from size 5 to 10 doubles the starting scale.
		float scale = originalScale*(camera.orthographicSize/originalZoom);
		bg.transform.localScale = new Vector3(scale, scale, scale);
	}

	void SetBG() {
		float newBgPosX = bg.position.x;
		// E.g. the camera moves +2 on x with fraction 0.25: the background shifts -0.5, a net move
		// of +1.5 in the world.
		newBgPosX += parallaxFractionX*(oldPos.x-newPos.x);
		float newBgPosY = bg.position.y;
		newBgPosY += parallaxFractionY*(oldPos.y-newPos.y);
		bg.position = new Vector3(newBgPosX, newBgPosY, bg.position.z);
	}
}
