/*
 * Item effect prefab: Show spawns it at a position, plays the given animation and brings in its
 * panel. Update then grows it each frame until it reaches triple size, dismisses the panel, runs
 * the callback and destroys it.
 */
using UnityEngine;

//道具效果特效 
public class toolEffect : BasePrefab
{
	public delegate void OnEffectDonwDelegate();

	OnEffectDonwDelegate effectDone;
	
	
	PackedSprite ps;
	UIPanel panel;
	bool bScale;//是否正在缩放
	
	void Awake ()
	{
			panel = gameObject.GetComponent<UIPanel>();
			ps = gameObject.GetComponent<PackedSprite>();
			GameObject obj = GameObject.Find("2D_Main Camera");
			
		if(obj != null)
		{
				Camera camera= obj.GetComponent<Camera>();
				ps.renderCamera = camera;	
		}
	}

		//在某位置显示道具效果
	public static GameObject Show(Vector3 pos,int id,OnEffectDonwDelegate callBack)
	{
		GameObject go = Instantiate(Resources.Load("prefab/Object/toolEffect")) as GameObject;
		go.transform.position = pos;
		go.GetComponent<toolEffect>().ShowEffect(id,callBack);
		return go;
		
	}
	
	//显示道具效果
	public void ShowEffect(int playID,OnEffectDonwDelegate callBack)
	{

		ps.PlayAnim(playID);
		panel.BringIn();
		effectDone = callBack;
		bScale = true;
	
	
	}
	
	void Update()
	{

		if(bScale)
			gameObject.transform.localScale += new Vector3(0.15f,0.15f,0.15f); //缩放

		if(gameObject.transform.localScale.x >= 3)
		{
			//缩放结束后销毁物体
			bScale = false;
			panel.Dismiss();
			// Scale is reset before the callback runs and the object is destroyed.
			gameObject.transform.localScale = Vector3.one;
			if(effectDone != null)
				effectDone();
			Destroy(gameObject);
		}
	}
}
