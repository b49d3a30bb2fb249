/*
 * Holds static values shared across scripts: the paused and controllerIn flags read by other
 * scripts, a set of named integer codes, and counters kept for the credits.
 */
using UnityEngine;

public class Global : MonoBehaviour {

	public static bool paused;
	public static bool controllerIn;

	public static int SPIDER = 1;
	public static int RAVEN = 2;
	public static int WOMAN = 3;
	public static int MAN = 4;
	/// <summary>
	/// FOX has no initializer, so it is zero.
	/// </summary>
	public static int FOX;
	/// <summary>
	/// These reuse the values 1 to 4, the same as SPIDER to MAN, so codes from the two groups must
	/// not be compared with each other.
	/// </summary>
	public static int FOX_IDLE = 1;
	public static int FOX_WALK = 2;
	public static int SPIDER_IDLE = 3;
	public static int SPIDER_WALK = 4;
	public static int TRICKSTER = 8;
	public static int GUARD = 9;
	public static int TRIGGERVOLUME = 10;
	public static int GROUND = 11;
	public static int OBJECT = 12;
	public static int WORDBUBBLE = 13;
	public static int TRAP = 14;
	public static int DISPLAY = 15;
	public static int LIGHTGROUND = 16;
	





	//Credits information
	public static float totalTime;
	public static float timePlayed;
	public static float numDeaths;
	public static float timeAsFox;
	public static float timeAsSpider;
	public static float timeAsRaven;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
