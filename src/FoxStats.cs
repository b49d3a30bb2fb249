using UnityEngine;

public class FoxStats : MonoBehaviour {

	/// <summary>
	/// Movement tuning for the fox form. These fields only hold values here.
	/// </summary>
	public float maxSpeed = 6f;

	//Initial speeds while on the ground and in the air.
	public float maxGroundAccel = 20f; 
	public float maxAirAccel = 15f;

	//Gravity variables.
	public float gravity = 30f; 
	public float maxFallSpeed = 20f;

	//Is this character capable of jumping?
	public bool canJump = true;

	//Initial and held jump variables.
	public float jumpMin = 1f;
	/// <summary>
	/// Jump height ranges from jumpMin for a tap to jumpMax when held.
	/// </summary>
	public float jumpMax = 3f;

	void Start () {
	
	
	}
	
	void Update () {
	
	}
}
