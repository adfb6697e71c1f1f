/*
 * Spawns an arrow marker prefab named "arrow" at a world position with z forced to -49, and points
 * its sprite at the 2D main camera.
 */
using System;
using UnityEngine;

//将箭头抽象出来作为箭头提示
public class ArrowCtrl : BasePrefab 
{ 
	private PackedSprite ps;
	
	public static GameObject Show(Vector3 pos, bool removeOld = true) 
	{
		if (removeOld) 
		{
			// Find returns one match, so removeOld clears a single earlier arrow.
			GameObject o = GameObject.Find("arrow");
			if (o != null) 
			{
				Destroy(o);
			}
		}
		
		
		GameObject go = GameObject.Instantiate(Resources.Load("prefab/Object/Arrow")) as GameObject;
		CommFuc.ReSizeGameObject(go, true, false);
		go.name = "arrow";
		pos.z = -49;
		go.transform.position = pos;
		return go;
	}
	
	void Awake() 
	{
		ps = gameObject.GetComponent<PackedSprite>();		
		GameObject go = GameObject.Find("2D_Main Camera");
		if (go != null) 
		{
			Camera cam = go.GetComponent<Camera>();
			ps.renderCamera = cam;
		}
	}
}
