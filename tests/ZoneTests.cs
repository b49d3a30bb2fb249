/*
 * Checks the trigger zones: woman form, updraft, mite, deadly one-time volumes, pickup, move and
 * fade volumes, camera offsets, interactables, thin platforms and slopes. Zone builds a named
 * object with a box of the given size, the way each volume here is made, and the test then adds
 * the behaviour component. Each test starts from Play.Level1b with her near x 0 and checks her
 * form, position, motor values or the target objects as she enters, stays and leaves.
 */
using UnityEngine;
using Xunit;

public class ZoneTests {

	/// <summary>
	/// Level.Box is called with the true flag, and each test then adds the component that reacts to
	/// her.
	/// </summary>
	static GameObject Zone(string name, Vector3 position, Vector3 size) {
		GameObject zone = Level.Object(name, position);
		Level.Box(zone, size, true);
		return zone;
	}

	[Fact]
	public void WomanFormInTheZoneStandsStillAndEndsAfterWomanTimeOrOnInteract() {
		GameObject trickster = Play.Level1b();
		WomanZone zone = Zone("WomanZone", new Vector3(0f, 1f, 0f), new Vector3(4f, 4f, 20f)).AddComponent<WomanZone>();
		zone.womanTime = 1f;
		// Jump is held so she is in the air, and Interact there leaves her a fox.
		Input.SetButton("Jump", true);
		Engine.Run(0.2f);
		Input.SetButton("Jump", false);
		Play.Press("Interact");
		Assert.Equal(Global.FOX, trickster.GetComponent<Shiftshape>().form);
		Engine.Run(1.5f);
		// Once landed inside the zone, Interact turns her into the woman. Half a second of right
		// input leaves her x at 0.
		Play.Press("Interact");
		Assert.Equal(Global.WOMAN, trickster.GetComponent<Shiftshape>().form);
		Play.Axis("Horizontal", 1f, 0.5f);
		Assert.Equal(0f, trickster.transform.position.x, 2);
		// With womanTime 1, after 0.5 + 0.6 = 1.1 s she is a fox again.
		Engine.Run(0.6f);
		Assert.Equal(Global.FOX, trickster.GetComponent<Shiftshape>().form);

		// With womanTime 0 the form lasts past 2 s and ends only on another interact.
		zone.womanTime = 0f;
		Play.Press("Interact");
		Engine.Run(2f);
		Assert.Equal(Global.WOMAN, trickster.GetComponent<Shiftshape>().form);
		Play.Press("Interact");
		Assert.Equal(Global.FOX, trickster.GetComponent<Shiftshape>().form);
	}

	[Fact]
	public void UpdraftLightensTheRavenInsideAndCapsHerRiseOnLeaving() {
		GameObject trickster = Play.Level1b();
		CharacterMotor motor = trickster.GetComponent<CharacterMotor>();
		// The updraft spans x -7 to -3 and y 0 to 10. She taps left, jumps and glides into it as
		// raven.
		GameObject draft = Play.Parented("Updraft", new Vector3(-5f, 5f, 0f), new Vector3(4f, 10f, 20f), "Touch");
		draft.AddComponent<AudioSource>();
		Updraft updraft = draft.AddComponent<Updraft>();
		updraft.boost = 5f;
		updraft.exitYSpeed = 0.5f;
		Play.Axis("Horizontal", -1f, 0.1f);
		Engine.Run(0.5f);
		Input.SetButton("Jump", true);
		Engine.Run(0.3f);
		Play.Press("Glide");
		Engine.Run(0.4f);
		// Gravity inside is -2, which is the plain 3 (checked at the end) minus boost 5, so she
		// rises.
		Assert.Equal(-2f, motor.movement.gravity);
		Assert.True(draft.GetComponent<AudioSource>().isPlaying);
		Assert.True(motor.movement.velocity.y > 0f);
		Shiftshape shiftshape = trickster.GetComponent<Shiftshape>();
		// With resetVelOnRaven off, shifting out and back to raven keeps her upward speed.
		shiftshape.resetVelOnRaven = false;
		Play.Press("Glide");
		Play.Press("Glide");
		Assert.Equal(Global.RAVEN, shiftshape.form);
		Assert.True(motor.movement.velocity.y >= 0f);
		shiftshape.resetVelOnRaven = true;
		// With it on, after the same two presses and 0.5 s, gravity is back to 3 and her upward
		// speed is no more than exitYSpeed 0.5.
		Play.Press("Glide");
		Play.Press("Glide");
		Engine.Run(0.5f);
		Assert.Equal(3f, motor.movement.gravity);
		Assert.True(motor.movement.velocity.y <= 0.5f);
	}

