/*
 * Fades the scene's ambient light to a target colour after a delay, and advances only while the
 * game is not paused. SetAmbientLight captures the start colour and timings, Wait holds until the
 * pause has elapsed, and Tween then blends each channel by the elapsed fraction of the duration.
 */
using UnityEngine;

public class Ambient : MonoBehaviour {

	Color endColor;
	Color startColor;
	float length;
	float headstart;

	bool waiting;
	bool tweening;
	float startTime;

	void Start () {
	
	}

	void Update () {
		print(Time.time);
		if (!Global.paused) {
			if (waiting) {
				Wait();
			} else if (tweening) {
				Tween();
			}
		}
	}

	public void SetAmbientLight(Color color, float duration, float pause) {
		tweening = false;
		// The start colour is read at call time, so a call made mid-fade continues from the colour
		// the previous fade reached.
		startColor = RenderSettings.ambientLight;
		endColor = color;
		length = duration;
		headstart = pause;
		StartWait();
	}

	void StartWait() {
		startTime = Time.time;
		waiting = true;
	}

	void StartTween() {
		startTime = Time.time;
		waiting = false;
		tweening = true;
	}

	void Wait () {
		float t = (Time.time - startTime) / headstart;
		if (t >= 1) {
			StartTween();
		}
	}

	void Tween() {
		float t = (Time.time - startTime) / length;
		// Clamping holds the end colour, and tweening stays set, so that colour is written again
		// every frame afterwards.
		if (t >= 1) {
			t = 1;
		}
		float r = Mathf.Lerp(startColor.r, endColor.r, t);
		float g = Mathf.Lerp(startColor.g, endColor.g, t);
		float b = Mathf.Lerp(startColor.b, endColor.b, t);
		float a = Mathf.Lerp(startColor.a, endColor.a, t);
		Color tempColor = new Color(r, g, b, a);
		RenderSettings.ambientLight = tempColor;
	}
}
