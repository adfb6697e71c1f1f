/*
 * Creates a mask sprite at Constant.MaskLayer depth, with a box collider the same size as the
 * sprite. The no-argument form covers the whole screen and names the object "mask". The other form
 * uses the given position and size and keeps the prefab's name.
 */
using UnityEngine;

public class Mask : BasePrefab {
	public static GameObject Show() {
		GameObject go = Instantiate(Resources.Load("prefab/Object/mask")) as GameObject;
	
		go.name = "mask";
		SimpleSprite sp = go.GetComponent<SimpleSprite>();
		sp.width  = Screen.width;
		sp.height = Screen.height;
		go.transform.position = new Vector3(0, 0, Constant.MaskLayer);
		
		BoxCollider bc = go.collider as BoxCollider;
		bc.size = new Vector3(Screen.width, Screen.height, 1f);
		
		return go;
	}
	
	public static GameObject Show(Vector3 pos, Vector3 size) {
		GameObject go = Instantiate(Resources.Load("prefab/Object/mask")) as GameObject;
		
		SimpleSprite sp = go.GetComponent<SimpleSprite>();
		sp.width  = size.x;
		sp.height = size.y;
		go.transform.position = new Vector3(pos.x, pos.y, Constant.MaskLayer);
		BoxCollider bc = go.collider as BoxCollider;
		bc.size = size;

		return go;
	}
}
