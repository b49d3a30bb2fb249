/*
 * Holds movement, jump and collider settings as public fields for other components to read; it has
 * no behaviour, and Start and Update are empty.
 */
using UnityEngine;

public class MoveStats : MonoBehaviour {
	public Vector3 colliderCenter;
	
	public bool canMove = true;
	public float maxSpeed = 6f;
	public float maxGroundAccel = 20f;
	public float maxAirAccel = 15f;
	public float gravity = 30f;
	public float maxFallSpeed = 20f;
	
	public bool canJump = true;
	public float jumpMin = 1;
	public float jumpMax = 3;
	
	public float colliderHeight = 0.4f;
	public float colliderRadius = 2;
	
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
