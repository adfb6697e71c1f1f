/*
 * Shows leaderboards in two tabs, one per top-list type, using the current game data. Start builds
 * the tab buttons and, after 0.33 s, requests the selected list and the player's own position.
 * Tapping another tab requests both for the new type. OnReceiveTopList and OnReceiveMyPos redraw
 * only when the reply is for the tab still shown, so replies for a tab the player has left are
 * ignored. CreateItem fills the scroll list in pages of up to 25 rows and ends each page with a
 * button that appends the next page.
 */
using UnityEngine;

public class UIRank : HomeForms {
	public PackedSprite psTitle;
	public PackedSprite psMozuanIcon;
	
	public UIScrollList slRankList;
	public GameObject btnGroup;
	public UIButton backBtn;
	
	public SpriteText[] stTitle;
	public SpriteText[] stMyInfo;
	public PackedSprite[] frameNeed2ChangeCamera;
	public SpriteText updateTime;
	
	UIRadioBtn[] rbtnChoose;
	
	FenvorixClient.GameData gameData;
	
	/// <summary>
	/// Index of the list on show. It is compared with FenvorixClient.TopListType values and also
	/// indexes toplists and posInToplist.
	/// </summary>
	int curItem;
	
	UIListButton lbAnother;
	/// <summary>
	/// Index of the first entry the next page will show; it is reset to 0 when the list is cleared.
	/// </summary>
	int itemIdx = 0;
	
	void Awake() {
		gameData = UIHome.instance.GetCurGameData();
		
		GameObject go2DCamera = GameObject.Find("2D_Main Camera");
		if(go2DCamera != null) {
			Camera cam2D = go2DCamera.GetComponent<Camera>();
			for(int i = 0; i < frameNeed2ChangeCamera.Length; i++)
				frameNeed2ChangeCamera[i].renderCamera = cam2D;
			psMozuanIcon.renderCamera = cam2D;
		}
	}
	
	void Start () {
		psTitle.PlayAnim(global.GetLangIdx());
		// radiobtn
		rbtnChoose = new UIRadioBtn[2];
		string prefabPath = global.GetLangIdx() == 0 ? "prefab/Object/rankBtn/btn" : "prefab/Object/rankBtn/eng/btn";
		for(int i = 0; i < rbtnChoose.Length; i++) {
			rbtnChoose[i] = (Instantiate(Resources.Load(prefabPath + (i + 1))) as GameObject).GetComponent<UIRadioBtn>();
			rbtnChoose[i].transform.parent = btnGroup.transform;
			rbtnChoose[i].transform.localScale = new Vector3(1, 1, 1);
			rbtnChoose[i].transform.localPosition = new Vector3(-210 + i * 130, 0, 1);
			rbtnChoose[i].AddInputDelegate(OnChoose);
			rbtnChoose[i].Data = i;
			// curItem starts at 0, so the first button starts selected. Data = i is what OnChoose
			// later reads as the list type.
			rbtnChoose[i].Value = i == curItem;
		}
		
		Invoke("LoadData", 0.33f);
		
		backBtn.SetInputDelegate(OnClickBackBtn);
	}
	
	void LoadData() {
		gameData.LoadTopList(curItem);
		gameData.QueryPosInToplist(curItem);
	}
	
