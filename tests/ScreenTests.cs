/*
 * Drives the camera, cutscene, pause screen, controls text, hints and title menu with scripted
 * input and simulated time, then checks positions, sizes, flags and clips. Each test builds its
 * scene with the Play and Level helpers, sets Input axes, keys or buttons, and advances time with
 * Engine.Run, Engine.Frame, Play.Press or Play.Axis before asserting on component state. Steps
 * inside a test depend on what came before, since each later check starts from where the previous
 * input left her and the camera. QuitWatch turns OnApplicationQuit into a flag the pause test can
 * read.
 */
using UnityEngine;
using Xunit;

public class ScreenTests {

	/// <summary>
	/// Records whether the quit message reached the scene, so the pause test can tell whether a
	/// Quit press actually quit.
	/// </summary>
	class QuitWatch : MonoBehaviour {
		public bool quit;

		void OnApplicationQuit() {
			quit = true;
		}
	}

	/// <summary>
	/// Follows one run: easing and velocity lead while moving, vertical look, then a zoom in and
	/// out through StartOffset.
	/// </summary>
	[Fact]
	public void CameraEasesAfterHerLeadsByHerVelocityAndMovesABackgroundByItsParallax() {
		GameObject trickster = Play.Level1b();
		Transform cam = GameObject.Find("Main Camera").transform;
		// The backdrop is a child of the camera so the Background component on the camera can move
		// and scale it; later asserts expect its x at half the camera x.
		Transform backdrop = Level.Object("Background", new Vector3(0f, 1f, 5f), cam).transform;
		cam.gameObject.AddComponent<Background>().parallaxFractionX = 0.5f;
		Engine.Frame();
		Input.SetAxis("Horizontal", 1f);
		Engine.Run(1f);
		float x = trickster.transform.position.x;
		// After 1 s of full right input the camera has passed x 1 but still lags behind her, which
		// is the easing.
		Assert.True(cam.position.x > 1f && cam.position.x < x);
		Engine.Run(2f);
		// After 3 s the camera settles 0.6 ahead of her. With parallaxFractionX 0.5 the backdrop
		// sits at half the camera x, so a camera at 20 puts it at 10.
		Assert.Equal(trickster.transform.position.x + 0.6f, cam.position.x, 1);
		Assert.Equal(cam.position.x / 2f, backdrop.position.x, 1);
		Input.SetAxis("Horizontal", 0f);
		Engine.Run(3f);
		// Once input is released the lead falls away and the camera centres on her again.
		Assert.Equal(trickster.transform.position.x, cam.position.x, 1);

		// A look distance of 0.3 with CamVertical held is expected to lift the camera more than 2
		// above her within 3 s.
		cam.GetComponent<Cam>().lookDistanceY = 0.3f;
		Input.SetAxis("CamVertical", 1f);
		Engine.Run(3f);
		Assert.True(cam.position.y > trickster.transform.position.y + 2f);
		Input.SetAxis("CamVertical", 0f);

		// The expected size of 28 is the resting size of 14 (checked on the zoom back out) plus
		// the 14 passed here. The backdrop x scale follows the zoom, 28 / 14 = 2.
		cam.GetComponent<Cam>().StartOffset("in", Vector3.zero, 14f, 0f, 0.5f, 1f);
		Engine.Run(1f);
		Assert.Equal(28f, cam.camera.orthographicSize);
		Assert.Equal(2f, backdrop.localScale.x, 3);
		// Passing 0 for the same argument brings the size back to the resting 14.
		cam.GetComponent<Cam>().StartOffset("out", Vector3.zero, 0f, 0f, 0.5f, 1f);
		Engine.Run(1f);
		Assert.Equal(14f, cam.camera.orthographicSize);
	}

