using UnityEngine;

/// <summary>
/// Moves an orthographic camera toward a tracked object each physics step. It adds look-ahead from
/// the object's velocity, optional stick look, and a timed offset and extra zoom set up by
/// StartOffset. FixedUpdate strips the current offset, follows and looks, runs the delay and blend
/// phases, then adds the offset back and writes position and size, so follow smoothing never
/// absorbs the scripted offset.
/// </summary>
public class Cam : MonoBehaviour {

	public Transform trackMe;
	public float u = 0.1f;
	public float lookAhead = 0.1f;
	public bool canFollow = true;
	public bool canLook = true;
	Vector3 cameraPos;
	public float lookDistanceX;
	public float lookDistanceY;
	Vector3 tempOffset;
	Vector3 startOffset;
	Vector3 endOffset;
	float offsetInterpTime;
	float delayTime;
	float startZoom;
	float targetZoom;
	float defaultZoom;
	float tempZoom;

	bool startingOffset;
	bool makingOffset;
	float startTime;
	float powerOf;

	void FixedUpdate () {
		if (!Global.paused) {
			if (canFollow) {
				FollowGuy();
			}
			if (canLook) {
				CheckLook();
			}
			if (startingOffset) {
				WaitForOffset();
			}
			if (makingOffset) {
				InterpOffset();
			}
			AddOffset ();
			if (canFollow || canLook) {
				SetCam();
			}
		}
	}

	void Start() {
		defaultZoom = camera.orthographicSize;
	}

	public void StartOffset(string type, Vector3 pos, float zoom, float delay, float time, float factor) {
		offsetInterpTime = time;
		delayTime = delay;
		startTime = Time.time;
		startingOffset = true;
		powerOf = factor;
		// "in" blends toward the given offset and zoom, and "out" blends back to none; any other
		// type only resets the timing.
		if (type == "in") {
			startOffset = tempOffset;
			endOffset = pos;
			startZoom = tempZoom;
			targetZoom = zoom;
		} else if (type == "out") {
			endOffset = Vector3.zero;
			startOffset = tempOffset;
			startZoom = tempZoom;
			targetZoom = 0;
		}
	}

	void WaitForOffset () {
		float i = (Time.time - startTime) / delayTime;
		if (i >= 1) {
			makingOffset = true;
			startingOffset = false;
			startTime = Time.time;
		} else {
		}
	}

	void InterpOffset() {
		float i = (Time.time - startTime) / offsetInterpTime;
		// powerOf shapes the blend: halfway with 2 gives 0.25, and 1 is linear.
		i = Mathf.Pow(i, powerOf);
		if (i >= 1) {
			i = 1;
			makingOffset = false;
		}
		tempOffset = Vector3.Lerp(startOffset, endOffset, i);
		tempZoom = Mathf.Lerp(startZoom, targetZoom, i);
	}

	void AddOffset() {
		cameraPos = new Vector3(cameraPos.x+tempOffset.x, cameraPos.y+tempOffset.y, cameraPos.z+tempOffset.z);
	}

	void SetCam() {
		transform.position = cameraPos;
		// Zoom values add to the starting size, e.g. 5 plus 100 gives 105.
		camera.orthographicSize = defaultZoom + tempZoom;
	}

	void FollowGuy() {
		Vector3 target = GetNextPosition();
		Vector3 current = transform.position - tempOffset;
		// u is the fraction of the gap closed per step, e.g. 0.1 from x 0 toward 10 gives 1.
		cameraPos = Vector3.Lerp(current, target, u);
	}

	void CheckLook() {
		float camHoriz = Input.GetAxis("CamHorizontal");
		float camVert = Input.GetAxis("CamVertical");

		camHoriz *= lookDistanceX;
		camVert *= lookDistanceY;

		if (canFollow) {
			cameraPos = new Vector3(cameraPos.x + camHoriz, cameraPos.y + camVert, cameraPos.z);
		} else {
			cameraPos = new Vector3(transform.position.x - tempOffset.x + camHoriz, transform.position.y - tempOffset.y + camVert, transform.position.z - tempOffset.z);
		}
	}

	Vector3 GetNextPosition() {
		Vector3 nextPosition = transform.position - tempOffset;
		Vector3 velocity = trackMe.GetComponent<CharacterMotor>().netVelocity;
		// E.g. a velocity of 10 times lookAhead 0.1 aims 1 unit ahead; z stays the camera's own.
		velocity *= lookAhead;
		nextPosition.x = trackMe.position.x + velocity.x;
		nextPosition.y = trackMe.position.y + velocity.y;
		return nextPosition;
	}
}
