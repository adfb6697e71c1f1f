/*
 * Places one medal icon taken from either the player's or the enemy's showcased award list, and
 * opens a MedalInfo popup when the medal's mask is tapped. Show instantiates the prefab, picks a
 * scale from the screen height and calls InitWithInfo, which resolves the quest id and its
 * sprites. Start registers a scene-wide tap handler, and OnDestroy removes it. The popup's "more"
 * button leads back to OnClickMore, which opens the quest screen according to the current home
 * form.
 */
using UnityEngine;
using Fenvorix;
using FenvorixClient;

public class MedalCtrl : HomeForms
{
	//底部图片
	public SimpleSprite m_ssMedalBottom;
	public GameObject medalMaskGo;
	GameData gameData;
	SimpleSprite ssMedal;
	int id;
	bool showBtn;
	
	public static GameObject Show(bool bSelf, Vector3 pos, int idx, string strPicPath, string name = "", bool bShowBtn = true)
	{
		GameObject go = Instantiate(Resources.Load("prefab/Object/medal")) as GameObject;
		go.transform.position = pos;
		// Only a screen height of exactly 1280 pixels gets 0.3; every other height uses 0.23.
		if(Screen.height == 1280){
			go.transform.localScale = 0.3f*Vector3.one;
		}else{
			go.transform.localScale = 0.23f*Vector3.one;
		}
		go.GetComponent<MedalCtrl>().InitWithInfo(bSelf,idx,name,bShowBtn);
		return go;
	}
	
	public void InitWithInfo(bool bSelf,int idx,string name,bool bShowBtn = true)
	{
		ssMedal = gameObject.GetComponent<SimpleSprite>();
		gameData = GameClientSingleton.Instance().dataComponent as GameData;
		// idx must be a valid index into the chosen list, and the id found there must be a key in
		// StaticData.dictQuest, or the lookup throws.
		id = bSelf ? gameData.info.showAwardList[idx] : gameData.enemyInfo.showAwardList[idx];
		QuestInfo info = StaticData.dictQuest[id];
		Utility.textureMgr.ResetSimpleSprite(ssMedal, "quest/h"+info.iconLevel, false);
		Utility.textureMgr.ResetSimpleSprite(m_ssMedalBottom, "quest/"+info.iconId, false);
		// Taps are matched by collider name, so the name prefix plus the quest id lets several
		// medals on screen tell their masks apart. For example, name "" with id 7 gives
		// "maskMedal7".
		medalMaskGo.name = name + "maskMedal" + id;
		showBtn = bShowBtn;
	}
	
	void Start()
	{
		UIManager.instance.AddNonUIHitDelegate(new UIManager.PointerInfoDelegate(OnOpenMedalInfo));
	}
	
	void OnOpenMedalInfo(POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP &&
		    ptr.hitInfo.collider.name == medalMaskGo.name)
		{
			QuestInfo info = Utility.GetQuestWithId(id);
			// No close callback is passed and showAward is false, so the popup shows only the
			// medal's details and plays no reward effect.
			MedalInfo.Show(gameObject.transform.position,info.id,showBtn,OnClickMore,null,false);
		}
	}
	
	private void OnClickMore()
	{
		Utility.LogWarning("ClickMoreScene");
        // Null opens the quest screen directly, while Castle and Shop use the variant that also
        // closes the current form. Any other form ignores the click.
        switch (HomeForms.curForm)
        {
            case HomeForm.Null:
                UIHome.instance.LoadQuest();
                break;
            case HomeForm.Castle:
                UIHome.instance.LoadQuestAndDestroySelf();
                break;
            case HomeForm.Shop:
                UIHome.instance.LoadQuestAndDestroySelf();
                break;
            default:
                break;
        }
	}
	
	void OnDestroy()
	{
		if (UIManager.Exists())
		{
			UIManager.instance.RemoveNonUIHitDelegate(new UIManager.PointerInfoDelegate(OnOpenMedalInfo));
		}
	}
}
