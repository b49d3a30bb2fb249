// Stand-in for Unity's UnityEngine objects (Object, Component, GameObject, Transform): the engine
// can't be had here, so these hold what the game's scripts call and nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		string objectName = "";
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		// As in Unity, a destroyed object compares equal to null.
		public static bool operator ==(Object a, Object b) {
			bool aNull = ReferenceEquals(a, null) || a.destroyed;
			bool bNull = ReferenceEquals(b, null) || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object other) { return ReferenceEquals(this, other); }
		public override int GetHashCode() { return base.GetHashCode(); }

		public static void Destroy(Object obj) {
			if (obj != null) {
				Engine.destroyQueue.Add(obj);
			}
		}

		public static void DontDestroyOnLoad(Object obj) {
			GameObject go = obj as GameObject ?? ((Component)obj).gameObject;
			go.keep = true;
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			GameObject copy = Copy((GameObject)original, null);
			// Unlike Unity, where a clone keeps its original's active state, the copy here is
			// always made active.
			copy.SetActive(true);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}

		static GameObject Copy(GameObject source, Transform parent) {
			GameObject go = new GameObject(source.name);
			go.tag = source.tag;
			go.layer = source.layer;
			go.SetActive(source.activeSelf);
			go.transform.parent = parent;
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localRotation = source.transform.localRotation;
			go.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components) {
				if (!(c is Transform)) {
					// Each component is a shallow MemberwiseClone. Unlike Unity's Instantiate,
					// references into the copied hierarchy are not remapped to the clone, and
					// arrays and lists stay shared with the original.
					Component clone = (Component)c.MemberwiseClone();
					MonoBehaviour script = clone as MonoBehaviour;
					if (script != null) {
						script.started = false;
					}
					go.Attach(clone);
				}
			}
			foreach (Transform child in source.transform.children) {
				Copy(child.gameObject, go.transform);
			}
			return go;
		}
	}

	public class Component : Object {
		internal GameObject owner;

		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }
		public string tag { get { return owner.tag; } set { owner.tag = value; } }
		public override string name { get { return owner.name; } set { owner.name = value; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Light light { get { return GetComponent<Light>(); } }

		public T GetComponent<T>() where T : Component {
			return owner.GetComponent<T>();
		}
	}

	public class Behaviour : Component {
		/// <summary>
		/// This is a plain field, so changing it sends no OnEnable or OnDisable, unlike Unity's
		/// enabled property.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;

		public static void print(object message) {
			Console.WriteLine(message);
		}
	}

	public sealed class GameObject : Object {
		internal List<Component> components = new List<Component>();
		internal bool activeSelf = true;
		internal bool keep;
		public string tag = "Untagged";
		public int layer;
		public Transform transform { get; private set; }

		public GameObject() {
			name = "New Game Object";
			transform = new Transform();
			Attach(transform);
			Engine.objects.Add(this);
		}

		public GameObject(string name) : this() {
			this.name = name;
		}

		internal bool activeInHierarchy {
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		internal void Attach(Component c) {
			c.owner = this;
			components.Add(c);
		}

		public T GetComponent<T>() where T : Component {
			foreach (Component c in components) {
				if (c is T && !c.destroyed) {
					return (T)c;
				}
			}
			return null;
		}

		// Null public arrays, lists and strings start empty, as Unity's serializer leaves them.
		public T AddComponent<T>() where T : Component, new() {
			// Unlike Unity, no Awake or OnEnable runs when a component is added; a script's first
			// message is Start, at the engine's next frame.
			T c = new T();
			foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance)) {
				if (f.GetValue(c) != null) {
					continue;
				}
				if (f.FieldType.IsArray) {
					f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
				}
				else if (f.FieldType == typeof(string)) {
					f.SetValue(c, "");
				}
				else if (typeof(IList).IsAssignableFrom(f.FieldType) && f.FieldType.GetConstructor(Type.EmptyTypes) != null) {
					f.SetValue(c, Activator.CreateInstance(f.FieldType));
				}
			}
			Attach(c);
			return c;
		}

		public static GameObject Find(string name) {
			foreach (GameObject go in Engine.objects) {
				if (go.name == name && go.activeInHierarchy) {
					return go;
				}
			}
			return null;
		}

		public void SetActive(bool value) {
			// Only the flag changes; unlike Unity, no OnEnable or OnDisable is sent.
			activeSelf = value;
		}
	}

	public class Transform : Component {
		internal List<Transform> children = new List<Transform>();
		Transform parentTransform;
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = new Vector3(1f, 1f, 1f);

		public Vector3 lossyScale {
			get { return parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale); }
		}

		public Vector3 position {
			get { return parent == null ? localPosition : parent.position + parent.rotation * Vector3.Scale(parent.lossyScale, localPosition); }
			set {
				if (parent == null) {
					localPosition = value;
				}
				else {
					Vector3 p = Quaternion.Inverse(parent.rotation) * (value - parent.position);
					Vector3 s = parent.lossyScale;
					localPosition = new Vector3(Divide(p.x, s.x), Divide(p.y, s.y), Divide(p.z, s.z));
				}
			}
		}

		static float Divide(float a, float b) {
			return b == 0f ? 0f : a / b;
		}

		public Quaternion rotation {
			get { return parent == null ? localRotation : parent.rotation * localRotation; }
			set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
		}

		// Setting the parent keeps the world position and rotation.
		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 p = position;
				Quaternion r = rotation;
				if (parentTransform != null) {
					parentTransform.children.Remove(this);
				}
				parentTransform = value;
				if (value != null) {
					value.children.Add(this);
				}
				position = p;
				rotation = r;
			}
		}

		public int childCount { get { return children.Count; } }

		public Transform FindChild(string name) {
			foreach (Transform child in children) {
				if (child.name == name) {
					return child;
				}
			}
			return null;
		}

		public void Rotate(Vector3 eulerAngles) {
			localRotation = localRotation * Quaternion.Euler(eulerAngles.x, eulerAngles.y, eulerAngles.z);
		}

		public void Rotate(Vector3 axis, float angle) {
			localRotation = localRotation * Quaternion.AngleAxis(angle, axis);
		}

		public void LookAt(Transform target) {
			rotation = Quaternion.FromToRotation(Vector3.forward, target.position - position);
		}
	}
}
