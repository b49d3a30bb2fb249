/*
 * Checks the spider-only moves: climbing a SpiderWall between its bottom and top points, crossing
 * a SpiderBridge between its two sensors, and that a fox cannot start the bridge. Place moves a
 * named child of a built object, and BecomeSpider puts her at a point and shifts her. Bridge
 * builds a fresh level holding a bridge and returns both it and her. Each crossing is checked by
 * position at set times, her control flag, the sound clip and the spider pose.
 */
using UnityEngine;
using Xunit;

public class SpiderTests {

	static void Place(GameObject parent, string child, Vector3 position) {
		parent.transform.FindChild(child).position = position;
	}

	/// <summary>
	/// Waits 0.2 s before the shift and 0.3 s after it, so she is a settled spider when the
	/// interaction starts.
	/// </summary>
	static void BecomeSpider(GameObject trickster, Vector3 position) {
		trickster.transform.position = position;
		Engine.Run(0.2f);
		Play.Press("Shiftshape");
		Engine.Run(0.3f);
	}

	[Fact]
	public void SpiderClimbsTheWallToItsOtherEndWithoutControlAndEndsUpright() {
		GameObject trickster = Play.Flat();
		// The cliff spans x 5 to 9 and its top is at y 3 + 6 / 2 = 6. SW_top at (7, 7) sits above
		// it, and SW_bottom is at her start point.
		Level.Ground("Cliff", new Vector3(7f, 3f, 0f), new Vector3(4f, 6f, 20f));
		GameObject wall = Play.Parented("SpiderWall", new Vector3(5f, 3f, 0f), new Vector3(1f, 2f, 20f), "SW_bottom", "SW_top");
		Place(wall, "SW_bottom", new Vector3(4.2f, 1f, 0f));
		Place(wall, "SW_top", new Vector3(7f, 7f, 0f));
		Level.Object("ClimbPointHolder", Vector3.zero, wall.transform);
		SpiderWall climb = wall.AddComponent<SpiderWall>();
		climb.climbTime = 1f;
		climb.vibration = new Vector3(0.3f, 0.3f, 0.2f);
		Transform spider = trickster.transform.FindChild("SpiderForm");
		BecomeSpider(trickster, new Vector3(4.2f, 1f, 0f));
		// Interacting starts the climb: control is taken away, the Climb sound is set and the
		// climb clip plays.
		Play.Press("Interact");
		Assert.False(trickster.GetComponent<CharacterMotor>().canControl);
		Assert.Equal("Climb", trickster.GetComponent<AudioSource>().clip.name);
		Assert.Equal("SpiderClimb", Play.Clip(trickster, "SpiderForm"));
		Engine.Run(0.4f);
		Assert.True(trickster.transform.position.x > 4.5f && trickster.transform.position.y > 2f);
		float z = spider.rotation.eulerAngles.z;
		// Part way up she has moved right and up, and the spider is tilted, with z away from 0 and
		// 360.
		Assert.True(z > 1f && z < 359f);
		Engine.Run(0.7f);
		// After 1.1 s (climbTime is 1) she is at the top point's x, above the cliff top, with
		// control back.
		Assert.Equal(7f, trickster.transform.position.x, 3);
		Assert.True(trickster.transform.position.y > 6f);
		Assert.True(trickster.GetComponent<CharacterMotor>().canControl);
		// The expression is how far z is from upright on either side. For example, z 359 gives
		// |179 - 180| = 1, and z 0 gives 0.
		Assert.Equal(0f, Mathf.Abs(Mathf.Abs(spider.rotation.eulerAngles.z - 180f) - 180f), 2);
		// The rumble uses the 0.3 set in vibration and was started after the first second.
		Assert.Equal(0.3f, Vibrate.lowFreq);
		Assert.True(Vibrate.startTime > 1f);
		Engine.Run(0.2f);
		// A second interact at the top runs the climb in reverse: she is between y 4 and 6 after
		// 0.3 s, and back at x 4.2 near the ground by 1.1 s.
		Play.Press("Interact");
		Engine.Run(0.3f);
		Assert.True(trickster.transform.position.y > 4f && trickster.transform.position.y < 6f);
		Engine.Run(0.8f);
		Assert.Equal(4.2f, trickster.transform.position.x, 3);
		Assert.True(trickster.transform.position.y < 1.1f);
	}

