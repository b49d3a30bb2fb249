/*
 * Assembles the "Level 1b" scene out of plain GameObjects. Object, Box, Ground, Clip and Sprite
 * are small factories, and Trickster, Checkpoint, Camera, MusicBox and Guard combine them into
 * finished pieces. Build registers the level list, lets the load of "Level 1b" finish, lays out
 * the ground and places every piece. It then returns the Trickster so the caller can follow her.
 */
using UnityEngine;

/// <summary>
/// Builds "Level 1b" in code, as its scene holds it, and the pieces it is made of.
/// </summary>
public static class Level {

	/// <summary>
	/// Once Build hands this array to Application.levels, a name's index becomes the loaded level
	/// number, so "Level 1b" is level 2; a name not in the list gives -1 from Array.IndexOf.
	/// </summary>
	public static readonly string[] scenes = { "MainMenu", "StartScene", "Level 1b", "Level 2", "Level 4", "Boss", "EndScene" };

	public static GameObject Object(string name, Vector3 position, Transform parent = null) {
		GameObject go = new GameObject(name);
		// The parent is set before the position: setting a parent keeps the world position, and
		// the position given next is read as world space and turned into a local one, so callers
		// always pass world coordinates.
		go.transform.parent = parent;
		go.transform.position = position;
		return go;
	}

	public static BoxCollider Box(GameObject go, Vector3 size, bool isTrigger = false) {
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = size;
		box.isTrigger = isTrigger;
		return box;
	}

	public static GameObject Ground(string name, Vector3 position, Vector3 size) {
		GameObject ground = Object(name, position);
		ground.layer = Global.GROUND;
		Box(ground, size);
		return ground;
	}

	public static AudioClip Clip(string name) {
		AudioClip clip = new AudioClip();
		clip.name = name;
		return clip;
	}

	/// <summary>
	/// A blank sprite holding the named clips, each six frames at 12 fps.
	/// </summary>
	public static tk2dAnimatedSprite Sprite(GameObject go, params string[] clipNames) {
		tk2dAnimatedSprite sprite = go.AddComponent<tk2dAnimatedSprite>();
		// With no names this array is empty, as for WomanForm, and that sprite then never has a
		// current clip.
		sprite.clips = new tk2dSpriteAnimationClip[clipNames.Length];
		for (int i = 0; i < clipNames.Length; i++) {
			sprite.clips[i] = new tk2dSpriteAnimationClip();
			sprite.clips[i].name = clipNames[i];
			sprite.clips[i].fps = 12f;
			// Six empty frame slots: only the count is given, with no frame data.
			sprite.clips[i].frames = new tk2dSpriteAnimationFrame[6];
		}
		return sprite;
	}

	static MoveStats Form(GameObject trickster, string name, bool shown, params string[] clipNames) {
		// Each form is a child of the Trickster, placed at her position, so it moves with her.
		GameObject form = Object(name, trickster.transform.position, trickster.transform);
		form.AddComponent<Renderer>().enabled = shown;
		Sprite(form, clipNames);
		MoveStats stats = form.AddComponent<MoveStats>();
		// Fox, raven and woman keep these collider sizes; only the spider overrides them.
		stats.colliderHeight = 2f;
		stats.colliderRadius = 0.5f;
		return stats;
	}

	/// <summary>
	/// The Trickster with her four forms, her poof prefab and her sounds, at the checkpoint.
	/// </summary>
	public static GameObject Trickster(Transform checkpoint) {
		GameObject trickster = Object("Trickster", checkpoint.position);
		trickster.tag = "Trickster";
		trickster.layer = Global.TRICKSTER;
		trickster.AddComponent<CharacterController>();
		trickster.AddComponent<CharacterMotor>();
		// Forms are made in the order fox, spider, raven, woman, the order Program's form names
		// follow; only the fox is shown at first.
		Form(trickster, "FoxForm", true, "FoxIdle", "FoxWalk", "FoxRun", "FoxJump", "FoxFall", "FoxLand");
		MoveStats spider = Form(trickster, "SpiderForm", false, "SpiderIdle", "SpiderWalk", "SpiderClimb");
		spider.maxSpeed = 3f;
		spider.canJump = false;
		spider.colliderHeight = 0.8f;
		spider.colliderRadius = 0.4f;
		MoveStats raven = Form(trickster, "RavenForm", false, "RavenFly", "RavenGlide");
		raven.maxSpeed = 10f;
		raven.gravity = 3f;
		raven.maxFallSpeed = 2f;
		raven.canJump = false;
		MoveStats woman = Form(trickster, "WomanForm", false);
		woman.canMove = false;
		woman.canJump = false;

		GameObject poof = Object("Poof", Vector3.zero);
		poof.AddComponent<DieAfterTime>().life = 0.5f;
		// The poof stays inactive with no parent, so GameObject.Find skips it and its scripts get
		// no messages; it is kept only as the script's poof.
		poof.SetActive(false);

		Trickster script = trickster.AddComponent<Trickster>();
		script.lastCheckpoint = checkpoint;
		script.deathAtYPos = true;
		script.deathAlt = -10f;
		script.poof = poof;
		// The animation sets the fox's rest scale before Shiftshape turns her guises to her facing.
		trickster.AddComponent<AnimationController>().guise = new Transform[3];
		Shiftshape shiftshape = trickster.AddComponent<Shiftshape>();
		shiftshape.guise = new Transform[4];
		shiftshape.resetVelOnRaven = true;
		shiftshape.canFoxDuringRaven = true;
		shiftshape.spiderToFoxRaycastDistance = 1.2f;
		shiftshape.spiderToFoxLeeway = 0.1f;
		TricksterSounds sounds = trickster.AddComponent<TricksterSounds>();
		sounds.landing = new AudioClip[] { Clip("Land") };
		sounds.climb = Clip("Climb");
		sounds.bridge = Clip("Bridge");
		sounds.poof = new AudioClip[] { Clip("Poof") };
		trickster.AddComponent<AudioSource>();
		return trickster;
	}

