/*
 * Runs the opening cutscene and its two skips, the level end with its fade and printed metrics,
 * the exit gate, and the end volume through the credits back to the menu. Opening builds a camera
 * with five hidden texts, hills with a tree, a cutscene trigger at x -20 and one guard. It
 * shortens every wait and pan so each stage can be checked at a known time.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class SceneTests {

	/// <summary>
	/// These are camera children for the cutscene texts, checked by index 0 to 4.
	/// </summary>
	static readonly string[] texts = { "FirstText", "SecondText", "ThirdText", "FourthText", "FifthText" };

	static bool Shown(Transform cam, int text) {
		return cam.FindChild(texts[text]).renderer.enabled;
	}

	static FirstScene Opening(out GameObject trickster, out Transform cam) {
		trickster = Play.Flat("StartScene");
		cam = Level.Object("Main Camera", new Vector3(0f, 20f, -10f)).transform;
		cam.gameObject.AddComponent<Camera>().orthographicSize = 14f;
		cam.gameObject.AddComponent<CameraFade>();
		cam.gameObject.AddComponent<AudioSource>();
		cam.gameObject.AddComponent<Pause>();
		foreach (string text in texts) {
			Level.Object(text, cam.position, cam).AddComponent<Renderer>().enabled = false;
		}
		Transform hills = Level.Object("RollingHills", new Vector3(0f, 5f, 0f)).transform;
		Level.Object("TreeSprite", new Vector3(30f, 5f, 0f), hills);
		GameObject opening = Play.Parented("Cutscene", new Vector3(-20f, 1f, 0f), new Vector3(1f, 4f, 20f), "Touch");
		FirstScene scene = opening.AddComponent<FirstScene>();
		// With a 0.1 s first wait and a 0.3 s pan down, the camera is at panDownCamEnd by the 0.5
		// s check.
		scene.initialWaitTime = scene.secondWaitTime = scene.thirdWaitTime = scene.fourthWaitTime = 0.1f;
		scene.panDownTime = scene.panRightTime = scene.panTreeTime = scene.panTricksterTime = scene.fifthWaitTime = 0.3f;
		scene.fourthWaitTime = 0.3f;
		scene.finalFadeTime = 0.2f;
		scene.panDownCamEnd = new Vector3(0f, 10f, -10f);
		scene.panRightCamEnd = new Vector3(20f, 10f, -10f);
		scene.panTreeCamEnd = new Vector3(30f, 8f, -10f);
		scene.hillsMaxOffset = new Vector3(-4f, 0f, 0f);
		// The final camera sits at her position plus this offset, checked once control returns.
		scene.tricksterOffset = new Vector3(0f, 2f, -10f);
		Guard guard = Level.Guard(new Vector3(20f, 1f, 0f));
		guard.desire = "none";
		scene.guards = new GameObject[] { guard.gameObject };
		return scene;
	}

	[Fact]
	public void OpeningPansWithItsTextsHandsOverControlAndLoadsTheFirstLevel() {
		GameObject trickster;
		Transform cam;
		Opening(out trickster, out cam);
		Transform hills = GameObject.Find("RollingHills").transform;
		Engine.Run(0.2f);
		Assert.False(trickster.GetComponent<CharacterMotor>().canControl);
		Assert.True(Shown(cam, 0));
		Engine.Run(0.3f);
		Assert.Equal(new Vector3(0f, 10f, -10f), cam.position);
		Assert.False(Shown(cam, 0));
		// At 0.75 s the hills ride with the camera as it pans right. At 1.4 s the camera is on the
		// tree and the hills are let go.
		Engine.Run(0.25f);
		Assert.True(Shown(cam, 1));
		Assert.Equal(cam, hills.parent);
		Assert.True(cam.position.x > 5f && hills.position.x < cam.position.x);
		Engine.Run(0.65f);
		Assert.True(Shown(cam, 3));
		Assert.False(Shown(cam, 2));
		Assert.Equal(new Vector3(30f, 8f, -10f), cam.position);
		Assert.Null(hills.parent);
		// By 2.1 s she has control, the camera has zoomed from 14 to 5 on her, the guard is
		// removed and track 1 plays. At 3.1 s Level 1b is loaded.
		Engine.Run(0.7f);
		Assert.True(trickster.GetComponent<CharacterMotor>().canControl);
		Assert.True(Shown(cam, 4));
		Assert.Equal(trickster.transform.position + new Vector3(0f, 2f, -10f), cam.position);
		Assert.Equal(5f, cam.camera.orthographicSize, 3);
		Assert.Null(GameObject.Find("Guard"));
		Assert.True(GameObject.Find("MusicTrack1").GetComponent<AudioSource>().volume > 0f);
		Engine.Run(1f);
		Assert.Equal("Level 1b", Application.loadedLevelName);
	}

	[Fact]
	public void SkipOnlyWhilePausedAndTouchingTheTriggerEndTheOpening() {
		GameObject trickster;
		Transform cam;
		Opening(out trickster, out cam);
		Engine.Run(0.3f);
		// Skip does nothing while unpaused, and the fade alpha stays 0. While paused, it hides the
		// text, unpauses and starts the fade, which loads the level within 0.2 s.
		Play.Press("Skip");
		Assert.Equal(0f, cam.GetComponent<CameraFade>().currentColor.a);
		Play.Press("Pause");
		Assert.False(Shown(cam, 0));
		Play.Press("Skip");
		Assert.False(Global.paused);
		Assert.Equal(0.1f, cam.GetComponent<CameraFade>().currentColor.a, 2);
		Engine.Run(0.2f);
		Assert.Equal("Level 1b", Application.loadedLevelName);

		Opening(out trickster, out cam);
		Engine.Run(0.3f);
		// In the second case, moving her onto the trigger at x -20 also ends the opening.
		trickster.transform.position = new Vector3(-20f, 1f, 0f);
		Engine.Run(0.3f);
		Assert.Equal("Level 1b", Application.loadedLevelName);
	}

	[Fact]
	public void LevelEndFadesPrintsTheMetricsAndLoadsItsTargetHalfwayThroughTheFade() {
		GameObject trickster = Play.Flat();
		CameraFade fade = Level.Camera(trickster.transform).GetComponent<CameraFade>();
		GameObject exit = Level.Object("LevelEnd", new Vector3(3f, 1f, 0f));
		Level.Box(exit, new Vector3(1f, 4f, 20f), true);
		exit.AddComponent<LevelEnd>().target = "Level 2";
		Level.Object("Metrics", Vector3.zero).AddComponent<Metrics>();
		StringWriter output = new StringWriter();
		TextWriter console = System.Console.Out;
		// Console output is caught to read the metrics and restored in finally, so a failing
		// assert does not leave it redirected.
		System.Console.SetOut(output);
		try {
			// Panic first gives one death to print. Walking right for 1 s reaches the exit at x 3
			// and starts the fade, but the level loads only after more frames.
			Play.Press("Panic");
			Play.Axis("Horizontal", 1f, 1f);
			Assert.Equal("Level 1b", Application.loadedLevelName);
			Assert.True(fade.currentColor.a > 0f);
			for (int i = 0; i < 30 && Application.loadedLevelName == "Level 1b"; i++) {
				Engine.Frame();
			}
		}
		finally {
			System.Console.SetOut(console);
		}
		Assert.Equal("Level 2", Application.loadedLevelName);
		Assert.Contains("Finished Level: Level 1b", output.ToString());
		Assert.Contains("Number of deaths: 1", output.ToString());
		// A new Trickster in Level 2 restarts the per-level timers and deaths, while the total
		// time keeps the earlier play.
		Level.Trickster(Level.Checkpoint(Vector3.zero).transform);
		Engine.Frame();
		Assert.True(Global.timePlayed < 0.05f && Global.timeAsFox < 0.05f);
		Assert.Equal(0f, Global.numDeaths);
		Assert.True(Global.totalTime > 1f);
	}

	[Fact]
	public void ExitGateLoadsTheNextSceneAndFromLevel4TheFirst() {
		foreach (string level in new string[] { "Level 2", "Level 4" }) {
			GameObject trickster = Play.Flat(level);
			GameObject gate = Level.Object("ExitGate", new Vector3(3f, 1f, 0f));
			Level.Box(gate, new Vector3(1f, 4f, 20f));
			gate.AddComponent<ExitGate>();
			Play.Axis("Horizontal", 1f, 1f);
			// Level 2 leads to Level 4, and Level 4 leads to MainMenu.
			Assert.Equal(level == "Level 2" ? "Level 4" : "MainMenu", Application.loadedLevelName);
		}
	}

	[Fact]
	public void EndVolumeFliesHerIntoEndSceneWhichRollsTheCreditsAndReturnsToTheMenu() {
		GameObject trickster = Play.Flat("Boss");
		Transform cam = Level.Camera(trickster.transform).transform;
		Level.Object("Metrics", Vector3.zero).AddComponent<Metrics>();
		TriggerVolume end = Level.Object("End", new Vector3(3f, 1f, 0f)).AddComponent<TriggerVolume>();
		Level.Box(end.gameObject, new Vector3(1f, 4f, 20f), true);
		end.endGame = true;
		end.interval = 1f;
		// A short step left, then right into the end volume at x 3, turns her into the raven
		// facing right. She loses control and can no longer die.
		Play.Axis("Horizontal", -1f, 0.1f);
		Play.Axis("Horizontal", 1f, 0.8f);
		Assert.Equal(Global.RAVEN, trickster.GetComponent<Shiftshape>().form);
		Assert.True(trickster.GetComponent<Trickster>().faceRight);
		Assert.True(trickster.transform.FindChild("RavenForm").localScale.x < 0f);
		Assert.False(trickster.GetComponent<CharacterMotor>().canControl);
		Assert.False(trickster.GetComponent<Trickster>().canDie);
		Engine.Run(1f);
		// One second later EndScene is loaded under a black fade, with her and the camera carried
		// over and the ground gone.
		Assert.Equal("EndScene", Application.loadedLevelName);
		Assert.Equal(Color.black, cam.GetComponent<CameraFade>().currentColor);
		Assert.NotNull(GameObject.Find("Trickster"));
		Assert.NotNull(GameObject.Find("Main Camera"));
		Assert.Null(GameObject.Find("Ground"));

		Level.Object("Sun", Vector3.zero).AddComponent<Renderer>().enabled = false;
		Level.Object("RollingHills", new Vector3(0f, -20f, 0f));
		Light sunlight = Level.Object("Sunlight", Vector3.zero).AddComponent<Light>();
		GameObject credits = Level.Object("EndCredits", Vector3.zero);
		credits.AddComponent<Renderer>().enabled = false;
		Level.Sprite(credits, "Credits");
		EndScene ending = Level.Object("EndScene", Vector3.zero).AddComponent<EndScene>();
		ending.blueSky = new Color(0.2f, 0.4f, 1f);
		ending.greenHills = new Color(0.1f, 0.8f, 0.2f);
		// Times in the end scene add up as follows: the fade is half gone at 1.5 s and clear at
		// 4.0, and the zoom passes 100 at 12.6. The sun shows at 13.7, and the sky, sunlight,
		// track 8 and credits are up at 20.8. It is black again at 66.8 and MainMenu loads at
		// 69.8.
		Engine.Run(1.5f, 0.1f);
		Assert.InRange(cam.GetComponent<CameraFade>().currentColor.a, 0.3f, 0.7f);
		Engine.Run(2.5f, 0.1f);
		Assert.Equal(0f, cam.GetComponent<CameraFade>().currentColor.a);
		Engine.Run(8.6f, 0.1f);
		Assert.True(cam.camera.orthographicSize > 100f);
		Engine.Run(1.1f, 0.1f);
		Assert.True(GameObject.Find("Sun").GetComponent<Renderer>().enabled);
		Engine.Run(7.1f, 0.1f);
		Assert.Equal(0.4f, cam.camera.backgroundColor.g, 1);
		Assert.Equal(0.8f, sunlight.color.g, 1);
		Assert.Equal(1f, GameObject.Find("MusicTrack8").GetComponent<AudioSource>().volume);
		Assert.True(credits.GetComponent<Renderer>().enabled);
		Assert.Equal("Credits", Play.Clip(credits));
		Engine.Run(46f, 0.1f);
		Assert.Equal(Color.black, cam.GetComponent<CameraFade>().currentColor);
		Engine.Run(3f, 0.1f);
		Assert.Equal("MainMenu", Application.loadedLevelName);
		// One frame after MainMenu loads, the carried-over Trickster, camera and music are gone.
		Engine.Frame();
		Assert.Null(GameObject.Find("Trickster"));
		Assert.Null(GameObject.Find("Main Camera"));
		Assert.Null(GameObject.Find("MusicBox"));
		Assert.Null(GameObject.Find("MusicTrack0"));
	}
}