	[Fact]
	public void MiteMovesWhilePushedAndRunsOnAloneFromConstantPoint() {
		GameObject trickster = Play.Level1b();
		// The mite sits beside her at x 0.5. Touching it pushes it at x velocity 1, and by 1.6 s
		// it has stopped and stays put.
		GameObject mite = Play.Parented("Mite", new Vector3(0.5f, 1f, 0f), new Vector3(1.5f, 1.5f, 20f), "Touch");
		mite.AddComponent<Rigidbody>().useGravity = false;
		mite.AddComponent<Mite>();
		Engine.Run(0.1f);
		Assert.Equal(1f, mite.GetComponent<Rigidbody>().velocity.x);
		Engine.Run(1.5f);
		float x = mite.transform.position.x;
		Assert.Equal(0f, mite.GetComponent<Rigidbody>().velocity.x);
		Engine.Run(0.5f);
		Assert.Equal(x, mite.transform.position.x);

		// A second mite far from her at x 30.5 moves on its own because constantPoint is 0. It
		// stops at 31.5, its start 30.5 plus the stopPoint 1.
		GameObject alone = Play.Parented("Mite", new Vector3(30.5f, 1f, 0f), new Vector3(1.5f, 1.5f, 20f), "Touch");
		alone.AddComponent<Rigidbody>().useGravity = false;
		alone.AddComponent<Mite>().constantPoint = 0f;
		alone.GetComponent<Mite>().stopPoint = 1f;
		Engine.Run(0.5f);
		Assert.Equal(1f, alone.GetComponent<Rigidbody>().velocity.x);
		Engine.Run(1f);
		Assert.Equal(0f, alone.GetComponent<Rigidbody>().velocity.x);
		Assert.Equal(31.5f, alone.transform.position.x, 1);
	}

	[Fact]
	public void DeadlyVolumeSendsHerBackAndOneTimeLocksIt() {
		GameObject trickster = Play.Level1b();
		TriggerVolume volume = Zone("Deadly", new Vector3(4f, 1f, 0f), new Vector3(1f, 4f, 20f)).AddComponent<TriggerVolume>();
		volume.deadly = true;
		volume.oneTime = true;
		// The first walk into the deadly volume at x 4 counts one death and sends her back before
		// 4. Because it is oneTime, the second walk passes beyond 5 with no new death.
		Play.Axis("Horizontal", 1f, 1f);
		Assert.Equal(1f, Global.numDeaths);
		Assert.True(trickster.transform.position.x < 4f);
		Play.Axis("Horizontal", 1f, 1.5f);
		Assert.Equal(1f, Global.numDeaths);
		Assert.True(trickster.transform.position.x > 5f);
	}

