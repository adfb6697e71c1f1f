/*
 * One shop entry. Awake points the listed sprites at the 2D camera. InitWithFormat fills in text,
 * icons and badges, and stores the buy callback with the item id. The button delegate calls that
 * callback on tap and sinks the text while pressed. Elements are hidden by shifting their local z
 * by 9999 rather than being disabled.
 */
using UnityEngine;

//uiShopItem对应的预制体，存储一个商品信息
public class prefabShopItem : BasePrefab
{
    public SpriteText stPrizeBefore; //优惠前价格
	public PackedSprite psDiamondIcon; //钻石图标
	public PackedSprite[] psMark; //右上角标志
	
	public PackedSprite[] icon; //iconFrame图标 ，金币0，钻石1
	public PackedSprite[] psTools; //道具图标:锤子0,指引石1,护罩2    顺序对应Constant中的toolID
	public SpriteText titleTxt; //标题
	public SpriteText contentTxt; //内容
	public SpriteText prizeTxt; //要花的钱
	public UIButton buyBtn; //购买按钮
	public PackedSprite iconFrame; //边框
	public SpriteText btnTxt;//按钮文字
	private OnChooseBtnDelegate buy; //购买按钮的回调函数
	
	public PackedSprite[]psNeed2Change;
	
	private int id;
	/// <summary>
	/// Rest position of the button text, captured in Start and restored on release.
	/// </summary>
	private Vector3 iniBtnPos;
	
	void Awake()
	{
	GameObject mainCamera=GameObject.Find("2D_Main Camera");
		if(mainCamera != null)
		{
			Camera camera=mainCamera.gameObject.GetComponent<Camera>();
			for (int i = 0; i < psNeed2Change.Length; i++)
			{
				psNeed2Change[i].renderCamera = camera;
			}	
		}
	}
	
	// Use this for initialization
	void Start ()
	{	
		buyBtn.Text=Data.GetStringName(StringName.BuyButton);
		iniBtnPos=btnTxt.transform.localPosition;
		buyBtn.SetInputDelegate(OnBuy);
	}
	
	//购买函数
	void OnBuy(ref POINTER_INFO ptr)
	{		
		if(ptr.evt==POINTER_INFO.INPUT_EVENT.TAP) //点击时发声音，并调用回调函数
		{
			Utility.audioPlayer.PlaySnd("sound/button");
			// buy is assigned only in InitWithFormat, so that must run before the first tap.
			buy(id);
		}
		
		
		//UIButton特殊处理(假的button) 文字按下和弹起的视觉效果时不一样的
		//按下时
		if(ptr.evt==POINTER_INFO.INPUT_EVENT.MOVE
			||ptr.evt==POINTER_INFO.INPUT_EVENT.PRESS)//按下的时候文字下沉
		{
			btnTxt.transform.localPosition=new Vector3(iniBtnPos.x,iniBtnPos.y-1,iniBtnPos.z);			
		}
		else if(ptr.evt==POINTER_INFO.INPUT_EVENT.TAP||ptr.evt==POINTER_INFO.INPUT_EVENT.RELEASE||ptr.evt==POINTER_INFO.INPUT_EVENT.MOVE_OFF
			||ptr.evt==POINTER_INFO.INPUT_EVENT.RELEASE_OFF)
		{
			btnTxt.transform.localPosition=iniBtnPos;
		}
		
		
		
	}
	
	//初始化信息
	public void InitWithFormat(int type,int idx,string title, string content, string prize, OnChooseBtnDelegate callback,int curList,int markIdx,int saleBefore=-1)
	{
		icon[type].Hide(false);
		// type picks the currency icon that stays: type 0 shows icon 0 and shifts icon 1 away, and
		// type 1 does the reverse. Only 0 and 1 are valid.
		icon[1-type].gameObject.transform.localPosition-=new Vector3(0,0,-9999f);

		//英文设备调整布局
		if(@global.isEngDevice() && curList==1)
		{
			contentTxt.CharacterSpacing=0.85f;
			prizeTxt.transform.localPosition=new Vector3(90,prizeTxt.transform.localPosition.y,prizeTxt.transform.localPosition.z);
		}
		
		
		
		for (int i = 0; i < psTools.Length; ++i) //初始把所有道具隐藏，再正确显示其中某一个
		{
			// In list 1, the tool at idx stays in place and both currency icons are shifted away.
			// Every other tool is shifted, and in list 0 all of them are.
			if (curList == 1 && i == idx)
			{
				icon[0].gameObject.transform.localPosition -= new Vector3(0, 0, -9999f);
				icon[1].gameObject.transform.localPosition -= new Vector3(0, 0, -9999f);
			}
			else
			{
				psTools[i].transform.localPosition -= new Vector3(0, 0, -9999f);
			}
		}

		titleTxt.Text= title;		
		contentTxt.Text= content;
		prizeTxt.Text=prize;
		buy=callback;
		id=idx;
		
		for (int i = 0; i < psMark.Length; i++) //库里本次展示的商品的对应的右上角角标，正确显示
		{
			// Every badge is shifted away and only markIdx is moved back, so an out-of-range
			// markIdx shows no badge.
			psMark[i].transform.localPosition -= new Vector3(0, 0, 9999f);
			if (i == markIdx)
				psMark[i].transform.localPosition += new Vector3(0, 0, 9999f);
		}
				
		if(saleBefore==-1 )
		{
				//没有优惠时隐藏原价
			prizeTxt.transform.localPosition = stPrizeBefore.transform.localPosition;//交换位置
			stPrizeBefore.transform.localPosition -= new Vector3(0, 0, 9999f);
			if(curList == 0)	prizeTxt.transform.localPosition -= new Vector3(30f,0,0);
		
				
		}
		else
		{
			stPrizeBefore.Text=saleBefore.ToString();
		}
			

		
		
		//售卖列表的商品隐藏钻石图标
		if(curList==0)	psDiamondIcon.transform.localPosition-=new Vector3(0,0,9999f);
		
	}
	

}
