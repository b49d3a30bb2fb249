/*
 * Gives the trickster lift while it is in raven form, driven by ReactToCollision calls with "in",
 * "stay" or "out". On entry, or on shifting into raven while inside, velocity is zeroed and the
 * audio starts. While staying, gravity is lowered by boost from RavenForm's MoveStats value; on
 * leaving it is restored and upward speed is capped at exitYSpeed. prevForm remembers the form
 * from the previous "stay" call so a change into raven is detected.
 */
using UnityEngine;

public class Updraft : MonoBehaviour {
	//stats
	private float oldGrav;
	private int prevForm;
	public float boost = 1f;
	public float exitYSpeed = 5f;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	/// <summary>
	/// The child argument is ignored; it is replaced by the RavenForm child looked up here.
	/// </summary>
	public void ReactToCollision(Transform obj, string type, Transform child){
		if (type == "in"){
			if (obj.tag == "Trickster" && obj.GetComponent<Shiftshape>().form == Global.RAVEN){
				obj.GetComponent<CharacterMotor>().movement.velocity = Vector3.zero;
				
				if (!audio.isPlaying){
					audio.Play();
				}
			}
		}else if (type == "stay"){
			if (obj.tag == "Trickster" && obj.GetComponent<Shiftshape>().form == Global.RAVEN){
				if (prevForm != Global.RAVEN){
					obj.GetComponent<CharacterMotor>().movement.velocity = Vector3.zero;
					
					if (!audio.isPlaying){
						audio.Play();
					}
				}
				prevForm = obj.GetComponent<Shiftshape>().form;
				
				child = obj.FindChild("RavenForm");
				oldGrav = child.GetComponent<MoveStats>().gravity;
				// With RavenForm gravity 10 and boost 1, gravity becomes 9 while inside.
				obj.GetComponent<CharacterMotor>().movement.gravity = oldGrav - boost;
			}else if (obj.tag == "Trickster"){
				prevForm = obj.GetComponent<Shiftshape>().form;
			}
		}else if (type == "out"){
			if (obj.tag == "Trickster" && obj.GetComponent<Shiftshape>().form == Global.RAVEN){
				child = obj.FindChild("RavenForm");
				oldGrav = child.GetComponent<MoveStats>().gravity;
				obj.GetComponent<CharacterMotor>().movement.gravity = oldGrav;
				
				// Caps upward speed on exit and also sets z velocity to 0.
				if (obj.GetComponent<CharacterMotor>().movement.velocity.y > exitYSpeed){
					obj.GetComponent<CharacterMotor>().movement.velocity = new Vector3(obj.GetComponent<CharacterMotor>().movement.velocity.x, exitYSpeed, 0);
				}
			}
		}
	}
}
