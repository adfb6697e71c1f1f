// Stands in for EZ GUI's UIManager: the scene's UIManager keeps its non-UI hit delegates and blockInput.
using UnityEngine;

public class UIManager : MonoBehaviour {
	public delegate void PointerInfoDelegate(POINTER_INFO ptr);

	static UIManager s_Instance;
	PointerInfoDelegate nonUIHitDelegates;

	public bool blockInput;

	public static UIManager instance {
		get {
			if (s_Instance == null) {
				GameObject go = GameObject.Find("UIManager");
				s_Instance = go == null ? null : go.GetComponent<UIManager>();
			}
			return s_Instance;
		}
	}

	public static bool Exists() {
		return instance != null;
	}

	void Awake() {
		s_Instance = this;
	}

	public void AddNonUIHitDelegate(PointerInfoDelegate del) {
		nonUIHitDelegates += del;
	}

	public void RemoveNonUIHitDelegate(PointerInfoDelegate del) {
		nonUIHitDelegates -= del;
	}
}