	[Fact]
	public void VolumesHangPickupsMoveTargetsAndFadeThemWhileSheIsInside() {
		GameObject trickster = Play.Level1b();
		GameObject bag = Level.Object("Bag", new Vector3(3f, 1f, 0f));
		// The pickup volume at x 3 hangs the bag on her at targetPos with targetScale.
		TriggerVolume pickup = Zone("Pickup", new Vector3(3f, 1f, 0f), new Vector3(1f, 4f, 20f)).AddComponent<TriggerVolume>();
		pickup.pickup = true;
		pickup.target = bag.transform;
		pickup.targetPos = new Vector3(0f, 1f, 0f);
		pickup.targetScale = new Vector3(0.5f, 0.5f, 1f);
		GameObject rock = Level.Object("Rock", new Vector3(6f, 1f, 0f));
		// The mover volume at x 5 sends the rock to its destination at (6, 10).
		TriggerVolume mover = Zone("Mover", new Vector3(5f, 1f, 0f), new Vector3(1f, 4f, 20f)).AddComponent<TriggerVolume>();
		mover.moveTarget = true;
		mover.target = rock.transform;
		mover.destination = Level.Object("Away", new Vector3(6f, 10f, 0f)).transform;
		GameObject bush = Level.Object("Bush", new Vector3(12f, 1f, 0f));
		bush.AddComponent<Renderer>();
		// Two volumes share the area from x 7 to 11. One fades the bush's material alpha, and the
		// other switches the tagged tree sprite between its fade clips.
		TriggerVolume fade = Zone("Fade", new Vector3(9f, 1f, 0f), new Vector3(4f, 4f, 20f)).AddComponent<TriggerVolume>();
		fade.makeInvisible = true;
		fade.target = bush.transform;
		fade.interval = 0.2f;
		GameObject tree = Level.Object("Tree", new Vector3(12f, 1f, 0f));
		tree.tag = "Sprite";
		Level.Sprite(tree, "fadeIn", "fadeOut").Play("fadeIn");
		TriggerVolume spriteFade = Zone("SpriteFade", new Vector3(9f, 1f, 0f), new Vector3(4f, 4f, 20f)).AddComponent<TriggerVolume>();
		spriteFade.makeInvisible = true;
		spriteFade.target = tree.transform;

		// After 1.5 s of walking right she has passed the first two volumes and is inside the fade
		// area, so every effect is in place.
		Play.Axis("Horizontal", 1f, 1.5f);
		Assert.Equal(trickster.transform, bag.transform.parent);
		Assert.Equal(trickster.transform.position + new Vector3(0f, 1f, 0f), bag.transform.position);
		Assert.Equal(new Vector3(0.5f, 0.5f, 1f), bag.transform.localScale);
		Assert.Equal(new Vector3(6f, 10f, 0f), rock.transform.position);
		Assert.Equal(0f, bush.GetComponent<Renderer>().material.color.a);
		Assert.Equal("fadeOut", Play.Clip(tree));
		// Walking on out of the fade area, then waiting, brings the alpha back to 1 and the tree
		// back to fadeIn.
		Play.Axis("Horizontal", 1f, 0.5f);
		Engine.Run(0.5f);
		Assert.Equal(1f, bush.GetComponent<Renderer>().material.color.a);
		Assert.Equal("fadeIn", Play.Clip(tree));
	}

	[Fact]
	public void CamOffsetShiftsTheCameraAndUndoesItOnLeavingUnlessLocked() {
		GameObject trickster = Play.Level1b();
		Transform cam = GameObject.Find("Main Camera").transform;
		// She starts inside the volume. After 2 s the camera y is 6, her 1 plus offset 5, and the
		// size is 16, the resting 14 plus offsetZoom 2.
		TriggerVolume volume = Zone("CamOffset", new Vector3(0f, 1f, 0f), new Vector3(3f, 4f, 20f)).AddComponent<TriggerVolume>();
		volume.camOffset = true;
		volume.offset = new Vector3(0f, 5f, 0f);
		volume.offsetZoom = 2f;
		volume.offsetDelay = 0.1f;
		volume.interpTime = 0.5f;
		Engine.Run(2f);
		Assert.Equal(6f, cam.position.y, 1);
		Assert.Equal(16f, cam.camera.orthographicSize, 2);
		// Leaving undoes both, back to y 1 and size 14.
		Play.Axis("Horizontal", 1f, 1f);
		Engine.Run(2f);
		Assert.Equal(1f, cam.position.y, 1);
		Assert.Equal(14f, cam.camera.orthographicSize, 2);

		// Once oneTime is set, she walks back in and out, and the offset stays at y 6. It still
		// holds when the camera stops following.
		volume.oneTime = true;
		Play.Axis("Horizontal", -1f, 1f);
		Engine.Run(1f);
		Play.Axis("Horizontal", 1f, 1f);
		Engine.Run(2f);
		Assert.Equal(6f, cam.position.y, 1);
		cam.GetComponent<Cam>().canFollow = false;
		Engine.Run(1f);
		Assert.Equal(6f, cam.position.y, 1);
	}