	public static GameObject Checkpoint(Vector3 position) {
		GameObject checkpoint = Object("Checkpoint", position);
		// A trigger centred on the spawn point at (0, 1, 0) spans x -1 to 1 and y -1 to 3.
		Box(checkpoint, new Vector3(2f, 4f, 20f), true);
		checkpoint.AddComponent<Checkpoint>();
		return checkpoint;
	}

	public static GameObject Camera(Transform trickster) {
		// Ten units back on z from the Trickster, facing along +z toward the level's plane.
		GameObject cam = Object("Main Camera", trickster.position + new Vector3(0f, 0f, -10f));
		cam.AddComponent<Camera>().orthographicSize = 14f;
		cam.AddComponent<Cam>().trackMe = trickster;
		cam.AddComponent<CameraFade>();
		cam.AddComponent<AudioSource>();
		cam.AddComponent<Pause>();
		return cam;
	}

	public static GameObject MusicBox() {
		GameObject musicBox = Object("MusicBox", Vector3.zero);
		MusicManager music = musicBox.AddComponent<MusicManager>();
		music.mx_layer = new AudioClip[9];
		for (int i = 0; i < music.mx_layer.Length; i++) {
			// Nine clips, named Layer0 to Layer8.
			music.mx_layer[i] = Clip("Layer" + i);
		}
		return musicBox;
	}

	/// <summary>
	/// A guard facing left, with Feet, Focus and TricksterFocus ahead of it, its sprite and a
	/// "Guard"-tagged touch trigger that hands contacts to it.
	/// </summary>
	public static Guard Guard(Vector3 position) {
		GameObject guard = Object("Guard", position);
		guard.tag = "Guard";
		guard.layer = Global.GUARD;
		guard.AddComponent<Rigidbody>();
		Box(guard, new Vector3(1f, 2f, 1f));
		guard.AddComponent<AudioSource>();
		// Feet sits half a unit below the guard's centre, and Focus and TricksterFocus start ten
		// units to its left at that same height.
		Object("Feet", position + new Vector3(0f, -0.5f, 0f), guard.transform);
		Object("Focus", position + new Vector3(-10f, -0.5f, 0f), guard.transform);
		Object("TricksterFocus", position + new Vector3(-10f, -0.5f, 0f), guard.transform);
		Sprite(Object("GuardSprite", position, guard.transform), "Walk", "Run", "Stomp", "IdleUp", "IdleDown", "Trapped");
		GameObject touch = Object("Touch", position, guard.transform);
		// The touch trigger is larger than the 1 by 2 by 1 body box, reaching 0.3 past it on each
		// side in x and 0.1 above and below.
		Box(touch, new Vector3(1.6f, 2.2f, 2f), true);
		touch.AddComponent<SendCollisionToParent>();
		Guard script = guard.AddComponent<Guard>();
		script.footsteps = new AudioClip[] { Clip("Step1"), Clip("Step2") };
		return script;
	}

	/// <summary>
	/// Ground with a ledge and a pit, the Trickster at her checkpoint, the camera, the music, a
	/// guard past the pit and the exit to "Level 2".
	/// </summary>
	public static GameObject Build() {
		Application.levels = scenes;
		Application.LoadLevel("Level 1b");
		// Engine.Frame carries out a requested load at its end by removing root objects not kept,
		// so this zero-length frame runs the load before any piece exists and no game time passes.
		Engine.Frame(0f);
		// Every ground top is at y 0. The main ground spans x -25 to 25, the ledge x 12 to 18 with
		// its top at 2, and the far ground x 31 to 81, which leaves a pit six units wide from 25
		// to 31.
		Ground("Ground", new Vector3(0f, -1f, 0f), new Vector3(50f, 2f, 20f));
		Ground("Ledge", new Vector3(15f, 1f, 0f), new Vector3(6f, 2f, 20f));
		Ground("FarGround", new Vector3(56f, -1f, 0f), new Vector3(50f, 2f, 20f));
		// The checkpoint is built first because the Trickster starts at its position, one unit
		// above the ground top.
		GameObject trickster = Trickster(Checkpoint(new Vector3(0f, 1f, 0f)).transform);
		Camera(trickster.transform);
		MusicBox();
		Object("Metrics", Vector3.zero).AddComponent<Metrics>();
		Object("Vibrate", Vector3.zero).AddComponent<Vibrate>();
		// At x 50 the guard stands on the far ground: its 2-high box centred at y 1 rests on the
		// top at 0.
		Guard guard = Guard(new Vector3(50f, 1f, 0f));
		guard.killOnSight = true;
		guard.desire = "none";
		guard.drumDistance = 10f;
		guard.drumCheckBounds = 15f;
		// The exit trigger spans x 74 to 76, just short of the far ground's end at 81.
		GameObject exit = Object("LevelEnd", new Vector3(75f, 1f, 0f));
		Box(exit, new Vector3(2f, 4f, 20f), true);
		exit.AddComponent<LevelEnd>().target = "Level 2";
		return trickster;
	}
}
