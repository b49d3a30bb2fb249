// Stand-in for 2D Toolkit's animated sprite: it keeps its clips and the one playing, and draws
// nothing.
using UnityEngine;

public class tk2dSpriteAnimationFrame {
}

public class tk2dSpriteAnimationClip {
	public string name;
	public float fps = 30f;
	public tk2dSpriteAnimationFrame[] frames = new tk2dSpriteAnimationFrame[0];
}

public class tk2dAnimatedSprite : MonoBehaviour {
	public tk2dSpriteAnimationClip[] clips;

	public tk2dSpriteAnimationClip CurrentClip { get; private set; }

	public tk2dSpriteAnimationClip GetClipByName(string name) {
		foreach (tk2dSpriteAnimationClip clip in clips) {
			if (clip.name == name) {
				return clip;
			}
		}
		return null;
	}

	public void Play(string name) {
		Play(name, 0f);
	}

	public void Play(string name, float clipStartTime) {
		CurrentClip = GetClipByName(name);
	}

	// Restarts the current clip, or the first one when none has played.
	public void Play() {
		if (CurrentClip == null && clips.Length > 0) {
			CurrentClip = clips[0];
		}
	}
}
