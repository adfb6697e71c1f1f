// Stands in for UnityEngine.MonoBehaviour: Invoke, InvokeRepeating and coroutines, run by PlayerLoop.
using System.Collections;
using UnityEngine.Internal;

namespace UnityEngine {

	public class MonoBehaviour : Behaviour {
		internal bool awoken;
		internal bool started;

		public void Invoke(string methodName, float time) {
			PlayerLoop.AddInvoke(this, methodName, time, -1);
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate) {
			PlayerLoop.AddInvoke(this, methodName, time, repeatRate);
		}

		public void CancelInvoke(string methodName) {
			PlayerLoop.CancelInvoke(this, methodName);
		}

		public bool IsInvoking(string methodName) {
			return PlayerLoop.IsInvoking(this, methodName);
		}

		public Coroutine StartCoroutine(IEnumerator routine) {
			// Starts on an inactive object too; Unity logs an error and starts nothing.
			return PlayerLoop.StartCoroutine(this, routine);
		}

		public Coroutine StartCoroutine(string methodName) {
			IEnumerator routine = PlayerLoop.Run(this, methodName, null) as IEnumerator;
			if (routine == null) {
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			return StartCoroutine(routine);
		}

		public void StopAllCoroutines() {
			PlayerLoop.StopCoroutines(this);
		}
	}

	public class YieldInstruction {
	}

	public sealed class WaitForSeconds : YieldInstruction {
		internal float seconds;

		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}

	public sealed class Coroutine : YieldInstruction {
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool done;
		internal int frame;
		internal float resumeAt;
		internal Coroutine waitFor;
	}
}