	/// <summary>
	/// Sensors sit at x 24 and 32 and spikes at 25 and 31. The 6 wide bridge collider covers 25 to
	/// 31 and starts disabled, and the silk strand starts hidden.
	/// </summary>
	static GameObject Bridge(out GameObject trickster) {
		trickster = Play.Level1b();
		GameObject bridge = Play.Parented("SpiderBridge", new Vector3(28f, 0f, 0f), new Vector3(1f, 2f, 20f), "SensorL", "SensorR");
		Place(bridge, "SensorL", new Vector3(24f, 1f, 0f));
		Place(bridge, "SensorR", new Vector3(32f, 1f, 0f));
		Level.Object("SpikeL", new Vector3(25f, 0.5f, 0f), bridge.transform);
		Level.Object("SpikeR", new Vector3(31f, 0.5f, 0f), bridge.transform);
		Level.Box(Level.Object("Bridge", new Vector3(28f, -0.1f, 0f), bridge.transform), new Vector3(6f, 0.2f, 20f)).enabled = false;
		Level.Object("SilkStrand", new Vector3(28f, 0f, 0f), bridge.transform).AddComponent<Renderer>().enabled = false;
		bridge.AddComponent<SpiderBridge>();
		return bridge;
	}

	[Fact]
	public void SpiderBridgeDragsHerAcrossAndTurnsOnTheBridgeOnce() {
		GameObject trickster;
		GameObject bridge = Bridge(out trickster);
		BecomeSpider(trickster, new Vector3(24f, 1f, 0f));
		// From the left sensor she is dragged across: x 28 at 0.5 s and 32 at 1.1 s, about 8 units
		// in a second. The collider and strand are then on.
		Play.Press("Interact");
		Assert.False(trickster.GetComponent<CharacterMotor>().canControl);
		Assert.Equal("Bridge", trickster.GetComponent<AudioSource>().clip.name);
		Engine.Run(0.5f);
		Assert.Equal(28f, trickster.transform.position.x, 0);
		Engine.Run(0.6f);
		Assert.Equal(32f, trickster.transform.position.x, 3);
		Assert.True(trickster.GetComponent<CharacterMotor>().canControl);
		Assert.True(bridge.transform.FindChild("Bridge").collider.enabled);
		Assert.True(bridge.transform.FindChild("SilkStrand").renderer.enabled);

		// Interacting again at the far sensor does not move her, so the bridge is built only once.
		Play.Press("Interact");
		Engine.Run(0.5f);
		Assert.Equal(32f, trickster.transform.position.x, 1);

		Bridge(out trickster);
		BecomeSpider(trickster, new Vector3(32f, 1f, 0f));
		// A short left tap faces her left before starting from the right sensor in a new scene.
		// She crosses the other way and ends at 24.
		Play.Axis("Horizontal", -1f, 0.1f);
		Play.Press("Interact");
		Engine.Run(0.5f);
		Assert.True(trickster.transform.FindChild("SpiderForm").localScale.x > 0f);
		Engine.Run(0.6f);
		Assert.Equal(24f, trickster.transform.position.x, 3);
	}

	[Fact]
	public void AFoxCannotBuildTheBridge() {
		GameObject trickster;
		Bridge(out trickster);
		// As a fox at the left sensor, Interact leaves her in place with control.
		trickster.transform.position = new Vector3(24f, 1f, 0f);
		Engine.Run(0.2f);
		Play.Press("Interact");
		Engine.Run(1f);
		Assert.Equal(24f, trickster.transform.position.x, 1);
		Assert.True(trickster.GetComponent<CharacterMotor>().canControl);
	}
}
