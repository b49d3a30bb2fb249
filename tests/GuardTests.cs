/*
 * Puts guards in the Level1b scene or on flat ground, runs the engine for set spans, and checks
 * the chase and stomp respawn, blocked sight, walking to a desire, bubble turns and capture in a
 * spider web. Guard state is read from its fields, its rigidbody velocity and its GuardSprite
 * clip.
 */
using UnityEngine;
using Xunit;

public class GuardTests {

	[Fact]
	public void GuardChasesHerOnSightSendsHerBackWithAStompAndWalksBack() {
		GameObject trickster = Play.Level1b();
		Guard guard = GameObject.Find("Guard").GetComponent<Guard>();
		GameObject sprite = guard.transform.FindChild("GuardSprite").gameObject;
		Engine.Run(0.5f);
		// She is six units left of the guard's post at x 50, and a tenth of a second later it
		// chases her at -10.
		trickster.transform.position = new Vector3(44f, 1f, 0f);
		Engine.Run(0.1f);
		Assert.Equal(guard.transform, trickster.GetComponent<Trickster>().chaser);
		Assert.Equal(-10f, guard.rigidbody.velocity.x);
		Assert.Equal("Run", Play.Clip(sprite));
		Assert.NotNull(guard.audio.clip);
		Engine.Run(0.5f);
		// Half a second of chase sends her back to her spawn at (0,1,0), with one death.
		Assert.Equal(new Vector3(0f, 1f, 0f), trickster.transform.position);
		Assert.Equal(1f, Global.numDeaths);
		Assert.Equal("Stomp", Play.Clip(sprite));
		Engine.Run(0.5f);
		Assert.Equal("Walk", Play.Clip(sprite));
		Assert.Null(trickster.GetComponent<Trickster>().chaser);
		Engine.Run(2f);
		Assert.Equal(50f, guard.transform.position.x, 2);
		Assert.Equal(0f, guard.rigidbody.velocity.x);
		// After its walk back she goes unseen at 44. With faceRight forced and her 5 units to its
		// right, it chases at +10.
		trickster.transform.position = new Vector3(44f, 1f, 0f);
		Engine.Run(1.1f);
		Assert.Equal("Walk", Play.Clip(sprite));
		guard.faceRight = true;
		trickster.transform.position = guard.transform.position + new Vector3(5f, 0f, 0f);
		Engine.Run(0.1f);
		Assert.Equal(10f, guard.rigidbody.velocity.x);
	}

	[Fact]
	public void GuardSeesHerNeitherBehindItNorBehindGroundAndTurnsAboutOnItsInterval() {
		GameObject trickster = Play.Level1b();
		Guard guard = GameObject.Find("Guard").GetComponent<Guard>();
		// She is behind the guard, which faced negative x, so she draws no chase.
		trickster.transform.position = new Vector3(55f, 1f, 0f);
		Engine.Run(0.5f);
		Assert.Null(trickster.GetComponent<Trickster>().chaser);
		// The wall spans x 46.75 to 47.25 and is 3 high, between the guard and x 44.
		GameObject wall = Level.Ground("Wall", new Vector3(47f, 1.5f, 0f), new Vector3(0.5f, 3f, 20f));
		trickster.transform.position = new Vector3(44f, 1f, 0f);
		Engine.Run(0.5f);
		Assert.Null(trickster.GetComponent<Trickster>().chaser);

		Object.Destroy(wall);
		trickster.transform.position = new Vector3(55f, 1f, 0f);
		// With a 1 s turn interval, the guard faces right within 0.5 s and catches her once.
		guard.changeDirectionInterval = 1f;
		Engine.Run(0.5f);
		Assert.True(guard.faceRight);
		Assert.Equal(1f, Global.numDeaths);
	}

	/// <summary>
	/// The 1.5 stop range sets the asserts below: her position at 0 gives x at most 1.5, and the
	/// apple at -20 gives at most -18.5.
	/// </summary>
	static Guard Watcher(Vector3 position, string desire) {
		Guard guard = Level.Guard(position);
		guard.desire = desire;
		guard.stopRange = 1.5f;
		return guard;
	}

