using UnityEngine;

/// <summary>
/// Test helpers: a fresh engine and game state, and input held for a while.
/// </summary>
public static class Play {

	public static void Fresh() {
		Engine.Reset();
		Application.levels = Level.scenes;
		Global.paused = false;
		Global.controllerIn = false;
		Global.totalTime = Global.timePlayed = Global.numDeaths = 0f;
		Global.timeAsFox = Global.timeAsSpider = Global.timeAsRaven = 0f;
		Vibrate.lowFreq = Vibrate.highFreq = Vibrate.duration = Vibrate.startTime = 0f;
	}

	public static GameObject Level1b() {
		Fresh();
		return Level.Build();
	}

	/// <summary>
	/// Presses a button for one frame and lets it go.
	/// </summary>
	public static void Press(string button) {
		Input.SetButton(button, true);
		Engine.Frame();
		Input.SetButton(button, false);
		Engine.Frame();
	}

	public static void Axis(string axis, float value, float seconds) {
		Input.SetAxis(axis, value);
		Engine.Run(seconds);
		Input.SetAxis(axis, 0f);
	}

	public static string Clip(GameObject go) {
		tk2dAnimatedSprite sprite = go.GetComponent<tk2dAnimatedSprite>();
		return sprite.CurrentClip == null ? null : sprite.CurrentClip.name;
	}

	public static string Clip(GameObject trickster, string form) {
		return Clip(trickster.transform.FindChild(form).gameObject);
	}
}
