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
	/// Flat ground, the Trickster at her checkpoint at the origin and the music; no guard.
	/// </summary>
	public static GameObject Flat(string level = "Level 1b") {
		Fresh();
		Application.LoadLevel(level);
		Engine.Frame(0f);
		Level.Ground("Ground", new Vector3(0f, -1f, 0f), new Vector3(100f, 2f, 20f));
		Level.MusicBox();
		return Level.Trickster(Level.Checkpoint(new Vector3(0f, 1f, 0f)).transform);
	}

	/// <summary>
	/// A word bubble with its collider, sprite and text, made before its guard so that it starts
	/// hidden first.
	/// </summary>
	public static Transform Bubble() {
		GameObject bubble = Level.Object("WordBubble", Vector3.zero);
		Level.Box(Level.Object("Collider", Vector3.zero, bubble.transform), new Vector3(1f, 1f, 1f), true);
		Level.Object("WordBubbleSprite", Vector3.zero, bubble.transform).AddComponent<Renderer>();
		Level.Object("TextMesh", Vector3.zero, bubble.transform).AddComponent<Renderer>();
		bubble.AddComponent<WordBubble>();
		return bubble.transform;
	}

	public static bool Shown(Transform bubble) {
		return bubble.FindChild("WordBubbleSprite").renderer.enabled;
	}

	/// <summary>
	/// A parent with the given tag and touch trigger children that hand contacts to it.
	/// </summary>
	public static GameObject Parented(string tag, Vector3 position, Vector3 size, params string[] children) {
		GameObject parent = Level.Object(tag, position);
		parent.tag = tag;
		foreach (string child in children) {
			Level.Box(Level.Object(child, position, parent.transform), size, true);
			parent.transform.FindChild(child).gameObject.AddComponent<SendCollisionToParent>();
		}
		return parent;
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
