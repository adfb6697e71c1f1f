// Stands in for UnityEngine.Component, Behaviour and Transform (positions add up along the parents; nothing is drawn).
using System.Collections.Generic;

namespace UnityEngine {

	public class Component : Object {
		public GameObject gameObject { get; internal set; }

		public Transform transform { get { return gameObject.transform; } }

		public override string name {
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		// Unity 3: the active state of the component's GameObject
		public bool active {
			get { return gameObject.active; }
			set { gameObject.active = value; }
		}

		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }

		public T GetComponent<T>() {
			return gameObject.GetComponent<T>();
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options) {
			gameObject.SendMessage(methodName, value, options);
		}

		public void SendMessage(string methodName, object value) {
			gameObject.SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		}
	}

	public class Behaviour : Component {
		bool isEnabled = true;

		public bool enabled {
			get { return isEnabled; }
			set { isEnabled = value; }
		}
	}

	public class Transform : Component {
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; }
		public Vector3 localEulerAngles { get; set; }

		internal Transform() {
			localScale = Vector3.one;
		}

		public Vector3 position {
			// The world position is the plain sum of local positions up the parents; Unity would
			// also apply parent rotation and scale.
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		public Vector3 eulerAngles {
			get { return parentTransform == null ? localEulerAngles : parentTransform.eulerAngles + localEulerAngles; }
			set { localEulerAngles = parentTransform == null ? value : value - parentTransform.eulerAngles; }
		}

		public Quaternion localRotation {
			get { return new Quaternion { euler = localEulerAngles }; }
			set { localEulerAngles = value.euler; }
		}

		public Quaternion rotation {
			get { return new Quaternion { euler = eulerAngles }; }
			set { eulerAngles = value.euler; }
		}

		// Setting the parent keeps the world position, as in Unity.
		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 world = position;
				if (parentTransform != null) {
					parentTransform.children.Remove(this);
				}
				parentTransform = value;
				if (value != null) {
					value.children.Add(this);
				}
				position = world;
			}
		}

		public Transform GetChild(int index) {
			return children[index];
		}

		// A direct child by name.
		public Transform Find(string name) {
			// Unlike Unity, a name with slashes is not taken as a path to a deeper child.
			foreach (Transform child in children) {
				if (child.name == name) {
					return child;
				}
			}
			return null;
		}

		public void Rotate(Vector3 axis, float angle) {
			// Adds axis times angle to the Euler angles, while Unity composes a true rotation.
			localEulerAngles += axis * angle;
		}

		// Turns the object; its position stays (the scripts turn objects around their own position).
		public void RotateAround(Vector3 point, Vector3 axis, float angle) {
			localEulerAngles += axis * angle;
		}
	}
}