	[Fact]
	public void InteractableDropsItsTargetAndRumblesOnceAVisit() {
		GameObject trickster = Play.Level1b();
		// The apple floats at y 8 with gravity off. The volume around her rumbles once at high
		// frequency 0.5 on entry.
		GameObject apple = Level.Object("Apple", new Vector3(0f, 8f, 0f));
		apple.AddComponent<Rigidbody>().useGravity = false;
		TriggerVolume volume = Zone("Tree", new Vector3(0f, 1f, 0f), new Vector3(3f, 4f, 20f)).AddComponent<TriggerVolume>();
		volume.interactable = true;
		volume.addGravity = true;
		volume.target = apple.transform;
		Engine.Run(0.1f);
		Assert.Equal(0.5f, Vibrate.highFreq);
		float rumble = Vibrate.startTime;
		Engine.Run(0.5f);
		// Staying inside does not rumble again, and the apple waits for Interact before dropping
		// below 7 within 0.5 s.
		Assert.Equal(rumble, Vibrate.startTime);
		Assert.Equal(8f, apple.transform.position.y);
		Play.Press("Interact");
		Engine.Run(0.5f);
		Assert.True(apple.transform.position.y < 7f);

		// Leaving and coming back in counts as a new visit and rumbles again.
		Play.Axis("Horizontal", 1f, 1f);
		Play.Axis("Horizontal", -1f, 1.5f);
		Assert.True(Vibrate.startTime > rumble);
	}

	[Fact]
	public void ThinPlatformHoldsHerOnlyFromAboveAndSlopesTiltTheFox() {
		GameObject trickster = Play.Level1b();
		// The platform top is at 3 + 0.2 / 2 = 3.1. Its box is a trigger while she is below it.
		GameObject platform = Level.Ground("Platform", new Vector3(0f, 3f, 0f), new Vector3(4f, 0.2f, 20f));
		platform.AddComponent<ThinPlatform>().yOffset = 1f;
		Engine.Run(0.1f);
		Assert.True(platform.GetComponent<BoxCollider>().isTrigger);
		Input.SetButton("Jump", true);
		// Holding jump for 2 s lands her on it. The box turns solid and her y is 4.1, one unit
		// above the top.
		Engine.Run(2f);
		Input.SetButton("Jump", false);
		Assert.False(platform.GetComponent<BoxCollider>().isTrigger);
		Assert.Equal(4.1f, trickster.transform.position.y, 2);

		// The slope zone is tilted 20 degrees. Walking into it tilts FoxForm to match, and walking
		// on past it resets her to upright.
		GameObject slope = Zone("Slope", new Vector3(1.5f, 4f, 0f), new Vector3(1f, 8f, 20f));
		slope.transform.rotation = Quaternion.Euler(0f, 0f, 20f);
		slope.AddComponent<MatchIncline>();
		Play.Axis("Horizontal", 1f, 0.4f);
		Assert.Equal(20f, trickster.transform.FindChild("FoxForm").rotation.eulerAngles.z, 2);
		Play.Axis("Horizontal", 1f, 0.4f);
		Assert.Equal(Quaternion.identity, trickster.transform.FindChild("FoxForm").rotation);
	}
}
