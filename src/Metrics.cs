using UnityEngine;

/// <summary>
/// Survives scene loads and adds up play time per form. StartScene, EndScene and MainMenu are left
/// out of everything but totalTime.
/// </summary>
public class Metrics : MonoBehaviour {
	
	private float startTime;
	
	// Use this for initialization
	void Start () {
		startTime = Time.time;
		DontDestroyOnLoad (this);
	}
	
	// Update is called once per frame
	void Update () {
		if (Application.loadedLevelName != "StartScene" && Application.loadedLevelName != "EndScene" && Application.loadedLevelName != "MainMenu") {
			Global.timePlayed += Time.deltaTime;
			// Throws in any counted scene that has no Trickster.
			if (GameObject.Find ("Trickster").GetComponent<Shiftshape> ().form == Global.FOX) {
				Global.timeAsFox += Time.deltaTime;
			} else if (GameObject.Find ("Trickster").GetComponent<Shiftshape> ().form == Global.SPIDER) {
				Global.timeAsSpider += Time.deltaTime;
			} else if (GameObject.Find ("Trickster").GetComponent<Shiftshape> ().form == Global.RAVEN) {
				Global.timeAsRaven += Time.deltaTime;
			}
		}
		Global.totalTime += Time.deltaTime;
	}
	
	void OnApplicationQuit() {
		string date = System.DateTime.Now.ToString();
		// Slashes and colons are swapped for dashes so the local date can be used in a file name.
		date = date.Replace("/","-").Replace(":","-");
		
		string fileName = "Metrics_"+date;
		string metrics = "--Your Data-- \n \n TotalTime: "+Global.totalTime+"\n Time to Complete: "+Global.timePlayed+ "\n Number of deaths: "+Global.numDeaths+"\n Time as fox: "+Global.timeAsFox+ " \n Time as spider: "+Global.timeAsSpider+" \n Time as raven: "+Global.timeAsRaven+ " \n ";
		// This writes into Assets\Metrics, relative to the working directory, made if missing.
		System.IO.Directory.CreateDirectory("Assets\\Metrics");
		System.IO.FileStream fs = System.IO.File.Create("Assets\\Metrics\\"+fileName+".txt");
		fs.Close();
		System.IO.StreamWriter writer = new System.IO.StreamWriter("Assets\\Metrics\\"+fileName+".txt");
		writer.WriteLine(metrics);
		
		writer.Close();
	}
}
