// Stand-in for the Standard Assets CharacterMotor with this game's additions: sideways run, jump and
// gravity for a CharacterController, written from what the game's scripts set and read.
using System;
using UnityEngine;

public class CharacterMotorMovement {
	public float maxForwardSpeed = 10f;
	public float maxBackwardsSpeed = 10f;
	public float maxSidewaysSpeed = 10f;
	public float maxGroundAcceleration = 30f;
	public float maxAirAcceleration = 20f;
	public float gravity = 10f;
	public float maxFallSpeed = 20f;
	public Vector3 velocity;
}

public class CharacterMotorJumping {
	public bool enabled = true;
	public float baseHeight = 1f;
	public float extraHeight = 4f;
}

public class CharacterMotor : MonoBehaviour {
	public bool canControl = true;
	public bool grounded;
	public CharacterMotorMovement movement = new CharacterMotorMovement();
	public CharacterMotorJumping jumping = new CharacterMotorJumping();
	public bool allowExternalForce;
	public Vector3 externalVelocity;
	bool jumpPressed;
	bool holdingJump;
	float jumpStartY;

	public Vector3 netVelocity {
		get { return allowExternalForce ? movement.velocity + externalVelocity : movement.velocity; }
	}

	public void SetVelocity(Vector3 velocity) {
		movement.velocity = velocity;
	}

	// The press is read each frame and carried out at the next physics step.
	void Update() {
		jumpPressed |= Input.GetButtonDown("Jump");
	}

	void FixedUpdate() {
		float dt = Time.deltaTime;
		Vector3 v = movement.velocity;
		float wanted = canControl ? Input.GetAxis("Horizontal") * movement.maxSidewaysSpeed : 0f;
		float accel = (grounded ? movement.maxGroundAcceleration : movement.maxAirAcceleration) * dt;
		v.x = v.x < wanted ? Math.Min(v.x + accel, wanted) : Math.Max(v.x - accel, wanted);
		if (canControl && jumping.enabled && grounded && jumpPressed) {
			v.y = MathF.Sqrt(2f * movement.gravity * jumping.baseHeight);
			jumpStartY = transform.position.y;
			holdingJump = true;
		}
		jumpPressed = false;
		// Held, the jump keeps its take-off speed until it has risen extraHeight.
		holdingJump = holdingJump && Input.GetButton("Jump") && v.y > 0f && transform.position.y - jumpStartY < jumping.extraHeight;
		if (!holdingJump) {
			v.y = Math.Max(v.y - movement.gravity * dt, -movement.maxFallSpeed);
		}
		movement.velocity = v;
		CollisionFlags flags = GetComponent<CharacterController>().Move(netVelocity * dt);
		grounded = (flags & CollisionFlags.Below) != 0;
		if ((grounded && v.y < 0f) || ((flags & CollisionFlags.Above) != 0 && v.y > 0f)) {
			movement.velocity.y = 0f;
		}
	}
}