	void OnChoose(ref POINTER_INFO ptr) {
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP) {
			// Data was set to the button's index in Start.
			int idx = (int)ptr.targetObj.Data;	
			if(curItem != idx) {
				curItem = idx;
		
				gameData.LoadTopList(curItem);
				gameData.QueryPosInToplist(curItem);
			}
		}
	}
	
	void OnReceiveMyPos(int type) {
		if(type == curItem) {
			RefreshUserInfo(curItem);
		}
	}
	
	void OnReceiveTopList(int type) {
		if(type == curItem) {
			RefreshView(curItem);
		}
	}
	
	void RefreshView(int i) {
		CreateItem(i);
		RefreshUserInfo(i);
		RefreshTitleInfo(i);
	}
	
	/* 初始化排行榜 */
	void CreateItem(int n, bool bClear = true) {
		// curItem is set again because callers pass the type in. The layout and visibility below
		// are applied even before any data arrives. The win-rate column shows only for the win
		// list, and the money icon only for the money list.
		curItem = n;
		
		if(bClear) {
			slRankList.ClearList();
			itemIdx = 0;
		}
		
		stTitle[3].gameObject.SetActiveRecursively(curItem == (int)FenvorixClient.TopListType.TOPLIST_WIN);
		stMyInfo[3].gameObject.SetActiveRecursively(curItem == (int)FenvorixClient.TopListType.TOPLIST_WIN);
		psMozuanIcon.gameObject.SetActiveRecursively(curItem == (int)FenvorixClient.TopListType.TOPLIST_MONEY);
		
		if(curItem == (int)FenvorixClient.TopListType.TOPLIST_MONEY) {
			stTitle[2].transform.localPosition = new Vector3(140, 0, -1);
			if(global.isCnDevice()) {
				stTitle[2].transform.localPosition = new Vector3(120, 0, -1);
			}
			stMyInfo[2].transform.localPosition = new Vector3(140, 0, -1);
			// The selected tab is moved to z -1 and the other to z 1, which brings the active tab
			// to the front.
			rbtnChoose[0].transform.localPosition = new Vector3(-210, 0, -1);
			rbtnChoose[1].transform.localPosition = new Vector3(-80, 0, 1);
		}else if(curItem == (int)FenvorixClient.TopListType.TOPLIST_WIN) {
			stTitle[2].transform.localPosition = new Vector3(70, 0, -1);
			stMyInfo[2].transform.localPosition = new Vector3(90, 0, -1);
			rbtnChoose[0].transform.localPosition = new Vector3(-210, 0, 1);
			rbtnChoose[1].transform.localPosition = new Vector3(-80, 0, -1);
		}
		
		// Nothing more is drawn until the list has arrived.
		if(gameData.toplists[curItem].toplist == null) {
			return;
		}
		
		// datetime is read as UTC ticks and shown in local time as hours and minutes.
		System.DateTime dt = new System.DateTime(gameData.toplists[curItem].datetime, System.DateTimeKind.Utc);
		dt = dt.ToLocalTime();
		updateTime.Text = "@ " + dt.ToString("HH:mm");
		
		// Rows on this page are the smaller of 25 and the entries left. For example, 60 entries
		// with itemIdx 50 give 10 rows.
		int count = gameData.toplists[curItem].toplist.Count - itemIdx > 25 ? 25 : gameData.toplists[curItem].toplist.Count - itemIdx;
		for(int i=0; i<count; i++){
			GameObject itemGo = Resources.Load("prefab/Object/prefabRankItem") as GameObject;
			UIListItemContainer lic = slRankList.CreateItem(itemGo, (i + itemIdx)) as UIListItemContainer;
			PrefabRankItem item = lic.gameObject.GetComponent<PrefabRankItem>();
			item.ShowCrown((i+itemIdx) < 3, (i+itemIdx));
			// Highlights the row whose serial matches the player's own.
			item.SetBgState(gameData.toplists[curItem].toplist[i + itemIdx].serial == gameData.info.serial);
			if(curItem == (int)FenvorixClient.TopListType.TOPLIST_MONEY) {
				item.InitWithString(curItem, new string[]{
					(i + itemIdx + 1).ToString(),
					gameData.toplists[curItem].toplist[i + itemIdx].nickName,
					gameData.toplists[curItem].toplist[i + itemIdx].money.ToString()
				});
			}else if(curItem == (int)FenvorixClient.TopListType.TOPLIST_WIN) {
				item.InitWithString(curItem, new string[]{
					(i + itemIdx + 1).ToString(),
					gameData.toplists[curItem].toplist[i + itemIdx].nickName,
					gameData.toplists[curItem].toplist[i + itemIdx].win.ToString(),
					(gameData.toplists[curItem].toplist[i + itemIdx].winRate * 100).ToString("0.00") + "%"
				});
			}
			
		}
		// The old more-button sits above the rows just added, so it is removed; a new one, if
		// needed, is added after them.
		if(lbAnother != null) {
			slRankList.RemoveItem(lbAnother, true);
			lbAnother = null;
		}
		// itemIdx moves on by 24 here and by one more when a button is added, 25 in all. Starting
		// from 0 it goes 25, 50, 75 and then 99, where no button is added, so at most 100 rows are
		// shown. A page shorter than 25 rows also ends paging.
		itemIdx += 24;
		if(itemIdx < 99 && count >= 25) {
			lbAnother = slRankList.CreateItem(Resources.Load("prefab/Object/anotherBtn") as GameObject) as UIListButton;
			lbAnother.AddInputDelegate(OnCreateAnother);
			itemIdx++;
		}
	}
	
	void RefreshTitleInfo(int type) {
		if(type == (int)FenvorixClient.TopListType.TOPLIST_MONEY) {
			stTitle[0].Text = Data.GetStringName(StringName.Rank);
			stTitle[1].Text = Data.GetStringName(StringName.NickName);
			stTitle[2].Text = Data.GetStringName(StringName._Mojin);
		}else if(type == (int)FenvorixClient.TopListType.TOPLIST_WIN) {
			// The win list's titles use consecutive StringName values starting at Rank, one per
			// title.
			for(int i = 0; i < stTitle.Length; i++) 
				stTitle[i].Text = Data.GetStringName(StringName.Rank + i);
		}
	}
	
	void RefreshUserInfo(int type) {
		// A position of 0 or less is shown as "??".
		stMyInfo[0].Text = gameData.posInToplist[type] > 0 ? gameData.posInToplist[type].ToString() : "??";
		stMyInfo[1].Text = gameData.info.nickName;
		if(type == (int)FenvorixClient.TopListType.TOPLIST_MONEY) {
			stMyInfo[2].Text = gameData.info.money.ToString();
		}else if(type == (int)FenvorixClient.TopListType.TOPLIST_WIN) {
			stMyInfo[2].Text = gameData.info.win.ToString();
			stMyInfo[3].Text = (gameData.info.winRate * 100).ToString("0.00") + "%";
		}
	}
	
	void OnCreateAnother(ref POINTER_INFO ptr) {
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP) {
			// Passing false keeps the rows already shown and appends the next page, starting at
			// itemIdx.
			CreateItem(curItem, false);
		}
	}
	
	void OnClickBackBtn(ref POINTER_INFO ptr) {
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP) {
			Utility.audioPlayer.PlaySnd("sound/button");
			DestroyForm();
		}
	}
}
