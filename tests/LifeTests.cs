/*
 * Checks the Trickster's life cycle. It covers respawn at the last checkpoint on falling or Panic,
 * with a death counted and a poof left, and spawning at a checkpoint on start. It also covers her
 * landing and shifting sounds, and props that fade the ambient light, die after a time or hide on
 * load.
 */
using UnityEngine;
using Xunit;

public class LifeTests {

	[Fact]
	public void FallingOrPanicSendsHerToTheLastCheckpointTouchedWithAPoofAndADeath() {
		GameObject trickster = Play.Level1b();
		GameObject checkpoint = Level.Checkpoint(new Vector3(5f, 1f, 0f));
		// Walking right for 1 s from her spawn at 0 passes the checkpoint at 5, making it her
		// last.
		Play.Axis("Horizontal", 1f, 1f);
		Assert.Equal(checkpoint.transform, trickster.GetComponent<Trickster>().lastCheckpoint);

		// Placed at x 28, she is back at the checkpoint within a second, with one death counted.
		trickster.transform.position = new Vector3(28f, 1f, 0f);
		Engine.Run(1f);
		Assert.Equal(new Vector3(5f, 1f, 0f), trickster.transform.position);
		Assert.Equal(1f, Global.numDeaths);

		// The first spawn leaves no poof; those after it do.
		Play.Axis("Horizontal", -1f, 0.5f);
		// Panic after walking left puts her back near x 5 and counts a second death. The poof sits
		// at z -15 and is gone within 0.5 s.
		Play.Press("Panic");
		Assert.Equal(5f, trickster.transform.position.x, 1);
		Assert.Equal(2f, Global.numDeaths);
		Assert.Equal(-15f, GameObject.Find("Poof").transform.position.z);
		Engine.Run(0.5f);
		Assert.Null(GameObject.Find("Poof"));

		// With canDie off, Panic leaves her where she walked to, left of 4, and the count stays at
		// 2.
		trickster.GetComponent<Trickster>().canDie = false;
		Play.Axis("Horizontal", -1f, 0.5f);
		Play.Press("Panic");
		Assert.True(trickster.transform.position.x < 4f);
		Assert.Equal(2f, Global.numDeaths);
	}

	[Fact]
	public void StartAtCheckpointSpawnsHerThereAtTheStart() {
		Play.Fresh();
		Level.Ground("Ground", new Vector3(0f, -1f, 0f), new Vector3(50f, 2f, 20f));
		GameObject trickster = Level.Trickster(Level.Checkpoint(new Vector3(3f, 1f, 0f)).transform);
		trickster.transform.position = new Vector3(-5f, 1f, 0f);
		// With startAtCheckpoint set, one frame moves her from -5 to the checkpoint at 3 and
		// counts that spawn as a death.
		trickster.GetComponent<Trickster>().startAtCheckpoint = true;
		Engine.Frame();
		Assert.Equal(3f, trickster.transform.position.x, 3);
		Assert.Equal(1f, Global.numDeaths);
	}

	[Fact]
	public void SoundsPlayOnLandingShiftingAndAtStart() {
		GameObject trickster = Play.Level1b();
		AudioSource audio = trickster.GetComponent<AudioSource>();
		Engine.Run(0.5f);
		Play.Press("Jump");
		Engine.Run(1f);
		Assert.Equal("Land", audio.clip.name);
		Assert.True(audio.isPlaying);
		Play.Press("Shiftshape");
		Assert.Equal("Poof", audio.clip.name);

		GameObject speaker = Level.Object("Speaker", Vector3.zero);
		speaker.AddComponent<AudioSource>();
		speaker.AddComponent<PlaySoundOnStart>().SFX = new AudioClip[] { Level.Clip("A"), Level.Clip("B") };
		Engine.Frame();
		Assert.Contains(speaker.GetComponent<AudioSource>().clip.name, new string[] { "A", "B" });
		Assert.True(speaker.GetComponent<AudioSource>().isPlaying);
	}

	[Fact]
	public void PropsFadeTheAmbientLightDieAfterTheirLifeAndHideOnLoad() {
		Play.Fresh();
		GameObject props = Level.Object("Props", Vector3.zero);
		Ambient ambient = props.AddComponent<Ambient>();
		props.AddComponent<Renderer>();
		props.AddComponent<InvisibleOnLoad>();
		GameObject shortLived = Level.Object("ShortLived", Vector3.zero);
		shortLived.AddComponent<DieAfterTime>().life = 0.3f;
		Engine.Frame();
		Assert.False(props.GetComponent<Renderer>().enabled);
		Color start = RenderSettings.ambientLight;
		// The fade waits before it runs: the light is unchanged 0.4 s after the call, part way at
		// 1.0 s and at the target by 2.0 s.
		ambient.SetAmbientLight(new Color(1f, 0.5f, 0f), 1f, 0.5f);
		Engine.Run(0.2f);
		Assert.NotNull(GameObject.Find("ShortLived"));
		Engine.Run(0.2f);
		Assert.Null(GameObject.Find("ShortLived"));
		Assert.Equal(start, RenderSettings.ambientLight);
		Engine.Run(0.6f);
		Assert.True(RenderSettings.ambientLight.r > start.r && RenderSettings.ambientLight.r < 1f);
		Engine.Run(1f);
		Assert.Equal(new Color(1f, 0.5f, 0f), RenderSettings.ambientLight);
	}
}
