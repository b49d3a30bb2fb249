using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Plays "Level 1b" from timed input lines on standard input, "seconds name value", and prints
/// what the Trickster does every half second of game time.
/// </summary>
public static class Program {

	static readonly string[] forms = { "fox", "spider", "raven", "woman" };

	public static void Main() {
		List<string[]> inputs = new List<string[]>();
		float end = 2f;
		string line;
		while ((line = Console.ReadLine()) != null) {
			string[] parts = line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			if (parts.Length == 3) {
				inputs.Add(parts);
				end = Math.Max(end, Number(parts[0]) + 2f);
			}
		}
		inputs.Sort((a, b) => Number(a[0]).CompareTo(Number(b[0])));

		Engine.Reset();
		GameObject trickster = Level.Build();
		int next = 0;
		float nextPrint = 0.5f;
		while (Time.time < end - 0.001f) {
			// A button is down at any value but 0, and the same value is the axis of that name.
			for (; next < inputs.Count && Number(inputs[next][0]) <= Time.time + 0.001f; next++) {
				float value = Number(inputs[next][2]);
				Input.SetButton(inputs[next][1], value != 0f);
				Input.SetAxis(inputs[next][1], value);
			}
			string level = Application.loadedLevelName;
			Engine.Frame();
			if (Application.loadedLevelName != level) {
				Console.WriteLine("t={0:F2} level changed to {1}", Time.time, Application.loadedLevelName);
				break;
			}
			if (Time.time >= nextPrint - 0.001f) {
				Print(trickster);
				nextPrint += 0.5f;
			}
		}
		Application.Quit();
		Engine.Frame();
	}

	static float Number(string text) {
		return float.Parse(text, CultureInfo.InvariantCulture);
	}

	static void Print(GameObject trickster) {
		int form = trickster.GetComponent<Shiftshape>().form;
		tk2dAnimatedSprite sprite = trickster.GetComponent<Shiftshape>().guise[form].GetComponent<tk2dAnimatedSprite>();
		Vector3 p = trickster.transform.position;
		Console.WriteLine("t={0:F2} level={1} form={2} pos=({3:F2}, {4:F2}) clip={5} deaths={6}", Time.time, Application.loadedLevelName,
		                  forms[form], p.x, p.y, sprite.CurrentClip == null ? "-" : sprite.CurrentClip.name, Global.numDeaths);
	}
}
