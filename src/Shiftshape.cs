/*
 * Keeps track of which of four forms the character is in and switches between them on button
 * input. The form number indexes guise and is compared against the Global form constants. Fox is
 * the hub: spider, raven and woman are entered only from fox, and each returns only to fox. Every
 * switch records prevForm, sets form, swaps which child renderer is shown, and then calls
 * SetStats. SetStats copies the new form's MoveStats into the CharacterMotor and the
 * CharacterController collider. Raven can drive horizontal motion through the motor's external
 * velocity, which is refreshed each frame while the raven is airborne.
 */
using UnityEngine;

public class Shiftshape : MonoBehaviour {

	public int form;
	/// <summary>
	/// The form held before the latest switch; SetStats reads it to detect a spider-to-fox change.
	/// </summary>
	private int prevForm;
	public bool canSpiderInAir;

	public bool resetVelOnRaven;
	public bool canAirSteerRaven;
	public bool canFoxDuringRaven;
	public bool foxOnLand = true;

	/// <summary>
	/// Indexed by the Global form constants, so its length must cover every constant that Start
	/// assigns.
	/// </summary>
	public Transform[] guise;

	/// <summary>
	/// Ray length used by SetAwayFromWall; ground closer than this counts as overlapping.
	/// </summary>
	public float spiderToFoxRaycastDistance;
	/// <summary>
	/// Extra distance added to every push out of SetAwayFromWall, beyond the measured overlap.
	/// </summary>
	public float spiderToFoxLeeway;
	public Vector3 shiftshapeJump;

	/// <summary>
	/// Cleared on entering raven and set when Glide is released while raven, if canFoxDuringRaven
	/// is true.
	/// </summary>
	public bool readyToFox;

	/// <summary>
	/// While true, a spider cannot turn back into a fox.
	/// </summary>
	public bool inSmallSpace;

	public float shiftSpiderMaxSpeed;

	void Start () {
		guise[Global.FOX] = transform.FindChild("FoxForm");
		guise[Global.SPIDER] = transform.FindChild("SpiderForm");
		guise[Global.RAVEN] = transform.FindChild("RavenForm");
		guise[Global.WOMAN] = transform.FindChild("WomanForm");
		form = Global.FOX;
		// Start also goes through SetStats, so the first setup triggers a shift poof as well.
		SetStats();
	}

	void Update () {
		if (!Global.paused) {
			if (GetComponent<CharacterMotor>().canControl) {
				if (Input.GetButtonDown("Shiftshape")) {
					ShiftFoxSpider();
				}
				if (Input.GetButtonDown("Glide")) {
					ShiftFoxRaven();
				}
				// Release is checked separately from press, so holding Glide through the switch
				// does not set the flag.
				if (Input.GetButtonUp("Glide") && form == Global.RAVEN && canFoxDuringRaven) {
					readyToFox = true;
				}
				if (form == Global.RAVEN) {
					CheckGrounded();
				}
			}
			CheckFacing();
		}
	}

	/// <summary>
	/// Facing right means a negative x scale on every guise. Only a sign that is wrong gets
	/// flipped, so repeated calls leave the scale unchanged. Nothing happens while control is
	/// disabled, so a scripted flip elsewhere is kept.
	/// </summary>
	void CheckFacing () {
		if (GetComponent<CharacterMotor>().canControl) {
			if (GetComponent<Trickster>().faceRight) {
				for (int k = 0; k < guise.Length; k++) {
					if (guise[k].localScale.x > 0) {
						guise[k].localScale = new Vector3(-guise[k].localScale.x, guise[k].localScale.y, guise[k].localScale.z);
					}
				}
			}
			else {
				for (int k = 0; k < guise.Length; k++) {
					if (guise[k].localScale.x < 0) {
						guise[k].localScale = new Vector3(-guise[k].localScale.x, guise[k].localScale.y, guise[k].localScale.z);
					}
				}
			}
		}
	}

