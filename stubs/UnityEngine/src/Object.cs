// Stands in for UnityEngine.Object: names, Instantiate, Destroy, DontDestroyOnLoad, and a destroyed object equals null.
using System;
using UnityEngine.Internal;

namespace UnityEngine {

	public class Object {
		string objectName;
		internal bool destroyed;

		public virtual string name {
			get { return objectName; }
			set { objectName = value; }
		}

		public static Object Instantiate(Object original) {
			if (original == null) {
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			GameObject go = original as GameObject;
			if (go != null) {
				GameObject copy = go.Clone(null);
				copy.WakeAll();
				return copy;
			}
			Component c = original as Component;
			if (c != null) {
				GameObject copy = c.gameObject.Clone(null);
				copy.WakeAll();
				return copy.components[c.gameObject.components.IndexOf(c)];
			}
			return original.Copy();
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			Object copy = Instantiate(original);
			Transform t = copy is GameObject ? ((GameObject)copy).transform : (copy is Component ? ((Component)copy).transform : null);
			if (t != null) {
				t.position = position;
				t.rotation = rotation;
			}
			return copy;
		}

		public static void Destroy(Object obj) {
			if (obj == null) {
				return;
			}
			// Destruction happens at once here, children and components included, while Unity
			// waits until the end of the current frame.
			if (obj is GameObject) {
				((GameObject)obj).DestroyNow();
			} else if (obj is Component) {
				((Component)obj).gameObject.RemoveComponent((Component)obj);
			} else {
				obj.destroyed = true;
			}
		}

		public static void Destroy(Object obj, float t) {
			if (t <= 0) {
				Destroy(obj);
			} else {
				PlayerLoop.DestroyLater(obj, t);
			}
		}

		// The object's whole hierarchy outlives Application.LoadLevel.
		public static void DontDestroyOnLoad(Object target) {
			GameObject go = target is Component ? ((Component)target).gameObject : target as GameObject;
			if (go != null) {
				go.keepOnLoad = true;
			}
		}

		internal Object Copy() {
			return (Object)MemberwiseClone();
		}

		public static implicit operator bool(Object o) {
			return o != null;
		}

		public static bool operator ==(Object a, Object b) {
			bool aNull = (object)a == null || a.destroyed;
			bool bNull = (object)b == null || b.destroyed;
			if (aNull || bNull) {
				return aNull && bNull;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) {
			return !(a == b);
		}

		public override bool Equals(object other) {
			return other is Object && this == (Object)other;
		}

		public override int GetHashCode() {
			return base.GetHashCode();
		}
	}

	public class ScriptableObject : Object {
	}
}
