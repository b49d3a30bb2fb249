/*
 * Checks the music layers that Play.Flat adds by reading each MusicTrack's AudioSource volume. It
 * covers nine tracks looping from silence, fades asked of MusicManager, guard drums, per-level
 * sets, test keys, and the MusicZone and AudioZone triggers.
 */
using UnityEngine;
using Xunit;

public class MusicTests {

	static AudioSource Layer(int layer) {
		return GameObject.Find("MusicTrack" + layer).GetComponent<AudioSource>();
	}

	[Fact]
	public void LayersLoopSilentFadeOnRequestAndFollowLevelsKeysAndGuards() {
		GameObject trickster = Play.Flat();
		MusicManager music = GameObject.Find("MusicBox").GetComponent<MusicManager>();
		Engine.Frame();
		for (int i = 0; i < 9; i++) {
			Assert.True(Layer(i).isPlaying && Layer(i).loop);
			Assert.Equal(0f, Layer(i).volume);
		}
		music.ChangeLayer(2, 1f, 1f);
		// Layer 2 is at 0.5 halfway through and at 1 after 1.1 s, which is a fade to 1 over one
		// second.
		Engine.Run(0.5f);
		Assert.Equal(0.5f, Layer(2).volume, 1);
		Engine.Run(0.6f);
		Assert.Equal(1f, Layer(2).volume);

		Guard guard = Level.Guard(new Vector3(8f, 1f, 0f));
		guard.desire = "none";
		guard.drumDistance = 10f;
		guard.drumCheckBounds = 15f;
		// She stands 8 units from the guard, inside its drum distance of 10, so drum layer 8 comes
		// up. Walking left for 0.6 s takes her far enough that it drops.
		Engine.Run(1.1f);
		Assert.Equal(1f, Layer(8).volume);
		Play.Axis("Horizontal", -1f, 0.6f);
		Engine.Run(1.1f);
		Assert.Equal(0f, Layer(8).volume);

		Application.LoadLevel("Level 4");
		// Loading Level 4 brings layers 0 to 3 up and leaves layer 4 silent.
		Engine.Run(3.1f);
		for (int i = 0; i < 4; i++) {
			Assert.Equal(1f, Layer(i).volume);
		}
		Assert.Equal(0f, Layer(4).volume);

		music.test = true;
		// In test mode, one frame of key Alpha5 turns on layer index 4.
		Input.SetKey("Alpha5", true);
		Engine.Frame();
		Input.SetKey("Alpha5", false);
		Engine.Run(2.1f);
		Assert.True(music.on[4]);
		Assert.Equal(1f, Layer(4).volume);
	}

	/// <summary>
	/// Makes a 2 by 4 trigger that fades one track over 0.1 s.
	/// </summary>
	static MusicZone Zone(Vector3 position, int track) {
		GameObject zone = Level.Object("MusicZone", position);
		Level.Box(zone, new Vector3(2f, 4f, 20f), true);
		MusicZone music = zone.AddComponent<MusicZone>();
		music.track = new int[] { track };
		music.time = new float[] { 0.1f };
		return music;
	}

	[Fact]
	public void ZonesRaiseTracksOnEnteringAndLowerThemOnLeavingOnceWhenOneTime() {
		GameObject trickster = Play.Flat();
		Zone(new Vector3(0f, 1f, 0f), 5);
		Zone(new Vector3(0f, 1f, 0f), 6).oneTime = true;
		GameObject audioZone = Level.Object("AudioZone", new Vector3(0f, 1f, 0f));
		Level.Box(audioZone, new Vector3(2f, 4f, 20f), true);
		AudioZone layer = audioZone.AddComponent<AudioZone>();
		layer.musicBox = GameObject.Find("MusicBox");
		layer.layer = 7;
		layer.intensity = 0.5f;
		layer.time = 0.1f;
		Engine.Run(0.2f);
		Assert.Equal(1f, Layer(5).volume);
		Assert.Equal(1f, Layer(6).volume);
		Assert.InRange(Layer(7).volume, 0.3f, 0.7f);
		// Leaving the zones drops track 5, while the one-time track 6 stays up.
		Play.Axis("Horizontal", 1f, 1f);
		Engine.Run(0.2f);
		Assert.Equal(0f, Layer(5).volume);
		Assert.Equal(1f, Layer(6).volume);
	}

	[Fact]
	public void GuardZonesPlayDrumsOnlyForAFreeQuietGuardAndCellosWhileItTalks() {
		GameObject trickster = Play.Flat();
		Transform bubble = Play.Bubble();
		Guard free = Level.Guard(new Vector3(30f, 1f, 0f));
		Guard talker = Level.Guard(new Vector3(-30f, 1f, 0f));
		free.desire = talker.desire = "none";
		talker.sleeptalking = true;
		talker.wordBubble = bubble;
		MusicZone silent = Zone(new Vector3(0f, 1f, 0f), 1);
		silent.guardDrums = true;
		silent.targetGuard = talker.transform;
		MusicZone cellos = Zone(new Vector3(0f, 1f, 0f), 2);
		cellos.guardCellos = true;
		cellos.targetGuard = talker.transform;
		MusicZone drums = Zone(new Vector3(10f, 1f, 0f), 3);
		drums.guardDrums = true;
		drums.targetGuard = free.transform;
		Engine.Run(0.2f);
		// Layer 1 stays silent because the targeted guard is talking, while its cello layer 2
		// plays. Walking right for 1.7 s reaches the drum zone at x 10 for the free guard.
		Assert.Equal(0f, Layer(1).volume);
		Assert.Equal(1f, Layer(2).volume);
		Play.Axis("Horizontal", 1f, 1.7f);
		Assert.Equal(1f, Layer(3).volume);
	}
}
