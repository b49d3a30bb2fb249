// Stand-in for Unity's rendering, audio, input, time and application classes: the engine can't be
// had here, so nothing is drawn or heard; these keep the state the game's scripts set and read.
using System.Collections.Generic;

namespace UnityEngine {
	public class Material {
		public Color color = new Color(1f, 1f, 1f, 1f);
	}

	public class Renderer : Component {
		public bool enabled = true;
		public Material material = new Material();
	}

	public class LineRenderer : Renderer {
		public List<Vector3> points = new List<Vector3>();

		/// <summary>
		/// Grows the list with zero points up to the index, where Unity reports an index past the
		/// line's position count as out of bounds.
		/// </summary>
		public void SetPosition(int index, Vector3 position) {
			while (points.Count <= index) {
				points.Add(Vector3.zero);
			}
			points[index] = position;
		}
	}

	public class Camera : Behaviour {
		public float orthographicSize = 5f;
		public Color backgroundColor;
	}

	public class Light : Behaviour {
		public Color color = new Color(1f, 1f, 1f, 1f);
		public float intensity = 1f;
	}

	public class AudioClip : Object {
	}

	public class AudioSource : Behaviour {
		float level = 1f;
		public AudioClip clip;
		public bool loop;
		public float panLevel = 1f;
		public bool isPlaying { get; private set; }

		public float volume {
			get { return level; }
			set { level = Mathf.Clamp01(value); }
		}

		public void Play() { isPlaying = true; }
		public void Pause() { isPlaying = false; }
	}

	public enum KeyCode { Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9 }

	public static class Time {
		internal static double now;
		public static float time { get { return (float)now; } }
		public static float deltaTime { get; internal set; }
		public static float timeScale = 1f;
	}

	// Buttons, axes and keys are set by the host; a press or release shows for the frame it began.
	public static class Input {
		static Dictionary<string, bool> held = new Dictionary<string, bool>();
		static Dictionary<string, bool> before = new Dictionary<string, bool>();
		static Dictionary<string, float> axes = new Dictionary<string, float>();
		static HashSet<string> pressed = new HashSet<string>();
		static HashSet<string> released = new HashSet<string>();
		public static string[] joystickNames = new string[0];

		public static void SetButton(string name, bool down) { held[name] = down; }
		public static void SetKey(string name, bool down) { held["key " + name] = down; }
		public static void SetAxis(string name, float value) { axes[name] = value; }

		/// <summary>
		/// A button or axis never set reads false or 0 in this stub, where Unity throws for a name
		/// missing from its input settings.
		/// </summary>
		public static bool GetButton(string name) { bool down; return held.TryGetValue(name, out down) && down; }
		public static bool GetButtonDown(string name) { return pressed.Contains(name); }
		public static bool GetButtonUp(string name) { return released.Contains(name); }
		public static float GetAxis(string name) { float value; return axes.TryGetValue(name, out value) ? value : 0f; }
		public static bool GetKeyDown(string name) { return pressed.Contains("key " + name); }
		public static bool GetKeyDown(KeyCode key) { return GetKeyDown(key.ToString()); }
		public static string[] GetJoystickNames() { return joystickNames; }

		internal static void Edges() {
			pressed.Clear();
			released.Clear();
			foreach (KeyValuePair<string, bool> button in held) {
				bool was;
				before.TryGetValue(button.Key, out was);
				if (button.Value && !was) {
					pressed.Add(button.Key);
				}
				else if (!button.Value && was) {
					released.Add(button.Key);
				}
			}
			before = new Dictionary<string, bool>(held);
		}

		internal static void Reset() {
			held.Clear();
			before.Clear();
			axes.Clear();
			pressed.Clear();
			released.Clear();
			joystickNames = new string[0];
		}
	}

	public static class Application {
		internal static string requestedLevel;
		internal static bool quitRequested;
		public static string[] levels = new string[0];
		public static string loadedLevelName { get; internal set; }
		public static int loadedLevel { get; internal set; }

		/// <summary>
		/// Only records the name; this stub loads nothing, unlike Unity, which loads the scene.
		/// </summary>
		public static void LoadLevel(string name) { requestedLevel = name; }
		public static void LoadLevel(int index) { requestedLevel = levels[index]; }
		public static void Quit() { quitRequested = true; }
	}

	public static class RenderSettings {
		public static Color ambientLight;
	}

	public static class Screen {
		public static int width = 1024;
		public static int height = 768;
	}

	public static class GUI {
		public static string lastLabel;

		public static void Label(Rect position, string text) { lastLabel = text; }
	}
}
