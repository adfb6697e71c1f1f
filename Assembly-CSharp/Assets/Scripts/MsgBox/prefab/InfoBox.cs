/*
 * Pop-up card showing a player's stats and avatar. Show instantiates the prefab, calls SetInfo
 * with the user and arrow direction, and wraps the card in a new parent that
 * CommFuc.ReSizeGameObject resizes. Start then fills the texts from that user, so SetInfo has to
 * run before Start. A tap outside the UI on the object named "infobg" destroys the box. OnDestroy
 * then dismisses the panel and unregisters that tap handler.
 */
using UnityEngine;

public class InfoBox : BasePrefab {
	public SimpleSprite avatar;
	public PackedSprite arrow;
	public SpriteText[] title;
	public SpriteText[] content;
	
	UIPanel panel;
	Fenvorix.UserInfo curUser;
	/// <summary>
	/// When false, the money row shows "????".
	/// </summary>
	bool showMoneyNum = true;
	
	void Awake() {
		panel = gameObject.GetComponent<UIPanel>();
	}
	
	// Use this for initialization
	void Start () {
		panel.BringIn();
		title[0].Text  = Data.GetStringName(StringName.MoBaoLev) + ": ";
		title[1].Text  = Data.GetStringName(StringName._Mojin) + ": ";
		title[2].Text  = Data.GetStringName(StringName._MoZuan) + ": ";
		title[3].Text  = Data.GetStringName(StringName.JueWei) + ": ";
		title[4].Text  = Data.GetStringName(StringName.FightTimes) + ": ";
		title[5].Text  = Data.GetStringName(StringName.WinRate) + ": ";
		// level and icon are zero-based, so both are shown or looked up plus one. rank picks a
		// StringName counted from Kninght.
		content[0].Text = (curUser.level + 1).ToString();
		content[1].Text = showMoneyNum ? curUser.money.ToString() : "????";
		content[2].Text = curUser.gold.ToString();
		content[3].Text = Data.GetStringName(StringName.Kninght + curUser.rank);
		content[4].Text = (curUser.win + curUser.lose).ToString();
		content[5].Text = (curUser.winRate * 100).ToString("0.00") + "%";
		
		for(int i = 0; i < content.Length; i++) {
			// Each value is placed just after its title: the title's x plus the width of its text.
			content[i].transform.localPosition = new Vector3(title[i].GetWidth(title[i].Text) + title[i].transform.localPosition.x,
				title[i].transform.localPosition.y, title[i].transform.localPosition.z);
		}
		
		Utility.textureMgr.ResetSimpleSprite(avatar, "avatar/ba_" + (curUser.icon + 1), false);
		UIManager.instance.AddNonUIHitDelegate(OnCloseInfo);
	}
	
	void OnCloseInfo(POINTER_INFO ptr) {
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP && ptr.hitInfo.collider.gameObject.name == "infobg") {
			Destroy(gameObject);
		}
	}
	
	void SetInfo(Fenvorix.UserInfo iInfo, bool down) {
		curUser = iInfo;
		showMoneyNum = down;
		// down also decides whether money is shown. The arrow sits at the lower left when down, or
		// at the upper right turned 180 degrees otherwise.
		if(down) {
			arrow.transform.localPosition = new Vector3(-150, -150, 0f);
			arrow.transform.localEulerAngles = new Vector3(0, 0, 0f);
		}else{
			arrow.transform.localPosition = new Vector3(150f, 150f, 0f);
			arrow.transform.localEulerAngles = new Vector3(0f, 0f, 180f);
		}
	}
	
	public static GameObject Show(Fenvorix.UserInfo iInfo, Vector3 pos, bool down) {
		GameObject go = Instantiate(Resources.Load("prefab/MsgBox/other/InfoBox")) as GameObject;
		go.GetComponent<InfoBox>().SetInfo(iInfo, down);
		go.transform.localPosition = pos;
		GameObject parent = new GameObject();
		go.transform.parent = parent.transform;
		CommFuc.ReSizeGameObject(parent);
		return go;
	}
	
	void SetDown(bool flag) {
		
	}
	
	void OnDestroy() {
		panel.Dismiss();
		if(UIManager.instance) {
			UIManager.instance.RemoveNonUIHitDelegate(OnCloseInfo);
		}
	}
}
