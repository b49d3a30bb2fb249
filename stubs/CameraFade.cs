// Stand-in for the CameraFade script: its overlay colour goes from clear to the requested colour
// over the fade's duration, readable as currentColor; nothing is drawn.
using UnityEngine;

public class CameraFade : MonoBehaviour {
	Color target = new Color(0f, 0f, 0f, 0f);
	float startTime;
	float duration;

	public Color currentColor {
		get {
			float t = duration > 0f ? (Time.time - startTime) / duration : 1f;
			return Color.Lerp(new Color(target.r, target.g, target.b, 0f), target, t);
		}
	}

	public void StartFade(Color newScreenOverlayColor, float fadeDuration) {
		target = newScreenOverlayColor;
		startTime = Time.time;
		duration = fadeDuration;
	}
}