	/// <summary>
	/// Glide turns a fox into a raven only while airborne. A raven turns back into a fox only when
	/// canFoxDuringRaven is true.
	/// </summary>
	void ShiftFoxRaven () {
		if (form == Global.FOX) {
			if (!GetComponent<CharacterMotor>().grounded) {
				prevForm = form;
				form = Global.RAVEN;
				readyToFox = false;
				transform.FindChild("FoxForm").renderer.enabled = false;
				transform.FindChild("RavenForm").renderer.enabled = true;
				SetStats();
				// The motor velocity is zeroed and external force is enabled, so horizontal motion
				// then comes only from SetRavenSpeed.
				if (resetVelOnRaven) {
					GetComponent<CharacterMotor>().SetVelocity(new Vector3(0f, 0f, 0f));
					GetComponent<CharacterMotor>().allowExternalForce = true;
					SetRavenSpeed();
				}
			}
		}
		else if (form == Global.RAVEN && canFoxDuringRaven) {
			EndRaven();
		}
	}

	/// <summary>
	/// Takes the raven guise's maxSpeed and negates it when facing left. For example, a maxSpeed of
	/// 8 while facing left gives an external velocity of (-8, 0, 0).
	/// </summary>
	public void SetRavenSpeed () {
		float velocityX = guise[Global.RAVEN].GetComponent<MoveStats>().maxSpeed;
		if (!GetComponent<Trickster>().faceRight) {
			velocityX = -velocityX;
		}
		GetComponent<CharacterMotor>().externalVelocity = new Vector3(velocityX, 0f, 0f);
	}

	/// <summary>
	/// Called only while the character is a raven. Touching ground ends raven form if foxOnLand is
	/// true. While airborne, the speed is reapplied so that a change of facing reverses the flight.
	/// </summary>
	void CheckGrounded () {
		if (GetComponent<CharacterMotor>().grounded) {
			if (foxOnLand) {
				EndRaven();
			}
		}
		else {
			if (resetVelOnRaven) {
				SetRavenSpeed();
			}
		}
	}

	/// <summary>
	/// Turning off external force before the form changes stops the raven velocity from driving the
	/// fox.
	/// </summary>
	void EndRaven () {
		
		GetComponent<CharacterMotor>().allowExternalForce = false;
		prevForm = form;
		form = Global.FOX;
		transform.FindChild("FoxForm").renderer.enabled = true;
		transform.FindChild("RavenForm").renderer.enabled = false;
		SetStats();
	}

	/// <summary>
	/// The spider needs ground under it unless canSpiderInAir is true. The return to fox is blocked
	/// while inSmallSpace is true.
	/// </summary>
	void ShiftFoxSpider () {
		if (form == Global.FOX) {
			if (GetComponent<CharacterMotor>().grounded || canSpiderInAir) {
				prevForm = form;
				form = Global.SPIDER;
				GetComponent<AnimationController>().SetClip(Global.SPIDER, "SpiderIdle");
				transform.FindChild("FoxForm").renderer.enabled = false;
				transform.FindChild("SpiderForm").renderer.enabled = true;
				SetStats();
			}
		}
		else if (form == Global.SPIDER && !inSmallSpace) {
			prevForm = form;
			form = Global.FOX;
			GetComponent<AnimationController>().SetClip(Global.FOX, "FoxIdle");
			transform.FindChild("FoxForm").renderer.enabled = true;
			transform.FindChild("SpiderForm").renderer.enabled = false;
			SetStats();
		}
	}

