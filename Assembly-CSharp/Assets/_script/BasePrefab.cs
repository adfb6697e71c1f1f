/*
 * Hides objects by moving them 9999 units out on every local axis instead of deactivating them.
 */
using UnityEngine;

public class BasePrefab : BaseObject {
	protected void HideObject(GameObject hideGo) {
		hideGo.transform.localPosition = 9999 * Vector3.one;
	}
}