	/// <summary>
	/// A touch trigger at x 4 starts a camera tour; control must come back when it ends, and it
	/// must not play a second time.
	/// </summary>
	[Fact]
	public void CameraTourTakesControlVisitsItsTargetsAndGivesControlBackOnce() {
		GameObject trickster = Play.Level1b();
		Transform cam = GameObject.Find("Main Camera").transform;
		GameObject tour = Play.Parented("Cutscene", new Vector3(4f, 1f, 0f), new Vector3(1f, 4f, 20f), "Touch");
		Cutscene cutscene = tour.AddComponent<Cutscene>();
		// target, pauseTime, interpTime and camAngle are parallel arrays, one entry per stop on
		// the tour. The second stop is a shot at x 20, y 10.
		cutscene.target = new Transform[] { null, Level.Object("Shot", new Vector3(20f, 10f, -10f)).transform };
		cutscene.pauseTime = new float[] { 0.2f, 0.5f };
		cutscene.interpTime = new float[] { 0.5f, 0.5f };
		cutscene.camAngle = new float[] { 0f, 20f };
		Input.SetAxis("Horizontal", 1f);
		// Running right for 0.7 s brings her into the trigger, and both her motor and the camera
		// follow are switched off.
		Engine.Run(0.7f);
		Assert.False(trickster.GetComponent<CharacterMotor>().canControl);
		Assert.False(cam.GetComponent<Cam>().canFollow);
		Engine.Run(0.8f);
		// At 1.5 s the camera is at the shot's x and y with size 20.
		Assert.Equal(20f, cam.position.x, 2);
		Assert.Equal(10f, cam.position.y, 2);
		Assert.Equal(20f, cam.camera.orthographicSize, 2);
		// After one more second both controls are back and the size has returned to 14.
		Engine.Run(1f);
		Assert.True(trickster.GetComponent<CharacterMotor>().canControl);
		Assert.Equal(14f, cam.camera.orthographicSize, 2);
		Assert.True(cam.GetComponent<Cam>().canFollow);

		// She walks out of the trigger and back through it, and control stays with her, so the
		// tour ran only once.
		Play.Axis("Horizontal", -1f, 1.5f);
		Play.Axis("Horizontal", 1f, 1f);
		Assert.True(trickster.GetComponent<CharacterMotor>().canControl);
	}

	/// <summary>
	/// Pausing freezes time and her movement, dims the ambient light, stops music and shows the
	/// keyboard screen; quitting works only while paused.
	/// </summary>
	[Fact]
	public void PauseStopsTimeDimsTheLightPausesTheMusicAndShowsTheScreenForTheInput() {
		GameObject trickster = Play.Level1b();
		Transform cam = GameObject.Find("Main Camera").transform;
		// Both screens get a Renderer and a PauseScreen. The later cam.FindChild calls expect to
		// find them under the camera.
		foreach (string name in new string[] { "PauseScreenController", "PauseScreenKeyboard" }) {
			GameObject screen = Level.Object(name, Vector3.zero);
			screen.AddComponent<Renderer>();
			screen.AddComponent<PauseScreen>();
		}
		QuitWatch watch = Level.Object("Watch", Vector3.zero).AddComponent<QuitWatch>();
		Color light = new Color(0.5f, 0.6f, 0.1f, 1f);
		RenderSettings.ambientLight = light;
		Engine.Run(0.5f);
		Assert.Equal(light, RenderSettings.ambientLight);
		Renderer keyboard = cam.FindChild("PauseScreenKeyboard").renderer;
		Assert.False(keyboard.enabled);
		// A Quit press while unpaused must not quit.
		Play.Press("Quit");
		Assert.False(watch.quit);
		Play.Press("Pause");
		Assert.True(Global.paused);
		Assert.Equal(0f, Time.timeScale);
		// The dimmed colour matches each channel of (0.5, 0.6, 0.1) lowered by 0.2, with blue
		// stopping at 0.
		Assert.Equal(new Color(0.3f, 0.4f, 0f, 1f), RenderSettings.ambientLight);
		Assert.False(GameObject.Find("MusicTrack0").GetComponent<AudioSource>().isPlaying);
		// No controller is set up in this test, so only the keyboard screen is shown.
		Assert.True(keyboard.enabled);
		Assert.False(cam.FindChild("PauseScreenController").renderer.enabled);
		Vector3 where = trickster.transform.position;
		// Half a second of right input while paused leaves her position unchanged.
		Play.Axis("Horizontal", 1f, 0.5f);
		Assert.Equal(where, trickster.transform.position);

		// At size 28 the screen doubles its x scale (28 / 14) and is placed at the camera's x and
		// y with z -19.
		cam.camera.orthographicSize = 28f;
		Engine.Frame();
		Assert.Equal(2f, keyboard.transform.localScale.x);
		Assert.Equal(new Vector3(cam.position.x, cam.position.y, -19f), keyboard.transform.position);

		// Unpausing restores time scale, light and music and hides the screen.
		Play.Press("Pause");
		Assert.False(Global.paused);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(light, RenderSettings.ambientLight);
		Assert.True(GameObject.Find("MusicTrack0").GetComponent<AudioSource>().isPlaying);
		Assert.False(keyboard.enabled);

		// Pausing again and then pressing Quit does quit.
		Play.Press("Pause");
		Play.Press("Quit");
		Assert.True(watch.quit);
	}

	/// <summary>
	/// GUI.lastLabel is empty before a pause, holds the controls text while paused, and is empty
	/// again after the second press.
	/// </summary>
	[Fact]
	public void ControlsTextShowsOnPauseAndHidesOnTheNext() {
		Play.Level1b();
		Level.Object("GUI", Vector3.zero).AddComponent<GUIScript>();
		Engine.Frame();
		Assert.Equal("", GUI.lastLabel);
		Play.Press("Pause");
		Assert.Contains("Press A to jump", GUI.lastLabel);
		Play.Press("Pause");
		Assert.Equal("", GUI.lastLabel);
	}

