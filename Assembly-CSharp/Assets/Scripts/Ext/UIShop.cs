/*
 * Shop form with two tabs whose content is rebuilt by the CreateItem coroutine, one row per frame.
 * Tab 0 lists the d2gInfo entries. Tab 1 lists the g2tInfo tools first and then the g2mInfo
 * exchanges. Each row calls OnBuyItem with its index, which either passes the purchase on to the
 * "global" object or spends through the game data, then redraws the two balances. curPage is
 * static, so the shop reopens on the last tab shown.
 */
using UnityEngine;
using System.Collections;
using Fenvorix;


public class UIShop : HomeForms {
	
	public UIScrollList list;
	public UIButton btnBack;
	
	public UIRadioBtn[] btn = new UIRadioBtn[2];
	public SpriteText[] stNames; 
	public SpriteText[] nameNum;
	
	FenvorixClient.GameData gameData;
	
	GameObject shopGo;

	/// <summary>
	/// Shared by all instances, so it keeps its value after the shop closes.
	/// </summary>
	public static int curPage = 0;
	
	/*--Awake(初始化界面)--*/
	void Awake () {
		// The item prefab is loaded first. Then the two tab buttons are created from the
		// language-specific prefabs and pushed back to z 1.
		InitGameObject();

		string prefabPath = global.isCnDevice() ? "prefab/Object/shopBtn/btn" : "prefab/Object/shopBtn/eng/btn";
		for(int i = 0; i < 2; ++i){
			btn[i] = (Instantiate(Resources.Load(prefabPath + (i + 1))) as GameObject).GetComponent<UIRadioBtn>();
			btn[i].transform.parent = gameObject.transform;
			btn[i].transform.localPosition += new Vector3(0, 0, 1);
		}
	}

	void Start()
	{
		formPanel.BringIn();
		InitBaseContent();
	}
	
	void InitGameObject(){
		shopGo = Resources.Load("prefab/Object/prefabShopItem") as GameObject;
	}
	
	/*--移动按钮--*/
	void ResetBtnZ(int activePage){
		// The active tab is moved to z -1, in front of the other at z 1.
		btn[0].transform.localPosition = new Vector3(btn[0].transform.localPosition.x, btn[0].transform.localPosition.y, activePage == 0 ? -1 : 1);
		btn[1].transform.localPosition = new Vector3(btn[1].transform.localPosition.x, btn[1].transform.localPosition.y, activePage == 1 ? -1 : 1);
	}
	
	void SetTabBtn() {
		btn[0].Value = curPage == 0;
		btn[1].Value = curPage == 1;
	}
	
	/*--初始化内容--*/
	void InitBaseContent() {
	
		// The tab state is set before the coroutine builds the list. gameData has to be set before
		// RefreshInfo reads the balances.
		SetTabBtn();
		/*--创建商店道具列表--*/
		StartCoroutine(CreateItem());
		
		gameData = UIHome.instance.GetCurGameData();
		for(int i = 0; i < btn.Length; i++) {
			btn[i].Data = i;
			btn[i].AddInputDelegate(OnClickBtn);
		}
		btnBack.SetInputDelegate(OnClickBack);
		
		//infomation

		RefreshInfo();
	}
	
	void RefreshInfo() {
		// Row 0 shows info.money and row 1 shows info.gold, each after its own label.
		stNames[0].Text = Data.GetStringName(StringName.MoJin) + ":";
		nameNum[0].Text = gameData.info.money.ToString();
		Utility.textMgr.SpriteTextCat(nameNum[0], stNames[0], 5);
		
		stNames[1].Text = Data.GetStringName(StringName._MoZuan) + ":";
		nameNum[1].Text = gameData.info.gold.ToString();
		Utility.textMgr.SpriteTextCat(nameNum[1], stNames[1], 5);
	}
	
	void ScaleFlashMoney() {
		FlashChipIn.ScaleFlash(nameNum[0].gameObject,2f,0.1f, 0.2f);
	}
	void ScaleFlashGold() {
		FlashChipIn.ScaleFlash(nameNum[1].gameObject,2f,0.1f,0.2f);
	}
	
