// Stands in for UnityEngine.GameObject: the registry of live objects, their components, activity and messages.
using System;
using System.Collections.Generic;
using UnityEngine.Internal;

namespace UnityEngine {

	public enum SendMessageOptions {
		RequireReceiver = 0,
		DontRequireReceiver = 1,
	}

	public sealed class GameObject : Object {
		// every live GameObject, in creation order
		internal static readonly List<GameObject> all = new List<GameObject>();

		internal readonly List<Component> components = new List<Component>();
		internal bool keepOnLoad;
		bool activeSelf = true;

		public int layer;

		public GameObject() : this("New Game Object") {
		}

		public GameObject(string name) {
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			all.Add(this);
		}

		public Transform transform { get; private set; }

		public GameObject gameObject { get { return this; } }

		public bool active {
			get { return activeSelf; }
			set { activeSelf = value; }
		}

		internal bool activeInHierarchy {
			get { return activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActiveRecursively(bool state) {
			activeSelf = state;
			foreach (Transform child in transform.children.ToArray()) {
				child.gameObject.SetActiveRecursively(state);
			}
		}

		public Camera camera { get { return GetComponent<Camera>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }

		// The first active object of that name.
		public static GameObject Find(string name) {
			foreach (GameObject go in all) {
				if (go.name == name && go.activeInHierarchy) {
					return go;
				}
			}
			return null;
		}

		public T GetComponent<T>() {
			foreach (Component c in components) {
				if (c is T) {
					return (T)(object)c;
				}
			}
			return default(T);
		}

		public T AddComponent<T>() where T : Component {
			return (T)AddComponent(typeof(T));
		}

		// The script's class is looked up by name in the loaded assemblies.
		public Component AddComponent(string className) {
			foreach (System.Reflection.Assembly asm in AppDomain.CurrentDomain.GetAssemblies()) {
				Type type = asm.GetType(className) ?? asm.GetType("UnityEngine." + className);
				if (type != null && typeof(Component).IsAssignableFrom(type)) {
					return AddComponent(type);
				}
			}
			Debug.LogError("Can't add component because class '" + className + "' doesn't exist!");
			return null;
		}

		public Component AddComponent(Type type) {
			Component c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			return c;
		}

		internal void Attach(Component c) {
			c.gameObject = this;
			components.Add(c);
			if (c is MonoBehaviour && activeInHierarchy) {
				PlayerLoop.Wake((MonoBehaviour)c);
			}
		}

		// Awake for the scripts of a new copy, once all of it is there.
		internal void WakeAll() {
			foreach (Component c in components.ToArray()) {
				if (c is MonoBehaviour && activeInHierarchy) {
					PlayerLoop.Wake((MonoBehaviour)c);
				}
			}
			foreach (Transform child in transform.children.ToArray()) {
				child.gameObject.WakeAll();
			}
		}

		internal void RemoveComponent(Component c) {
			if (components.Remove(c)) {
				if (c is MonoBehaviour && ((MonoBehaviour)c).awoken) {
					PlayerLoop.Call((MonoBehaviour)c, "OnDestroy", null);
				}
				c.destroyed = true;
			}
		}

		// Calls the method on every script of the object; a method returning IEnumerator starts as a coroutine.
		public void SendMessage(string methodName, object value, SendMessageOptions options) {
			bool received = false;
			foreach (Component c in components.ToArray()) {
				if (c is MonoBehaviour && !c.destroyed) {
					received |= PlayerLoop.Call((MonoBehaviour)c, methodName, value);
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver) {
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}

		public void SendMessage(string methodName) {
			SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		}

		// A copy of the object, its components and children (fields are copied as they are).
		internal GameObject Clone(Transform parent) {
			GameObject copy = new GameObject(parent == null ? name + "(Clone)" : name);
			copy.layer = layer;
			copy.activeSelf = activeSelf;
			copy.transform.parent = parent;
			copy.transform.localPosition = transform.localPosition;
			copy.transform.localScale = transform.localScale;
			copy.transform.localEulerAngles = transform.localEulerAngles;
			foreach (Transform child in transform.children) {
				child.gameObject.Clone(copy.transform);
			}
			foreach (Component c in components) {
				if (!(c is Transform)) {
					// MemberwiseClone shares reference fields with the original, so a field that
					// points into the original hierarchy still points there, whereas Unity remaps
					// such references to the matching parts of the copy.
					Component cc = (Component)c.Copy();
					if (cc is MonoBehaviour) {
						((MonoBehaviour)cc).awoken = false;
						((MonoBehaviour)cc).started = false;
					}
					cc.gameObject = copy;
					copy.components.Add(cc);
				}
			}
			return copy;
		}

		internal void DestroyNow() {
			if (destroyed) {
				return;
			}
			foreach (Transform child in transform.children.ToArray()) {
				child.gameObject.DestroyNow();
			}
			transform.parent = null;
			foreach (Component c in components.ToArray()) {
				RemoveComponent(c);
			}
			destroyed = true;
			all.Remove(this);
		}
	}
}
