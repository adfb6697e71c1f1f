// Stands in for Unity's player loop: a host runs one frame with UnityEngine.Internal.PlayerLoop.RunFrame(deltaTime).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Internal {

	public static class PlayerLoop {
		class Invocation {
			public MonoBehaviour target;
			public string method;
			public float time;
			public float repeatRate;
		}

		static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		// One frame: Awake and Start for new scripts, FixedUpdate and Update, due Invokes and coroutines,
		// OnGUI, due Destroys, then a level asked for by Application.LoadLevel.
		public static void RunFrame(float deltaTime) {
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			Time.frameCount++;

			List<MonoBehaviour> scripts = new List<MonoBehaviour>();
			foreach (GameObject go in GameObject.all.ToArray()) {
				foreach (Component c in go.components.ToArray()) {
					if (c is MonoBehaviour) {
						scripts.Add((MonoBehaviour)c);
					}
				}
			}
			foreach (MonoBehaviour b in scripts) {
				// Awake waits for the script to be enabled here; Unity calls it on a disabled
				// script once its object is active.
				if (IsLive(b) && !b.started) {
					Wake(b);
					b.started = true;
					Call(b, "Start", null);
				}
			}
			// Each runs once a frame here with the frame's deltaTime; Unity runs FixedUpdate on a
			// fixed step, maybe several times or none.
			foreach (string message in new string[] { "FixedUpdate", "Update" }) {
				foreach (MonoBehaviour b in scripts) {
					if (IsLive(b) && b.started) {
						Call(b, message, null);
					}
				}
			}
			RunInvokes();
			RunCoroutines();
			foreach (MonoBehaviour b in scripts) {
				if (IsLive(b) && b.started) {
					Call(b, "OnGUI", null);
				}
			}
			foreach (KeyValuePair<Object, float> d in destroys.ToArray()) {
				if (d.Value <= Time.time) {
					destroys.Remove(d);
					Object.Destroy(d.Key);
				}
			}
			Application.FinishLoadLevel();
		}

		static bool IsLive(MonoBehaviour b) {
			return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;
		}

		internal static void Wake(MonoBehaviour b) {
			if (!b.awoken) {
				b.awoken = true;
				Call(b, "Awake", null);
			}
		}

		// Calls a script's method by name (with the value if it takes one) and starts an IEnumerator result
		// as a coroutine. An exception is logged, as Unity does. Returns whether the script has the method.
		internal static bool Call(MonoBehaviour b, string methodName, object value) {
			MethodInfo m = FindMethod(b.GetType(), methodName, value);
			if (m == null) {
				return false;
			}
			IEnumerator routine = Invoke(b, m, value) as IEnumerator;
			if (routine != null) {
				StartCoroutine(b, routine);
			}
			return true;
		}

		// Calls the method and gives back its result.
		internal static object Run(MonoBehaviour b, string methodName, object value) {
			MethodInfo m = FindMethod(b.GetType(), methodName, value);
			return m == null ? null : Invoke(b, m, value);
		}

		static object Invoke(MonoBehaviour b, MethodInfo m, object value) {
			try {
				return m.Invoke(b, m.GetParameters().Length == 0 ? null : new object[] { value });
			} catch (TargetInvocationException e) {
				Debug.LogException(e.InnerException);
			} catch (ArgumentException e) {
				Debug.LogException(e);
			}
			return null;
		}

		// A method of the script's own classes (private ones too); one taking the value comes first when a value is given.
		static MethodInfo FindMethod(Type type, string name, object value) {
			string key = type.FullName + "." + name + (value == null ? "" : "(value)");
			MethodInfo found;
			if (!methods.TryGetValue(key, out found)) {
				found = FindMethod(type, name, value == null ? 0 : 1) ?? FindMethod(type, name, value == null ? 1 : 0);
				methods[key] = found;
			}
			return found;
		}

		static MethodInfo FindMethod(Type type, string name, int parameters) {
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType) {
				foreach (MethodInfo m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) {
					if (m.Name == name && m.GetParameters().Length == parameters) {
						return m;
					}
				}
			}
			return null;
		}

		internal static void AddInvoke(MonoBehaviour b, string methodName, float time, float repeatRate) {
			invokes.Add(new Invocation { target = b, method = methodName, time = Time.time + time, repeatRate = repeatRate });
		}

		internal static void CancelInvoke(MonoBehaviour b, string methodName) {
			invokes.RemoveAll(i => ReferenceEquals(i.target, b) && i.method == methodName);
		}

		internal static bool IsInvoking(MonoBehaviour b, string methodName) {
			return invokes.Exists(i => ReferenceEquals(i.target, b) && i.method == methodName);
		}

		static void RunInvokes() {
			foreach (Invocation i in invokes.ToArray()) {
				if (!invokes.Contains(i) || i.time > Time.time) {
					continue;
				}
				if (i.target.destroyed || i.repeatRate < 0) {
					invokes.Remove(i);
				} else {
					i.time += i.repeatRate;
				}
				if (!i.target.destroyed && !Call(i.target, i.method, null)) {
					Debug.LogError("Trying to Invoke method: " + i.target.GetType().Name + "." + i.method + " couldn't be called.");
				}
			}
		}

		// Runs the routine up to its first yield.
		internal static Coroutine StartCoroutine(MonoBehaviour b, IEnumerator routine) {
			Coroutine c = new Coroutine { owner = b, routine = routine };
			Step(c);
			if (!c.done) {
				coroutines.Add(c);
			}
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour b) {
			foreach (Coroutine c in coroutines.ToArray()) {
				if (c.owner == b) {
					c.done = true;
					coroutines.Remove(c);
				}
			}
		}

		static void Step(Coroutine c) {
			c.frame = Time.frameCount;
			c.resumeAt = 0;
			c.waitFor = null;
			try {
				c.done = !c.routine.MoveNext();
			} catch (Exception e) {
				Debug.LogException(e);
				c.done = true;
			}
			if (!c.done) {
				object y = c.routine.Current;
				if (y is WaitForSeconds) {
					c.resumeAt = Time.time + ((WaitForSeconds)y).seconds;
				} else if (y is Coroutine) {
					c.waitFor = (Coroutine)y;
				}
			}
		}

		// A coroutine stops with its script's object; yield null waits for the next frame.
		static void RunCoroutines() {
			foreach (Coroutine c in coroutines.ToArray()) {
				if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) {
					c.done = true;
				} else if (c.frame < Time.frameCount && Time.time >= c.resumeAt && (c.waitFor == null || c.waitFor.done)) {
					Step(c);
				}
				if (c.done) {
					coroutines.Remove(c);
				}
			}
		}

		internal static void DestroyLater(Object obj, float t) {
			destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}
	}
}