	/*--创建购买列表--*/
	IEnumerator CreateItem(){
		// Waits one frame before clearing the list and one after, then adds one row per frame.
		yield return null;
		list.ClearList();
		yield return null;
		ResetBtnZ(curPage);
		
		if(curPage == 1) {
			// Indices below g2tInfo.Count are tools, and the rest map to g2mInfo by subtracting
			// that count. For example, 5 tools and 3 exchanges give rows 0–4 for tools and rows
			// 5–7 for g2mInfo[0] to g2mInfo[2].
			for(int i=0; i < StaticData.g2mInfo.Length + StaticData.g2tInfo.Count; i++){
				if(i < StaticData.g2tInfo.Count) {
					UIListItemContainer lic = list.CreateItem(shopGo, (object)i) as UIListItemContainer;
					lic.gameObject.GetComponent<prefabShopItem>().InitWithFormat( 
						0, i,
						Data.GetStringName(StringName.Item0Name + i),
						Data.GetStringName(StringName.Item0Info + i), 
						StaticData.g2tInfo[i].gold.ToString(),
						OnBuyItem,
						1,
						StaticData.g2tInfo[i].tag,
						StaticData.g2tInfo[i].gold * 2);
				}else{
					UIListItemContainer lic = list.CreateItem(shopGo, (object)i) as UIListItemContainer;
					lic.gameObject.GetComponent<prefabShopItem>().InitWithFormat(
						0, i,
						Data.GetStringName(StringName.MoJin) + "x" + StaticData.g2mInfo[i - StaticData.g2tInfo.Count].money,
						Data.GetStringName(StringName.GetDiamondAfterBought, StaticData.g2mInfo[i - StaticData.g2tInfo.Count].money.ToString()),
						StaticData.g2mInfo[i - StaticData.g2tInfo.Count].gold.ToString(),
						OnBuyItem,
						1,
						StaticData.g2mInfo[i - StaticData.g2tInfo.Count].tag,
						-1);
				}
				yield return null;
			}
		} else {
			// Counts the rows with a gold amount so far; the discount labels follow that order.
			int discount_count = 0;
			for(int i=0; i<StaticData.d2gInfo.Count; i++) {
				UIListItemContainer lic = list.CreateItem(shopGo, (object)i) as UIListItemContainer;
				string strDicount = string.Empty;

				if(StaticData.d2gInfo[i].gold > 0) {
					// The first gold row has no discount text. The second gets NineDicount, the
					// third NineDicount + 1, and so on.
					if(discount_count > 0) {
						strDicount = Data.GetStringName(StringName.NineDicount + discount_count - 1);
					}
					lic.gameObject.GetComponent<prefabShopItem>().InitWithFormat(
						1, i,
						Data.GetStringName(StringName.MoZuan) + " x" + StaticData.d2gInfo[i].gold,
						strDicount,
						"$" + StaticData.d2gInfo[i].dollar,
						OnBuyItem,
						0,
						StaticData.d2gInfo[i].tag,
						-1);
					discount_count ++;	
				}else{
					// Rows without gold show the money amount instead, together with the
					// GetDiamondAfterBought text.
					strDicount = Data.GetStringName(StringName.GetDiamondAfterBought, StaticData.d2gInfo[i].money.ToString());
					lic.gameObject.GetComponent<prefabShopItem>().InitWithFormat(
						0, i,
						Data.GetStringName(StringName.MoJin) + " x" + StaticData.d2gInfo[i].money,
						strDicount,
						"$" + StaticData.d2gInfo[i].dollar,
						OnBuyItem,
						0,
						StaticData.d2gInfo[i].tag,
						-1);
				}
				yield return null;
			}
		}
		
		yield return null;
	}

	/*道具購買*/
	void OnBuyItem(int i) {
		// On tab 0 the index is sent to the "global" object as a WantBuyItem message, and nothing
		// is bought here.
		if(curPage == 0) {
			Utility.SendMsgTo("global", "WantBuyItem", i);
		}else if(curPage == 1) {
			if(i < StaticData.g2tInfo.Count) {
				// When BuyTool returns false, a box opens whose button switches to tab 0 through
				// Go2BuyGold.
				if(gameData.BuyTool(i)) {
					ScaleFlashGold();
					// Tool index 4 leaves the shop for the avatar choice scene and calls
					// SaveData.ChangeName.
					if(i == 4) {
						HomeForms.curForm = HomeForm.Null;
						LoadScene(Scene.ChooseAvatar);

						SaveData.ChangeName();
					}
				}else{
					MsgBoxMgr.Show(MsgBoxType.MsgBox_HomeInfo,
						new string[]{"\n\n" + Data.GetStringName(StringName.UrDiamondIsNotEnough)},
						Go2BuyGold,
						null, null, null, 0, 0, null, false,
						Data.GetStringName(StringName.BuyButton), 0);	
				}
			}else {
				// Indices past the tools are turned into a g2mInfo index before the exchange.
				if(gameData.Gold2Money(i - StaticData.g2tInfo.Count)) {
					RefreshInfo();	
				}else {
					MsgBoxMgr.Show(MsgBoxType.MsgBox_HomeInfo,
						new string[]{"\n\n" + Data.GetStringName(StringName.GoldIsNotEnought)},
						Go2BuyGold,
						null, null, null, 0, 0, null, false,
						Data.GetStringName(StringName.BuyButton), 0);	
				}
			}
				
			}
		// The balances are redrawn after every purchase attempt, whatever the outcome.
		RefreshInfo();
	}
	
	void Go2BuyGold() {
		ClickItem(0);
	}
	
	void OnClickBtn(ref POINTER_INFO ptr) {
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP) {
			Utility.audioPlayer.PlaySnd("sound/button");
			int i = (int)ptr.targetObj.Data;
			ClickItem(i);
		}
	}

	void ClickItem(int i) {
		// The list is rebuilt only when the tab actually changes.
		if(curPage != i) {
			curPage = i;
			SetTabBtn();
			StartCoroutine("CreateItem");
		}
	}

	void OnClickBack(ref POINTER_INFO ptr) {
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP) {
			Utility.audioPlayer.PlaySnd("sound/button");
			DestroyForm();
		}
	}
}
