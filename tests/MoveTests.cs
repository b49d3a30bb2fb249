/*
 * Walks the fox right, jumps, lands and turns left in Level1b, checking the motor's speed, its
 * grounded state and the fox form's x scale.
 */
using UnityEngine;
using Xunit;

public class MoveTests {

	[Fact]
	public void FoxWalksRightJumpsLandsAndFacesLeft() {
		GameObject trickster = Play.Level1b();
		Transform fox = trickster.transform.FindChild("FoxForm");
		Engine.Run(0.5f);
		Input.SetAxis("Horizontal", 1f);
		Engine.Run(1f);
		Assert.Equal(6f, trickster.GetComponent<CharacterMotor>().movement.velocity.x, 2);
		// Facing right shows as a negative x scale on FoxForm, and facing left as a positive one.
		// The top walking speed is 6.
		Assert.True(fox.localScale.x < 0f);
		float groundY = trickster.transform.position.y;
		Play.Press("Jump");
		Engine.Run(0.2f);
		Assert.False(trickster.GetComponent<CharacterMotor>().grounded);
		Assert.True(trickster.transform.position.y > groundY + 0.5f);
		Engine.Run(1.5f);
		Assert.True(trickster.GetComponent<CharacterMotor>().grounded);
		Input.SetAxis("Horizontal", -1f);
		Engine.Run(0.5f);
		Assert.True(fox.localScale.x > 0f);
		Assert.True(trickster.GetComponent<CharacterMotor>().movement.velocity.x < 0f);
	}
}
