// Stand-in for Unity's physics (colliders, CharacterController, Rigidbody, raycasts, trigger and
// collision messages): the engine can't be had here, so shapes are unrotated boxes only.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class Collider : Component {
		public bool enabled = true;
		public bool isTrigger;
		internal HashSet<Collider> touching = new HashSet<Collider>();

		internal virtual Vector3 Center { get { return Vector3.zero; } }
		internal virtual Vector3 Size { get { return Vector3.zero; } }

		// The world box: center and size scaled by the absolute lossy scale about the transform.
		internal void Box(out Vector3 min, out Vector3 max) {
			Vector3 s = transform.lossyScale;
			s = new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z));
			Vector3 c = transform.position + Vector3.Scale(s, Center);
			Vector3 half = Vector3.Scale(s, Size) * 0.5f;
			min = c - half;
			max = c + half;
		}

		// The nearest object, itself included, with a Rigidbody or CharacterController.
		internal GameObject Body {
			get {
				for (Transform t = transform; t != null; t = t.parent) {
					if (t.GetComponent<Rigidbody>() != null || t.GetComponent<CharacterController>() != null) {
						return t.gameObject;
					}
				}
				return null;
			}
		}
	}

	public class BoxCollider : Collider {
		public Vector3 center;
		public Vector3 size = new Vector3(1f, 1f, 1f);

		internal override Vector3 Center { get { return center; } }
		internal override Vector3 Size { get { return size; } }
	}

	[Flags]
	public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

	public class CharacterController : Collider {
		public Vector3 center;
		public float height = 2f;
		public float radius = 0.5f;
		public bool isGrounded;

		internal override Vector3 Center { get { return center; } }
		internal override Vector3 Size { get { return new Vector3(radius, Math.Max(height / 2f, radius), radius) * 2f; } }

		/// <summary>
		/// The box moves with no step offset, slope limit or skin width, unlike Unity's controller,
		/// which climbs small steps and will not walk up steep slopes.
		/// </summary>
		public CollisionFlags Move(Vector3 motion) {
			bool[] blocked = Physics.Sweep(this, motion);
			CollisionFlags flags = CollisionFlags.None;
			if (blocked[0] || blocked[2]) {
				flags |= CollisionFlags.Sides;
			}
			if (blocked[1]) {
				flags |= motion.y < 0f ? CollisionFlags.Below : CollisionFlags.Above;
			}
			isGrounded = (flags & CollisionFlags.Below) != 0;
			return flags;
		}
	}

	public class Rigidbody : Component {
		public Vector3 velocity;
		public bool useGravity = true;
		public bool isKinematic;
	}

	public class Collision {
		public GameObject gameObject;
	}

	public struct RaycastHit {
		public Collider collider;
		public float distance;
	}

	public static class Physics {
		const float Skin = 1e-4f;
		static HashSet<(Collider, Collider)> overlaps = new HashSet<(Collider, Collider)>();

		internal static void Reset() {
			overlaps.Clear();
		}

		internal static List<Collider> Colliders() {
			List<Collider> list = new List<Collider>();
			foreach (GameObject go in Engine.objects) {
				if (go.activeInHierarchy) {
					foreach (Component c in go.components) {
						if (c is Collider && ((Collider)c).enabled && !c.destroyed) {
							list.Add((Collider)c);
						}
					}
				}
			}
			return list;
		}

		static bool Overlap(Collider a, Collider b, float skin) {
			Vector3 aMin, aMax, bMin, bMax;
			a.Box(out aMin, out aMax);
			b.Box(out bMin, out bMax);
			for (int i = 0; i < 3; i++) {
				if (aMin[i] >= bMax[i] - skin || bMin[i] >= aMax[i] - skin) {
					return false;
				}
			}
			return true;
		}

		// Moves the mover's object one axis at a time, stopping against solid colliders that it did
		// not already overlap; says which axes were blocked and sends OnCollisionEnter on first contact.
		internal static bool[] Sweep(Collider self, Vector3 motion) {
			GameObject body = self.Body;
			List<Collider> solids = new List<Collider>();
			foreach (Collider c in Colliders()) {
				if (!c.isTrigger && c.Body != body && !Overlap(self, c, Skin)) {
					solids.Add(c);
				}
			}
			bool[] blocked = new bool[3];
			HashSet<Collider> touching = new HashSet<Collider>();
			for (int axis = 0; axis < 3; axis++) {
				float d = motion[axis];
				if (d == 0f) {
					continue;
				}
				Vector3 min, max, oMin, oMax;
				self.Box(out min, out max);
				List<(Collider, float)> stops = new List<(Collider, float)>();
				foreach (Collider c in solids) {
					c.Box(out oMin, out oMax);
					bool across = true;
					for (int i = 0; i < 3; i++) {
						if (i != axis && (min[i] >= oMax[i] - Skin || oMin[i] >= max[i] - Skin)) {
							across = false;
						}
					}
					if (across && d > 0f && max[axis] <= oMin[axis] + Skin && max[axis] + d > oMin[axis]) {
						stops.Add((c, Math.Max(0f, oMin[axis] - max[axis])));
						d = Math.Min(d, stops[stops.Count - 1].Item2);
					}
					else if (across && d < 0f && min[axis] >= oMax[axis] - Skin && min[axis] + d < oMax[axis]) {
						stops.Add((c, Math.Min(0f, oMax[axis] - min[axis])));
						d = Math.Max(d, stops[stops.Count - 1].Item2);
					}
				}
				foreach ((Collider c, float limit) in stops) {
					if (Math.Abs(limit - d) < Skin) {
						touching.Add(c);
						blocked[axis] = true;
					}
				}
				Vector3 step = Vector3.zero;
				step[axis] = d;
				body.transform.position = body.transform.position + step;
			}
			foreach (Collider c in touching) {
				if (!self.touching.Contains(c)) {
					// When the mover is a CharacterController, both objects get OnCollisionEnter
					// here, whereas in Unity a controller's Move sends OnControllerColliderHit to
					// the controller and no OnCollisionEnter.
					Engine.Send(body, "OnCollisionEnter", new Collision { gameObject = c.gameObject });
					Engine.Send(c.gameObject, "OnCollisionEnter", new Collision { gameObject = body });
				}
			}
			self.touching = touching;
			return blocked;
		}

		internal static void Step(float deltaTime) {
			foreach (GameObject go in Engine.objects.ToArray()) {
				Rigidbody rb = go.GetComponent<Rigidbody>();
				if (rb == null || rb.isKinematic || !go.activeInHierarchy || go.destroyed) {
					continue;
				}
				if (rb.useGravity) {
					// Gravity is fixed here, while Unity takes it from Physics.gravity, which is
					// 9.81 downward by default.
					rb.velocity.y -= 9.81f * deltaTime;
				}
				Collider self = go.GetComponent<Collider>();
				if (self == null) {
					go.transform.position = go.transform.position + rb.velocity * deltaTime;
					continue;
				}
				bool[] blocked = Sweep(self, rb.velocity * deltaTime);
				for (int axis = 0; axis < 3; axis++) {
					if (blocked[axis]) {
						rb.velocity[axis] = 0f;
					}
				}
			}
			Triggers();
		}

		// Enter, stay and exit for each pair with a trigger and a body between them.
		static void Triggers() {
			List<Collider> all = Colliders();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < all.Count; i++) {
				for (int j = i + 1; j < all.Count; j++) {
					Collider a = all[i], b = all[j];
					if (!a.isTrigger && !b.isTrigger) {
						continue;
					}
					GameObject aBody = a.Body, bBody = b.Body;
					if ((aBody == null && bBody == null) || aBody == bBody || !Overlap(a, b, 0f)) {
						continue;
					}
					if (overlaps.Contains((b, a))) {
						(a, b) = (b, a);
					}
					now.Add((a, b));
				}
			}
			// Stay follows Enter on the step an overlap begins, and comes on each step after it.
			foreach ((Collider a, Collider b) in now) {
				if (!overlaps.Contains((a, b))) {
					Engine.Send(a.gameObject, "OnTriggerEnter", b);
					Engine.Send(b.gameObject, "OnTriggerEnter", a);
				}
				Engine.Send(a.gameObject, "OnTriggerStay", b);
				Engine.Send(b.gameObject, "OnTriggerStay", a);
			}
			foreach ((Collider a, Collider b) in overlaps) {
				if (!now.Contains((a, b))) {
					Engine.Send(a.gameObject, "OnTriggerExit", b);
					Engine.Send(b.gameObject, "OnTriggerExit", a);
				}
			}
			overlaps = now;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) {
			hitInfo = new RaycastHit();
			hitInfo.distance = float.MaxValue;
			Vector3 dir = direction.normalized;
			foreach (Collider c in Colliders()) {
				if ((layerMask & (1 << c.gameObject.layer)) == 0) {
					continue;
				}
				Vector3 min, max;
				c.Box(out min, out max);
				float near = 0f, far = maxDistance;
				bool inside = true;
				for (int i = 0; i < 3 && near <= far; i++) {
					inside &= origin[i] > min[i] && origin[i] < max[i];
					if (Math.Abs(dir[i]) < 1e-8f) {
						if (origin[i] < min[i] || origin[i] > max[i]) {
							near = far + 1f;
						}
						continue;
					}
					float t1 = (min[i] - origin[i]) / dir[i], t2 = (max[i] - origin[i]) / dir[i];
					near = Math.Max(near, Math.Min(t1, t2));
					far = Math.Min(far, Math.Max(t1, t2));
				}
				if (!inside && near <= far && near < hitInfo.distance) {
					hitInfo.collider = c;
					hitInfo.distance = near;
				}
			}
			return hitInfo.collider != null;
		}
	}
}