	[Fact]
	public void LoveWalksToHerOnlyAsAWomanAndATagWalksToItsObject() {
		GameObject trickster = Play.Flat();
		Guard lover = Watcher(new Vector3(6f, 1f, 0f), "Love");
		Engine.Run(1f);
		Assert.Equal(6f, lover.transform.position.x, 2);
		trickster.GetComponent<Shiftshape>().ShiftFoxWoman();
		Engine.Run(1.5f);
		Assert.True(lover.desireInSight);
		Assert.True(lover.transform.position.x <= 1.5f);
		Assert.Equal(0f, lover.rigidbody.velocity.x);

		GameObject apple = Level.Object("Apple", new Vector3(-20f, 0.5f, 0f));
		apple.tag = "Apple";
		apple.layer = Global.OBJECT;
		Level.Box(apple, new Vector3(0.5f, 0.5f, 0.5f), true);
		Guard hungry = Watcher(new Vector3(-12f, 1f, 0f), "Apple");
		Engine.Run(2f);
		Assert.True(hungry.transform.position.x <= -18.5f);
	}

	[Fact]
	public void ConversationGuardsTakeTurnsShowingTheirBubbles() {
		Play.Flat();
		Transform bubbleA = Play.Bubble();
		Transform bubbleB = Play.Bubble();
		Transform bubbleC = Play.Bubble();
		Guard a = Watcher(new Vector3(-10f, 1f, 0f), "Conversation");
		Guard b = Watcher(new Vector3(-14f, 1f, 0f), "none");
		Guard sleeper = Watcher(new Vector3(20f, 1f, 0f), "none");
		sleeper.sleeptalking = true;
		a.wordBubble = bubbleA;
		b.wordBubble = bubbleB;
		sleeper.wordBubble = bubbleC;
		a.bubbleLife = b.bubbleLife = 1f;
		Engine.Frame();
		Assert.True(Play.Shown(bubbleC));
		Assert.False(Play.Shown(bubbleA));
		// With a 1 s bubble life, a's bubble is up at 1 s and gone by 2.1 s, and b's is up by 3.1
		// s.
		Engine.Run(1f);
		Assert.True(a.inConvo && b.inConvo);
		Assert.True(Play.Shown(bubbleA));
		Assert.False(Play.Shown(bubbleB));
		Engine.Run(1.1f);
		Assert.False(Play.Shown(bubbleA));
		Engine.Run(1f);
		Assert.False(Play.Shown(bubbleA));
		Assert.True(Play.Shown(bubbleB));
	}

	[Fact]
	public void SpiderTrapCatchesAGuardThatWalksIntoTheWeb() {
		GameObject trickster = Play.Flat();
		GameObject trap = Play.Parented("SpiderTrap", new Vector3(14f, 1f, 0f), new Vector3(2f, 2f, 20f), "Area");
		GameObject web = Level.Object("Web", new Vector3(14f, 1.5f, 0f), trap.transform);
		web.AddComponent<Renderer>();
		trap.AddComponent<SpiderTrap>();
		Guard guard = Level.Guard(new Vector3(20f, 1f, 0f));
		guard.desire = "none";
		trickster.transform.position = new Vector3(14f, 1f, 0f);
		Engine.Run(0.2f);
		Assert.False(web.GetComponent<Renderer>().enabled);
		Play.Press("Shiftshape");
		Play.Press("Interact");
		Assert.True(web.GetComponent<Renderer>().enabled);
		Engine.Run(0.6f);
		Assert.Equal(new Vector3(1f, 1f, 1f), web.transform.localScale);

		// From x 11 she draws the kill-on-sight guard at 20 across the web at 14. It is caught
		// there, kinematic and tilted 150 degrees.
		trickster.transform.position = new Vector3(11f, 1f, 0f);
		guard.killOnSight = true;
		Engine.Run(1f);
		Assert.True(guard.trapped);
		Assert.True(guard.rigidbody.isKinematic);
		Assert.Equal(web.transform.position, guard.transform.position);
		Assert.Equal(150f, guard.transform.rotation.eulerAngles.z, 2);
		Assert.Equal("Trapped", Play.Clip(guard.transform.FindChild("GuardSprite").gameObject));
		Assert.Null(trickster.GetComponent<Trickster>().chaser);
		Assert.Equal(0f, Global.numDeaths);
	}
}
