// Stand-in for the CameraFade script: its overlay colour goes from the colour reached so far (clear
// at first) to the requested colour over the fade's duration, readable as currentColor; nothing is
// drawn.
using UnityEngine;

public class CameraFade : MonoBehaviour {
	Color from = new Color(0f, 0f, 0f, 0f);
	Color target = new Color(0f, 0f, 0f, 0f);
	float startTime;
	float duration;

	public Color currentColor {
		get {
			float t = duration > 0f ? (Time.time - startTime) / duration : 1f;
			return Color.Lerp(from, target, t);
		}
	}

	public void StartFade(Color newScreenOverlayColor, float fadeDuration) {
		from = currentColor;
		target = newScreenOverlayColor;
		startTime = Time.time;
		duration = fadeDuration;
	}
}
