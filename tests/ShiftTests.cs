/*
 * Checks shape shifting among fox, spider and raven: each form's movement stats, where a shift is
 * allowed, how raven ends, pushing clear of a wall, and the animation clips. Every test starts
 * from Play.Level1b and drives her with held buttons, pressed buttons and timed axes. Form reads
 * the Shiftshape.form value that the asserts compare with the Global form constants.
 */
using UnityEngine;
using Xunit;

public class ShiftTests {

	static int Form(GameObject trickster) {
		return trickster.GetComponent<Shiftshape>().form;
	}

	[Fact]
	public void ShiftsFoxSpiderAndRavenWithEachFormsStatsAndAPoof() {
		GameObject trickster = Play.Level1b();
		CharacterMotor motor = trickster.GetComponent<CharacterMotor>();
		Engine.Run(1f);
		// There is no Poof before the first shift, and one exists right after it.
		Assert.Null(GameObject.Find("Poof"));
		Play.Press("Shiftshape");
		Assert.Equal(Global.SPIDER, Form(trickster));
		// As spider she has top sideways speed 3 and controller radius 0.4; back as fox the speed
		// returns to 6.
		Assert.Equal(3f, motor.movement.maxSidewaysSpeed);
		Assert.Equal(0.4f, trickster.GetComponent<CharacterController>().radius);
		Assert.NotNull(GameObject.Find("Poof"));
		Play.Press("Shiftshape");
		Assert.Equal(Global.FOX, Form(trickster));
		Assert.Equal(6f, motor.movement.maxSidewaysSpeed);

		// A short left tap sets her facing. Jump is then held for 0.3 s so she is in the air when
		// Glide is pressed.
		Play.Axis("Horizontal", -1f, 0.1f);
		Engine.Run(0.5f);
		Input.SetButton("Jump", true);
		Engine.Run(0.3f);
		Play.Press("Glide");
		Assert.Equal(Global.RAVEN, Form(trickster));
		// The raven starts at x velocity -10. Half a second later she is 10 × 0.5 = 5 further
		// left, checked to one decimal.
		Assert.Equal(-10f, motor.netVelocity.x, 3);
		float x = trickster.transform.position.x;
		Engine.Run(0.5f);
		Assert.Equal(x - 5f, trickster.transform.position.x, 1);
		// After 3 more seconds she is on the ground and has turned back into the fox.
		Engine.Run(3f);
		Assert.True(motor.grounded);
		Assert.Equal(Global.FOX, Form(trickster));
	}

	[Fact]
	public void SpiderOnlyInTheAirWithCanSpiderInAirAndNoFoxInASmallSpace() {
		GameObject trickster = Play.Level1b();
		Engine.Run(0.5f);
		Input.SetButton("Jump", true);
		Engine.Run(0.2f);
		Play.Press("Shiftshape");
		Assert.Equal(Global.FOX, Form(trickster));
		trickster.GetComponent<Shiftshape>().canSpiderInAir = true;
		Play.Press("Shiftshape");
		Assert.Equal(Global.SPIDER, Form(trickster));

		Input.SetButton("Jump", false);
		Engine.Run(2f);
		// The 3 by 3 volume is centred on her and marked smallSpace.
		GameObject space = Level.Object("SmallSpace", trickster.transform.position);
		Level.Box(space, new Vector3(3f, 3f, 20f), true);
		space.AddComponent<TriggerVolume>().smallSpace = true;
		Engine.Run(0.1f);
		Play.Press("Shiftshape");
		Assert.Equal(Global.SPIDER, Form(trickster));
	}

	[Fact]
	public void RavenTurnsBackToFoxOnGlideAgain() {
		GameObject trickster = Play.Level1b();
		Engine.Run(0.5f);
		Input.SetButton("Jump", true);
		Engine.Run(0.3f);
		Play.Press("Glide");
		Assert.Equal(Global.RAVEN, Form(trickster));
		Play.Press("Glide");
		Assert.Equal(Global.FOX, Form(trickster));
		Assert.False(trickster.GetComponent<CharacterMotor>().grounded);
		Assert.False(trickster.GetComponent<CharacterMotor>().allowExternalForce);
	}

	[Fact]
	public void SpiderToFoxBesideAWallPushesHerClear() {
		GameObject trickster = Play.Level1b();
		trickster.transform.position = new Vector3(10.5f, 1f, 0f);
		Engine.Run(0.5f);
		Play.Press("Shiftshape");
		Play.Axis("Horizontal", 1f, 1f);
		Assert.Equal(11.6f, trickster.transform.position.x, 2);
		Play.Press("Shiftshape");
		Assert.Equal(Global.FOX, Form(trickster));
		Assert.True(trickster.transform.position.x + 0.5f <= 12f);
	}

	[Fact]
	public void AnimationFollowsStandingWalkingRunningJumpingFallingAndLanding() {
		GameObject trickster = Play.Level1b();
		Engine.Run(0.5f);
		Assert.Equal("FoxIdle", Play.Clip(trickster, "FoxForm"));
		Input.SetAxis("Horizontal", -1f);
		Engine.Run(0.2f);
		Assert.Equal("FoxWalk", Play.Clip(trickster, "FoxForm"));
		// Pointing chaser at the checkpoint switches walking to running, and clearing it ends
		// that.
		trickster.GetComponent<Trickster>().chaser = GameObject.Find("Checkpoint").transform;
		Engine.Run(0.2f);
		Assert.Equal("FoxRun", Play.Clip(trickster, "FoxForm"));
		trickster.GetComponent<Trickster>().chaser = null;
		Input.SetAxis("Horizontal", 0f);
		Engine.Run(0.5f);
		// The jump clips follow the times: FoxJump at once, FoxFall by 0.4 s, FoxLand by 0.7 s,
		// then FoxIdle after a further 0.6 s.
		Play.Press("Jump");
		Assert.Equal("FoxJump", Play.Clip(trickster, "FoxForm"));
		Engine.Run(0.4f);
		Assert.Equal("FoxFall", Play.Clip(trickster, "FoxForm"));
		Engine.Run(0.3f);
		Assert.Equal("FoxLand", Play.Clip(trickster, "FoxForm"));
		Engine.Run(0.6f);
		Assert.Equal("FoxIdle", Play.Clip(trickster, "FoxForm"));

		Play.Press("Shiftshape");
		Assert.Equal("SpiderIdle", Play.Clip(trickster, "SpiderForm"));
		Input.SetAxis("Horizontal", -1f);
		Engine.Run(0.4f);
		Assert.Equal("SpiderWalk", Play.Clip(trickster, "SpiderForm"));

		// Over 400 frames the loop notes whether the raven form ever plays RavenFly and ever plays
		// RavenGlide. Both must appear, in either order.
		bool fly = false, glide = false;
		for (int i = 0; i < 400; i++) {
			Engine.Frame();
			fly |= Play.Clip(trickster, "RavenForm") == "RavenFly";
			glide |= Play.Clip(trickster, "RavenForm") == "RavenGlide";
		}
		Assert.True(fly && glide);
	}
}
