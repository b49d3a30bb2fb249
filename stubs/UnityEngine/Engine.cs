// Stand-in for the Unity player's frame loop, host side only: it holds the scene, sends the script
// messages by name and plays frames for the example and the tests.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public static class Engine {
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Object> destroyQueue = new List<Object>();
		static Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

		public static void Reset() {
			objects.Clear();
			destroyQueue.Clear();
			Physics.Reset();
			Input.Reset();
			XInputDotNetPure.GamePad.Reset();
			Time.now = 0;
			Time.timeScale = 1f;
			Application.requestedLevel = null;
			Application.quitRequested = false;
			Application.loadedLevelName = "";
			Application.loadedLevel = 0;
			RenderSettings.ambientLight = new Color(0.2f, 0.2f, 0.2f, 1f);
			GUI.lastLabel = null;
			Random.generator = new System.Random(1);
		}

		public static void Run(float seconds, float frame = 0.02f) {
			int frames = (int)Math.Round(seconds / frame);
			for (int i = 0; i < frames; i++) {
				Frame(frame);
			}
		}

		// A quit that the host asked for between frames ends the game before another frame plays.
		public static void Frame(float seconds = 0.02f) {
			if (Application.quitRequested) {
				Quit();
				return;
			}
			Time.deltaTime = seconds * Time.timeScale;
			Input.Edges();
			StartScripts();
			if (Time.timeScale > 0f) {
				// FixedUpdate runs exactly once per frame, using the frame's deltaTime, where
				// Unity may run it several times or not at all at its fixed step; LateUpdate is
				// never sent here.
				Broadcast("FixedUpdate", true);
				Physics.Step(Time.deltaTime);
			}
			StartScripts();
			Broadcast("Update", true);
			Broadcast("OnGUI", true);
			foreach (Object obj in destroyQueue.ToArray()) {
				Remove(obj);
			}
			destroyQueue.Clear();
			if (Application.requestedLevel != null) {
				LoadRequestedLevel();
			}
			if (Application.quitRequested) {
				Quit();
			}
			Time.now += Time.deltaTime;
		}

		static void Quit() {
			Application.quitRequested = false;
			Broadcast("OnApplicationQuit", false);
		}

		static void LoadRequestedLevel() {
			string level = Application.requestedLevel;
			Application.requestedLevel = null;
			// Loading only removes the old root objects; unlike Unity, nothing of the new level is
			// created, so the host must build its content.
			foreach (GameObject go in objects.ToArray()) {
				if (go.transform.parent == null && !go.keep) {
					Remove(go);
				}
			}
			Application.loadedLevelName = level;
			Application.loadedLevel = Array.IndexOf(Application.levels, level);
			Broadcast("OnLevelWasLoaded", false, Application.loadedLevel);
		}

		static void Remove(Object obj) {
			GameObject go = obj as GameObject;
			if (obj.destroyed) {
				return;
			}
			if (ReferenceEquals(go, null)) {
				((Component)obj).destroyed = true;
				((Component)obj).gameObject.components.Remove((Component)obj);
				return;
			}
			if (go.transform.parent != null) {
				go.transform.parent.children.Remove(go.transform);
			}
			foreach (Transform child in go.transform.children.ToArray()) {
				Remove(child.gameObject);
			}
			foreach (Component c in go.components) {
				// Components of a removed object are only marked destroyed, with no OnDisable or
				// OnDestroy, which Unity would send.
				c.destroyed = true;
			}
			go.destroyed = true;
			objects.Remove(go);
		}

		static void StartScripts() {
			bool any = true;
			while (any) {
				any = false;
				foreach (MonoBehaviour script in Scripts(true)) {
					if (!script.started) {
						script.started = true;
						any = true;
						Invoke(script, "Start");
					}
				}
			}
		}

		static List<MonoBehaviour> Scripts(bool enabledOnly) {
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in objects.ToArray()) {
				if (go.activeInHierarchy) {
					foreach (Component c in go.components) {
						if (c is MonoBehaviour && (!enabledOnly || ((MonoBehaviour)c).enabled)) {
							list.Add((MonoBehaviour)c);
						}
					}
				}
			}
			return list;
		}

		// With runningOnly, only enabled scripts that have started get the message.
		static void Broadcast(string message, bool runningOnly, params object[] args) {
			foreach (MonoBehaviour script in Scripts(runningOnly)) {
				if (!script.destroyed && (script.started || !runningOnly)) {
					Invoke(script, message, args);
				}
			}
		}

		internal static void Send(GameObject go, string message, object arg) {
			if (go.destroyed) {
				return;
			}
			foreach (Component c in go.components.ToArray()) {
				if (c is MonoBehaviour && !c.destroyed) {
					Invoke((MonoBehaviour)c, message, arg);
				}
			}
		}

		static void Invoke(MonoBehaviour script, string message, params object[] args) {
			MethodInfo method;
			if (!messages.TryGetValue((script.GetType(), message), out method)) {
				for (Type t = script.GetType(); t != null && method == null; t = t.BaseType) {
					method = t.GetMethod(message, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
				}
				messages[(script.GetType(), message)] = method;
			}
			if (method != null) {
				method.Invoke(script, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : args, null);
			}
		}
	}
}
