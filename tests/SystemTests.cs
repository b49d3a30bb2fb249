/*
 * Checks game metrics, time counted in the start scene, and gamepad detection and rumble. The
 * first test runs inside a temporary working folder, so the metrics file written on quit can be
 * found there. The folder is removed in a finally block even when an assert fails. The gamepad
 * test drives the XInputDotNetPure pad state and joystick names by hand.
 */
using System.IO;
using UnityEngine;
using XInputDotNetPure;
using Xunit;

public class SystemTests {

	[Fact]
	public void MetricsAddUpPlayAndFormTimesAndAreWrittenOnQuit() {
		string folder = Directory.CreateTempSubdirectory().FullName;
		string working = Directory.GetCurrentDirectory();
		// The working folder is switched before the level loads, so a metrics file written on quit
		// lands inside the temporary folder.
		Directory.SetCurrentDirectory(folder);
		try {
			GameObject trickster = Play.Level1b();
			Engine.Run(1f);
			Play.Press("Shiftshape");
			Engine.Run(0.46f);
			// One second as fox plus about half a second as spider gives 1.5 s played, checked to
			// two decimals.
			Assert.Equal(1.5f, Global.timePlayed, 2);
			Assert.Equal(1f, Global.timeAsFox, 2);
			Assert.Equal(0.5f, Global.timeAsSpider, 2);
			Application.Quit();
			Engine.Frame();
			// Exactly one metrics file must exist after the quit frame, and it must hold the
			// spider time.
			string[] files = Directory.GetFiles(folder, "Assets\\Metrics\\Metrics_*.txt");
			Assert.Single(files);
			Assert.Contains("Time as spider: " + Global.timeAsSpider, File.ReadAllText(files[0]));
		}
		finally {
			// Restores the working folder before deleting the temporary one.
			Directory.SetCurrentDirectory(working);
			Directory.Delete(folder, true);
		}
	}

	[Fact]
	public void MetricsCountOnlyTotalTimeInStartScene() {
		Play.Fresh();
		Application.LoadLevel("StartScene");
		Engine.Frame(0f);
		Level.Object("Metrics", Vector3.zero).AddComponent<Metrics>();
		Engine.Run(1f);
		Assert.Equal(1f, Global.totalTime, 2);
		Assert.Equal(0f, Global.timePlayed);
	}

	[Fact]
	public void GamepadPluggedInIsMarkedAndRumblesForTheRequestedTime() {
		Play.Fresh();
		Level.Object("GamepadCheck", Vector3.zero).AddComponent<GamepadCheck>();
		GameObject vibrate = Level.Object("Vibrate", Vector3.zero);
		vibrate.AddComponent<Vibrate>();
		Engine.Run(0.1f);
		Assert.False(Global.controllerIn);
		// Pad slot 1 and a joystick name together mark a controller as plugged in. That triggers a
		// 0.5 left motor rumble, which is off again 0.6 s later.
		GamePad.connected[1] = true;
		Input.joystickNames = new string[] { "Controller (XBOX 360 For Windows)" };
		Engine.Frame();
		Assert.True(Global.controllerIn);
		Assert.Equal(0.5f, GamePad.leftMotor[1]);
		Engine.Run(0.6f);
		Assert.Equal(0f, GamePad.leftMotor[1]);

		// With these arguments the left motor runs at 1 and the right at 0, and it is still
		// running after 0.9 s. A quit stops it on the next frame.
		Vibrate.StartVibration(2f, -1f, 0f);
		Engine.Frame();
		Assert.Equal(1f, GamePad.leftMotor[1]);
		Assert.Equal(0f, GamePad.rightMotor[1]);
		Engine.Run(0.9f);
		Assert.Equal(1f, GamePad.leftMotor[1]);
		Application.Quit();
		Engine.Frame();
		Assert.Equal(0f, GamePad.leftMotor[1]);

		// Removing both the pad and the joystick name clears the plugged-in flag.
		GamePad.connected[1] = false;
		Input.joystickNames = new string[0];
		Engine.Frame();
		Assert.False(Global.controllerIn);
	}
}
