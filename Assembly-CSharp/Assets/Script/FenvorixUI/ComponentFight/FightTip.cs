/*
 * Shows one fight message at a time for three seconds. Show destroys any existing "toolTip",
 * creates and resizes a new one near the top centre, and sets its text. Awake makes the background
 * render through "2D_Main Camera" when that camera is found.
 */
using UnityEngine;
using Fenvorix;

public class FightTip : BasePrefab {
	
	public SpriteText stTxt;
	PackedSprite psBg;
	
	public static GameObject Show(string txt){
		GameObject go = GameObject.Find("toolTip");
		if(null != go)
			GameObject.Destroy(go);
		
		go = GameObject.Instantiate(Resources.Load("prefab/Object/FightTips")) as GameObject;
		CommFuc.ReSizeGameObject(go);
		go.transform.position = new Vector3(0,190*CommFuc.GetCurScreenDelta().y,-15);
		go.name = "toolTip";
		go.GetComponent<FightTip>().InitTxt(txt);
		return go;
	}
	
	public void InitTxt(string str){
		stTxt.Text = str;
		// The three-second lifetime counts from when the text is set.
		Destroy(gameObject,3);
	}
	
	// Use this for initialization
	void Awake () {
		psBg = gameObject.GetComponent<PackedSprite>();
		GameObject go = GameObject.Find("2D_Main Camera");
		if(go != null){
			Camera cam = go.GetComponent<Camera>();
			psBg.renderCamera = cam; 
		}
	}
	
	void Start () {
		
	}
	
	void Update () {
	}
}
