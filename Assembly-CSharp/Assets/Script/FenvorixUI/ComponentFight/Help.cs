/*
 * Two-page help overlay. Show creates it, parents it if a parent is given, and calls SetCallBack
 * before Start runs. Start loads the page image by language path plus page number and registers a
 * tap handler. If it starts on page 2, it grows from zero. Tapping page 1 moves to page 2. Tapping
 * page 2 runs the callback, then shrinks and slides the overlay toward a corner before destroying
 * it after 1 s.
 */
using UnityEngine;
using Fenvorix;

public class Help : BasePrefab {
	SimpleSprite ss;
	
	int iCount = 1;
	HelpCallBack cb;
	Vector3[] targetPos = new Vector3[2];
	Vector3 tPos;
	string path = string.Empty;
	
	int startIdx;
   	
	// Use this for initialization
	void Awake () {
		ss = gameObject.GetComponent<SimpleSprite>();
	}
	
	// Use this for initialization
	void Start () {
		targetPos[0] = new Vector3(-300,180,-45);
		targetPos[1] = new Vector3(0,-220,-45);
		// Example: page 1 on a CN device loads "help/bz1".
		path = @global.isCnDevice() ? "help/bz" : "help/eng/bz";  
		
		Utility.textureMgr.ResetSimpleSprite(ss,path+iCount, true);
		UIManager.instance.AddNonUIHitDelegate(new UIManager.PointerInfoDelegate(OnClickImg));
		
		if(iCount == 2)
		{
			transform.localScale = new Vector3(0,0,0);
			InvokeRepeating("UpdateScale",0.1f,0.03f);
		}
		
	}
	void UpdateScale()
	{
		// Grows 0.1 per tick and stops once past 1, so the final scale ends a little above 1.
		if(transform.localScale.x<=1)
			transform.localScale+=new Vector3(0.1f,0.1f,0.1f);
		else
			CancelInvoke("UpdateScale");
	}
	void OnClickImg( POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP
			&& ptr.hitInfo.collider.gameObject.name == "help")
		{
			if(iCount < 2)
			{
				iCount++;
				Utility.textureMgr.ResetSimpleSprite(ss,path+iCount, true);
			}
			else
			{
				if(cb != null)
				{
					cb();
				}
				// An overlay that started on page 2 leaves toward the upper left; otherwise it
				// leaves toward the bottom.
				if(startIdx == 2)
					tPos = targetPos[0];
				else
					tPos = targetPos[1];
				
				curDismiss = 0;
				InvokeRepeating("DisMiss",0.01f,0.03f);
				Destroy(gameObject,1);
			}
		}
	}
	
	
	
	float curDismiss = 0;
	void DisMiss()
	{
		if(gameObject.transform.localScale.x > 0)
		{
			curDismiss+=1;
			// Reaches the corner and zero scale after 6 ticks, about 0.18 s, after which the scale
			// check stops further moves.
			float lerpIdx = curDismiss/6.0f;
			gameObject.transform.localPosition = Vector3.Lerp(new Vector3(0,0,-40),tPos,lerpIdx);
			gameObject.transform.localScale = Vector3.Lerp(Vector3.one,Vector3.zero,lerpIdx);
		}
	}
	
	/// <summary>
	/// iMax sets both the starting page and the exit direction.
	/// </summary>
	void SetCallBack(int iMax,HelpCallBack callBack)
	{
		this.startIdx = iMax;
		this.iCount = iMax;
		this.cb = callBack;
	}
	
	public delegate void HelpCallBack();
	
	public static GameObject Show(int iMax,HelpCallBack callback,GameObject goParent)
	{
		GameObject obj = GameObject.Instantiate(Resources.Load("prefab/help")) as GameObject;
		if(goParent!=null)
		{
			obj.transform.parent = goParent.transform;
			obj.transform.localScale = new Vector3(1,1,1);
		}
		obj.GetComponent<Help>().SetCallBack(iMax,callback);
		obj.name = "help";
		return obj;
	}

	void OnDestroy()
	{
		if(UIManager.Exists())
		UIManager.instance.RemoveNonUIHitDelegate(new UIManager.PointerInfoDelegate(OnClickImg));
	}
}