	/// <summary>
	/// The hint trigger spans x 3 to 5 and holds one renderer for each input type.
	/// </summary>
	[Fact]
	public void HintShowsAfterWaitTimeInsideForTheInputTypeAndHidesOnLeaving() {
		GameObject trickster = Play.Level1b();
		GameObject hint = Play.Parented("Hint", new Vector3(4f, 1f, 0f), new Vector3(2f, 4f, 20f), "Touch");
		foreach (string name in new string[] { "KeyboardHint", "ControllerHint", "NeutralHint" }) {
			Level.Object(name, Vector3.zero, hint.transform).AddComponent<Renderer>();
		}
		Hint script = hint.AddComponent<Hint>();
		script.ignoreController = false;
		// She is placed inside the trigger. Nothing shows at 0.5 s, and the keyboard hint shows by
		// 1.1 s, so the wait ends between those times.
		trickster.transform.position = new Vector3(4f, 1f, 0f);
		Engine.Run(0.5f);
		Assert.False(hint.transform.FindChild("KeyboardHint").renderer.enabled);
		Engine.Run(0.6f);
		Assert.True(hint.transform.FindChild("KeyboardHint").renderer.enabled);
		// Connecting pad 0 swaps the keyboard hint for the controller hint on the next frame.
		XInputDotNetPure.GamePad.connected[0] = true;
		Engine.Frame();
		Assert.True(hint.transform.FindChild("ControllerHint").renderer.enabled);
		Assert.False(hint.transform.FindChild("KeyboardHint").renderer.enabled);
		// With ignoreController set, the neutral hint replaces the controller one.
		script.ignoreController = true;
		Engine.Frame();
		Assert.True(hint.transform.FindChild("NeutralHint").renderer.enabled);
		// One second of running right takes her out of the trigger, and the hint hides.
		Play.Axis("Horizontal", 1f, 1f);
		Assert.False(hint.transform.FindChild("NeutralHint").renderer.enabled);
	}

	/// <summary>
	/// Builds the main menu by hand: a fading camera, a title sprite with Idle and Glow clips, and
	/// the menu controller with three prompt texts.
	/// </summary>
	[Fact]
	public void TitleShowsThePromptThenStartFadesGlowsAndLoadsStartScene() {
		Play.Fresh();
		Application.LoadLevel("MainMenu");
		Engine.Frame(0f);
		GameObject cam = Level.Object("Main Camera", Vector3.zero);
		CameraFade fade = cam.AddComponent<CameraFade>();
		Level.Sprite(Level.Object("Title", Vector3.zero), "Idle", "Glow");
		GameObject menu = Level.Object("Menu", Vector3.zero);
		menu.AddComponent<AudioSource>();
		MainMenuController controller = menu.AddComponent<MainMenuController>();
		controller.ignoreController = false;
		controller.controllerInText = Level.Object("In", Vector3.zero).transform;
		controller.controllerOutText = Level.Object("Out", Vector3.zero).transform;
		controller.neutralText = Level.Object("Neutral", Vector3.zero).transform;
		foreach (Transform text in new Transform[] { controller.controllerInText, controller.controllerOutText, controller.neutralText }) {
			// All three prompts start hidden, so any that shows was turned on by the controller.
			text.gameObject.AddComponent<Renderer>().enabled = false;
		}
		// Space is held and then released, and 1.1 s later the menu audio still has not played;
		// the prompt for no controller is showing.
		Input.SetKey("space", true);
		Engine.Run(1f);
		Input.SetKey("space", false);
		Engine.Run(1.1f);
		Assert.True(controller.controllerOutText.renderer.enabled);
		Assert.False(menu.GetComponent<AudioSource>().isPlaying);
		// Marking a controller as plugged in switches the prompt to the controller text on the
		// next frame.
		Global.controllerIn = true;
		Engine.Frame();
		Assert.True(controller.controllerInText.renderer.enabled);

		// Button 7 starts the game: the audio plays, the prompt hides and the title switches to
		// Glow.
		Input.SetKey("joystick button 7", true);
		Engine.Frame();
		Assert.True(menu.GetComponent<AudioSource>().isPlaying);
		Assert.False(controller.controllerInText.renderer.enabled);
		Assert.Equal("Glow", Play.Clip(GameObject.Find("Title")));
		Engine.Run(2f);
		// Two seconds in, the fade is half way (alpha 0.5) and the menu level is still loaded. By
		// 4.1 s the screen is black and StartScene is loaded.
		Assert.Equal(0.5f, fade.currentColor.a, 1);
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Engine.Run(2.1f);
		Assert.Equal(Color.black, fade.currentColor);
		Assert.Equal("StartScene", Application.loadedLevelName);
	}
}