	/// <summary>
	/// Public entry point. A fox becomes a woman only when grounded, and its velocity is zeroed.
	/// Calling again while a woman returns to fox.
	/// </summary>
	public void ShiftFoxWoman () {
		if (form == Global.FOX) {
			if (GetComponent<CharacterMotor>().grounded) {
				prevForm = form;
				form = Global.WOMAN;
				GetComponent<CharacterMotor>().SetVelocity(new Vector3(0f, 0f, 0f));
				transform.FindChild("FoxForm").renderer.enabled = false;
				transform.FindChild("WomanForm").renderer.enabled = true;
				SetStats();
			}
		}
		else if (form == Global.WOMAN) {
			prevForm = form;
			form = Global.FOX;
			GetComponent<AnimationController>().SetClip(Global.FOX, "FoxIdle");
			transform.FindChild("FoxForm").renderer.enabled = true;
			transform.FindChild("WomanForm").renderer.enabled = false;
			SetStats();
		}
	}




	/// <summary>
	/// Must run after form and prevForm are updated, because it reads the new guise and the pair of
	/// forms. All three max speeds get the same MoveStats.maxSpeed.
	/// </summary>
	public void SetStats () {
		GetComponent<Trickster>().Poof("shift");

		MoveStats shapeStats = guise[form].GetComponent<MoveStats>();
		CharacterMotor tricksterStats = GetComponent<CharacterMotor>();
		tricksterStats.canControl = shapeStats.canMove;
		tricksterStats.movement.maxForwardSpeed = shapeStats.maxSpeed;
		tricksterStats.movement.maxBackwardsSpeed = shapeStats.maxSpeed;
		tricksterStats.movement.maxSidewaysSpeed = shapeStats.maxSpeed;
		tricksterStats.movement.maxGroundAcceleration = shapeStats.maxGroundAccel;
		tricksterStats.movement.maxAirAcceleration = shapeStats.maxAirAccel;
		tricksterStats.movement.gravity = shapeStats.gravity;
		tricksterStats.movement.maxFallSpeed = shapeStats.maxFallSpeed;
		tricksterStats.jumping.enabled = shapeStats.canJump;
		tricksterStats.jumping.baseHeight = shapeStats.jumpMin;
		tricksterStats.jumping.extraHeight = shapeStats.jumpMax;
		// Pushes a spider that becomes a fox away from nearby ground before the collider grows.
		// Other form changes skip the push.
		if (prevForm == Global.SPIDER && form == Global.FOX) {
			SetAwayFromWall(tricksterStats);
		}
		GetComponent<CharacterController>().center = shapeStats.colliderCenter;
		GetComponent<CharacterController>().height = shapeStats.colliderHeight;
		GetComponent<CharacterController>().radius = shapeStats.colliderRadius;

	}

	/// <summary>
	/// Casts rays down, then left, then right against the ground and light-ground layers. Each ray
	/// starts from the position left by the previous push. A hit moves the character away by the
	/// distance still missing plus the leeway. For example, with a ray distance of 2, a hit at 0.5
	/// and a leeway of 0.1, the move is 1.6.
	/// </summary>
	void SetAwayFromWall (CharacterMotor baseStats) {
		int groundLayer = Global.GROUND;
		int lightGroundLayer = Global.LIGHTGROUND;
		int layerMask = (1 << groundLayer) | (1 << lightGroundLayer);
		RaycastHit hit;
		if (Physics.Raycast(transform.position, Vector3.down, out hit, spiderToFoxRaycastDistance, layerMask)) {
			float diff = (spiderToFoxRaycastDistance - hit.distance) + spiderToFoxLeeway;
			transform.position = new Vector3(transform.position.x, transform.position.y + diff, transform.position.z);
		}
		if (Physics.Raycast(transform.position, Vector3.left, out hit, spiderToFoxRaycastDistance, layerMask)) {
			float diff = (spiderToFoxRaycastDistance - hit.distance) + spiderToFoxLeeway;
			transform.position = new Vector3(transform.position.x + diff, transform.position.y, transform.position.z);
		}
		if (Physics.Raycast(transform.position, Vector3.right, out hit, spiderToFoxRaycastDistance, layerMask)) {
			float diff = (spiderToFoxRaycastDistance - hit.distance) + spiderToFoxLeeway;
			transform.position = new Vector3(transform.position.x - diff, transform.position.y, transform.position.z);
		}
	}
}
