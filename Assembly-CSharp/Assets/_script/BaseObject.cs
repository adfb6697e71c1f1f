/*
 * Gives UIBase subclasses a helper that instantiates a Resources prefab.
 */
using UnityEngine;

public class BaseObject : UIBase {
	protected GameObject InstanceObject(string path) {
		return Instantiate(Resources.Load(path)) as GameObject;
	}
}
