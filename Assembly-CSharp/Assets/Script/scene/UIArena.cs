/*
 * Runs the arena-selection scene, which shows the player's profile and one button per room and
 * starts the room join. Awake caches FightComponent and GameData before Start uses them. Start
 * lays out the scene, builds the content, warns when money falls short for room 1 or the last
 * chosen room, and drives the tutorial steps. Each room button carries its 1-based room id, which
 * a tap copies into the static curRoom. EnterRoom checks the room's minimum money, asks the data
 * component to change room and starts exploringTime, which Update uses to abandon the join after a
 * timeout. Label positions saved in InitBaseContent let the press feedback shift the labels and
 * restore them.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Fenvorix;
using FenvorixClient;

public class UIArena : BaseScene
{
    public SimpleSprite bg;
    public PackedSprite title;
    public SimpleSprite avatar;
    public SpriteText stName;
    public SpriteText level;
    public SpriteText win;
    public SpriteText money;

    public UIButton helpBtn;
    public UIButton backBtn;
    public SpriteText[] item;
    public UIButton[] roomBtn;
    public GameObject[] roomBack;
    public SpriteText[] btnTitle;
    public SpriteText[] btnNum;
    public SpriteText[] roomOut;
    public PackedSprite[] icon;
    public PackedSprite[] rank;
    public PackedSprite[] arenaName;

    private GameData userData;

    /// <summary>
    /// These arrays hold saved label positions for four rooms. InitBaseContent indexes them by
    /// roomList position, so roomList must not hold more than four rooms.
    /// </summary>
    private Vector3[] btnTitlePos = new Vector3[4];
    private Vector3[] btnNumPos = new Vector3[4];
    private Vector3[] namePos = new Vector3[4];
    private Vector3[] roomOutPos = new Vector3[4];
    private Vector3[] iconPos = new Vector3[4];
    private FightComponent fc;
    public GameObject bottom;
	
	
	private void Awake()
	{	
		fc = GameClientSingleton.Instance().FindComponent("FightComponent") as FightComponent;
		userData = GameClientSingleton.Instance().dataComponent as GameData;
	}
	
    private void Start()
    {
		SetGameObjectSize();
        InitBaseContent();
        RefreshSound();
       
       
        //如果货币不足则进行提示到商店购买
        if (!userData.CanEnterRoom(1))
        {
            // Money is too low even for room 1, so a dialog offers the shop, with GetAlmAndGoShop
            // and OnGetAlms as its two callbacks.
            MsgBox_HomeInfo.Show(new string[] { Data.GetStringName(StringName.MoneyOff, userData.info.money.ToString()) }, GetAlmAndGoShop, OnGetAlms, Data.GetStringName(StringName.BuyDiamond), false);
        }
        else
        {
            Utility.Log("curRoom = " + curRoom);
            // curRoom is static, so it keeps the room chosen on an earlier visit; 0 means no room
            // has been picked. A player returning without enough money for that room is sent
            // toward the shop.
            if (curRoom > 0)
            {
                if (!userData.CanEnterRoom(curRoom))
                {
                    MsgBox_HomeInfo.Show(new string[] { "\n" + Data.GetStringName(StringName.NotEnoughtInThisArena) }, Go2HomeOpenShop, null, Data.GetStringName(StringName.BuyDiamond), false);               
                }
            }
        }       
        // At tutorial stage 2 the stage is advanced and a notice and mask are shown. The first
        // room button is moved to z -30, and an arrow is placed half the button's height plus 30
        // scaled units above it.
        if (SaveData.sceneTutorialStage == 2)
        {

            SaveData.Go2NextSceneTutorialStage();
            TutorialNotice.Show(new Vector3(0f, -250f, Constant.NoticeLayer), Data.GetStringName(StringName.SceneTutorial4), Data.GetStringName(StringName.SceneTutorial4_Tips), false, null);
            Mask.Show();
            roomBtn[0].transform.position = new Vector3(roomBtn[0].transform.position.x, roomBtn[0].transform.position.y, -30f);
            ArrowCtrl.Show(roomBtn[0].transform.position + new Vector3(0, (roomBtn[0].height / 2 + 30) * CommFuc.GetCurScreenDelta().y, 0f), true);
        }

        // The fight tutorial notice calls FinishFightTutorial when it closes. helpBtn is moved to
        // z -22 while the mask is up.
        if (fc.IsInTutorial())
        {
            Mask.Show();
            TutorialNotice.Show(new Vector3(0f, 250f, Constant.NoticeLayer), Data.GetStringName(StringName.FightTutorial9), Data.GetStringName(StringName.FightTutorial9_Tips), false, FinishFightTutorial);
            Vector3 vTemp = helpBtn.transform.position;
            vTemp.z = -22f;
            helpBtn.transform.position = vTemp;
        }		
    }
    
    private void CheckArenaTips()
    { 
        // CommendRoomId is 1-based and converted here to an index. An index of 0 or below (the
        // first room, or nothing recommended) shows no tip.
        int comPosition = userData.CommendRoomId() - 1;
        if (comPosition <= 0)
        {
            return;
        }
        
        //箭头的位置
            Vector3 vArrowPos = roomBtn[comPosition].transform.position + new Vector3(-115f * CommFuc.GetCurScreenDelta().x, 150f * CommFuc.GetCurScreenDelta().y, -5f);
        //提示框的位置
            Vector3 vBubblePos = roomBtn[comPosition].transform.position + new Vector3(50f * CommFuc.GetCurScreenDelta().x, 150f * CommFuc.GetCurScreenDelta().y, -5f);

        // Odd indices mirror the layout, putting the arrow on the right and the bubble on the
        // left. For example, recommended room 2 gives index 1, which places the arrow at +115 and
        // the bubble at -50.
        if (comPosition % 2 == 1)
        {
            vArrowPos = roomBtn[comPosition].transform.position + new Vector3(115f * CommFuc.GetCurScreenDelta().x, 150f * CommFuc.GetCurScreenDelta().y, -5f);
            vBubblePos = roomBtn[comPosition].transform.position + new Vector3(-50f * CommFuc.GetCurScreenDelta().x, 150f * CommFuc.GetCurScreenDelta().y, -5f);
        }
        GameObject arrow = ArrowCtrl.Show(vArrowPos, true);
        GameObject bubble = BubbleTips.Show(vBubblePos, Data.GetStringName(StringName.ComToThisArena), false, 1);

        // Both hints are destroyed after 3 seconds.
        Destroy(arrow, 3f);
        Destroy(bubble, 3f);
    }

    private void GetAlmAndGoShop()
    {
        // Home is loaded before the alms are claimed.
        Go2HomeOpenShop();
        OnGetAlms();
    }

    //进入教学
    private void EnterTutorial()
    {
        fc.StartTutorial();
    }

	private void FinishFightTutorial() {
        // The tutorial objects are found by name, so they must be named exactly "mask" and
        // "tutorial".
        GameObject mask = GameObject.Find("mask");
	  	if (mask != null) {Destroy(mask);}
        GameObject tutorial = GameObject.Find("tutorial");
	  	if (tutorial != null) {Destroy(tutorial);}
		
		fc.EndTutorial();
	}

    //领救济金
    private void OnGetAlms()
    {
        userData.GetAlms();
    }

    private void OnQuestAward(int questId)
    {
        if (userData.info.waitShowAward.Count > 0)
        {
            // The first pending award is dropped if one exists. The medal is shown either way, and
            // confirming it opens the quest scene.
            userData.info.waitShowAward.RemoveAt(0);
        }
        MedalInfo.Show(Vector3.zero, questId, true, OpenQuestScene, null, true);
    }

    private void OpenQuestScene()
    {
        Back2Home();
        // The "global" object receives LoadQuestDelay after the Home scene load is requested.
        Utility.SendMsgTo("global", "LoadQuestDelay");
    }

    /// <summary>
    /// Holds the 1-based room id taken from the tapped button's Data, or 0 before any tap.
    /// </summary>
    public static int curRoom = 0;
    //消费的时候闪烁货币
    private void ScaleFlashMoney()
    {
        FlashChipIn.ScaleFlash(money.gameObject, 2f, 0.1f, 0.2f);
    }

    //初始化2D场景
    private void InitBaseContent()
    {       
        // CheckArenaTips runs first, reading the recommended room before the buttons get their
        // delegates.
        CheckArenaTips();
        Utility.textureMgr.ResetSimpleSprite(bg, "bg/selectArena", true);
        
        title.PlayAnim(@global.GetLangIdx());
        StartCoroutine(InitData());

        //执行按钮点击
        for (int i = 0; i < roomBtn.Length; i++)
        {
            // The 1-based room id is stored in the button's Data. OnTapRoomBtn reads it back both
            // as curRoom and, minus 1, as the label index.
            roomBtn[i].Data = i + 1;
            roomBtn[i].AddInputDelegate(OnTapRoomBtn);
        }

        //初始化竞技场按钮
        for (int i = 0; i < userData.roomList.Count; i++)
        {
            // btnTitle, roomOut, icon, btnNum and arenaName must each have at least roomList.Count
            // entries.
            btnTitle[i].Text = Data.GetStringName(StringName.BottomDiamond, null) + ":";
            btnTitlePos[i] = btnTitle[i].transform.localPosition;

            roomOut[i].Text = Data.GetStringName(StringName.Output);
            roomOutPos[i] = roomOut[i].transform.localPosition;

            iconPos[i] = icon[i].transform.localPosition;
        
            btnNum[i].Text = userData.roomList[i].baseWager.ToString();
            // The wager number is placed 1 unit past the end of the title text, using its measured
            // width, and 9 units lower.
            btnNum[i].transform.localPosition = new Vector3(btnTitle[i].transform.localPosition.x + btnTitle[i].GetWidth(btnTitle[i].Text) + 1, 
                btnTitle[i].transform.localPosition.y - 9, btnTitle[i].transform.localPosition.z);
            btnNumPos[i] = btnNum[i].transform.localPosition;

            // Frame 0 is the normal look of the arena name and frame 1 the pressed look. The
            // animation is paused, so it shows a single frame.
            arenaName[i].PlayAnim(@global.GetLangIdx(),0);
            arenaName[i].PauseAnim();
            namePos[i] = arenaName[i].transform.localPosition; 			

            //勋位
			rank[i].gameObject.SetActiveRecursively(false);
        }    
        // Taps outside UI controls reach OnClickDisableRoom, which handles locked rooms and the
        // avatar.
        UIManager.instance.AddNonUIHitDelegate(OnClickDisableRoom);
    }
    

	
		    
    //点击禁用竞技场
    private void OnClickDisableRoom(POINTER_INFO ptr) 
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            // A locked room's collider name ends with its room number. "roomback3" gives room 3,
            // and StringName.Kninght + 2 names the rank required for it. The text after "roomback"
            // must parse as an integer, or Convert.ToInt32 throws.
            if (ptr.hitInfo.collider.gameObject.name.Contains("roomback"))
            {
                int roomId = Convert.ToInt32(ptr.hitInfo.collider.gameObject.name.Replace("roomback", string.Empty));
                string strShowContent = Data.GetStringName(StringName.Kninght + roomId - 1);
                MsgBoxMgr.Show(MsgBoxType.MsgBox_HomeInfo, new string[] { Data.GetStringName(StringName.UShouldUpgradeUrRank2EnterArena, strShowContent) }, Go2HomeOpenCastle, null, null, null, 0, 0, null, false, Data.GetStringName(StringName.UpgradeRankButton), 0);
            }
            else if (ptr.hitInfo.collider.gameObject.name == "avatar")
            {                
	
				float offsetY;
				// The info box's vertical offset depends on the exact screen height: 800 or 960
				// give -200, 854 gives -230 and any other height gives -150. The offset is then
				// scaled by the screen delta, while x stays at -80 unscaled.
				if(Screen.height == 800 || Screen.height == 960)
				{
					offsetY = -200;
				}
				else if(Screen.height == 854)
				{
					offsetY = -230;
				}
				else
				{
					offsetY = -150;
				}
								
                InfoBox.Show(userData.info, new Vector3(-80 , offsetY * CommFuc.GetCurScreenDelta().y, -30), true);
            }
        }
    }

    //获取勋位名称
    private string GetRankName(int idx)
    {
        // Rank names are consecutive string ids starting at Kninght, so rank index idx maps to
        // Kninght + idx.
        return Data.GetStringName(StringName.Kninght + idx);
    }

    //帮助
    private void OnHelpBtn()
    {
        // Confirming the dialog starts the fight tutorial through EnterTutorial.
        MsgBoxMgr.Show(MsgBoxType.MsgBox_HomeInfo, new String[] { "\n\n" + Data.GetStringName(StringName.AreUReadyToBeginTutorial) },
            EnterTutorial, null, null, null, 0, 0, null, false, Data.GetStringName(StringName.OkButton), 0);
    }

    //回到城堡升级勋位
    private void Go2HomeOpenCastle()
    {
        Back2Home();
        // The "global" object receives LoadCastleDelay after the Home scene load is requested.
        Utility.SendMsgTo("global", "LoadCastleDelay");
    }


    //加载用户数据
    IEnumerator InitData()
    {
        //显示头像
        Utility.textureMgr.ResetSimpleSprite(avatar, "avatar/tx_" + (userData.info.icon + 1), false);
        // One frame passes after the avatar texture loads before the text fields are filled.
        // userData.info.icon is 0-based, so icon 2 loads "avatar/tx_3".
        yield return null;

        RefreshInfo();
        yield return null;
    }

    //显示玩家信息
    private void RefreshInfo()
    {
        stName.Text = userData.info.nickName;

        level.Text = Data.GetStringName(StringName.JueWei) + ":" + GetRankName(userData.info.rank);
        // The win rate is stored as a fraction, so 0.5234 is shown as "52.34%".
        string winRate = (userData.info.winRate * 100).ToString("0.00");
        win.Text = Data.GetStringName(StringName.WinRate) + ":" + winRate + "%";
        money.Text = Data.GetStringName(StringName._Mojin) + ":" + userData.info.money;

        for (int i = 0; i < item.Length; i++)
        {
            // Item labels use consecutive string ids from YueShi. userData.info.items needs at
            // least item.Length entries.
            item[i].Text = Data.GetStringName(StringName.YueShi + i) + ":" + userData.info.items[i];
        }
    }

    //进入房间
    private void OnTapRoomBtn(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            curRoom = (int)ptr.targetObj.Data;
            // While quest 69 is unfinished, tapping room 1 starts the tutorial instead of a real
            // join. The first button's z is reset to match room 2's, which returns it from the -30
            // set in Start.
            if (userData.info.GetQuestState(69) == QuestState.NotFinished && curRoom == 1)
            {
                roomBtn[0].transform.position = new Vector3(roomBtn[0].transform.position.x, roomBtn[0].transform.position.y, 
                    roomBtn[1].transform.position.z);

                EnterTutorial();
                GameObject tutorial = GameObject.Find("tutorial");
                if (tutorial != null) { 
                    Destroy(tutorial); 
                }
            }
            else 
            {
                // Every other tap, including room 1 once quest 69 is finished, goes through the
                // money check in EnterRoom.
                EnterRoom();
            }
        }

        if (ptr.evt == POINTER_INFO.INPUT_EVENT.MOVE || ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
        {
            // The label index is the room id minus 1. MOVE and PRESS show frame 1 of the arena
            // name and nudge each label by (+2, -4).
            int idx = (int)ptr.targetObj.Data - 1;
            arenaName[idx].PlayAnim(@global.GetLangIdx(), 1);
            arenaName[idx].PauseAnim();
            btnTitle[idx].transform.localPosition = new Vector3(btnTitlePos[idx].x + 2, btnTitlePos[idx].y - 4, btnTitlePos[idx].z);
            btnNum[idx].transform.localPosition = new Vector3(btnNumPos[idx].x + 2, btnNumPos[idx].y - 4, btnNumPos[idx].z);
            roomOut[idx].transform.localPosition = new Vector3(roomOutPos[idx].x + 2, roomOutPos[idx].y - 4, roomOutPos[idx].z);
            icon[idx].transform.localPosition = new Vector3(iconPos[idx].x + 2, iconPos[idx].y - 4, iconPos[idx].z);
        }
        else if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP || ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE || ptr.evt == POINTER_INFO.INPUT_EVENT.MOVE_OFF || ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE_OFF)
        {
            // TAP and the release events show frame 0 again and move the labels back to their
            // saved positions.
            int idx = (int)ptr.targetObj.Data - 1;
            arenaName[idx].PlayAnim(@global.GetLangIdx(), 0);
            arenaName[idx].PauseAnim();
            btnTitle[idx].transform.localPosition = btnTitlePos[idx];
            btnNum[idx].transform.localPosition = btnNumPos[idx];
            roomOut[idx].transform.localPosition = roomOutPos[idx];
            icon[idx].transform.localPosition = iconPos[idx];
        }
    }
	
	//探险时间
    float exploringTime = 0f;
    /// <summary>
    /// exploringTime stays at 0 while idle, and EnterRoom sets it to 1 to start counting. Crossing
    /// 20 therefore takes about 19 seconds, after which the waiting box named "MsgBox" is destroyed
    /// and the table is left with LeaveTable(2).
    /// </summary>
    void Update()
    {
        //探险时间
        if (exploringTime > 0)
        {
            exploringTime += Time.deltaTime;
        }
        //超时的处理
        if (exploringTime > 20f)
        {
            exploringTime = 0;

            GameObject msgBox = GameObject.Find("MsgBox");
            if (msgBox != null)
            {
                Destroy(msgBox);
            }

            GameClientSingleton.Instance().dataComponent.LeaveTable(2);
        }
    }

    private void EnterRoom()
    {
        // Too little money for the room's minimum opens a shop dialog that shows the required
        // amount. If ChangeRoom returns false, nothing is shown.
        if(userData.info.money < userData.GetRoomInfo(curRoom).minMoneyLimit)
        {
            MsgBox_HomeInfo.Show(new String[] { "\n" + Data.GetStringName(StringName.NotEnoughtDiamond2ExploreArena) + Data.GetStringName(StringName.UNeedDiamond2Support, userData.GetRoomInfo(curRoom).minMoneyLimit.ToString()) }, Go2HomeOpenShop, null, Data.GetStringName(StringName.BuyDiamond), false);
        }
        else if (GameClientSingleton.Instance().dataComponent.ChangeRoom(curRoom))
        {
            // A successful ChangeRoom starts the timeout at 1 and shows a waiting box with an
            // empty button label.
            exploringTime = 1;

            Utility.audioPlayer.PlaySnd("sound/button");

            MsgBoxMgr.Show(MsgBoxType.MsgBox_LoginNone, new String[] { Data.GetStringName(StringName.ExploreArena) }, null, null, null, null, 0, 0, null, false, String.Empty, 0);

        }
    }
	
	//回到商店购买货币
    private void Go2HomeOpenShop()
    {
         // The "global" object receives LoadGoldShopDelay after the Home scene load is requested.
         Back2Home();       
         Utility.SendMsgTo("global", "LoadGoldShopDelay");
    }
    //进入开始战斗
    private void OnFightBegin()
    {
        // The fade and the delayed scene load both last 0.2 seconds, so the Fight scene loads once
        // the fade has run. Invoke calls ToFightScene by name, so that name must stay in step with
        // the method.
        SpotLight.FadeIn(0.2f, false);
        Invoke("ToFightScene", 0.2f);    
    }


    private void ToFightScene()
    {
        LoadScene(Scene.Fight);
    }

    //返回大厅
    private void Back2Home()
    {
        Utility.audioPlayer.PlaySnd("sound/button");
        LoadScene(Scene.Home);
    }


    private void SetGameObjectSize()
    {
		// The bottom bar is placed at -45 on 800-pixel-high screens and at -73 on any other
		// height, then scaled by the screen delta.
		int deltaY = Screen.height == 800 ? -45 : -73;
	
		//设置背景图片  
        CommFuc.ReSizeGameObject(gameObject,true,false); 
        CommFuc.ReSizeGameObject(bottom,false,false);
        bottom.transform.position = new Vector3(0 , deltaY * CommFuc.GetCurScreenDelta().y, 0);
        title.gameObject.transform.position = new Vector3(0 , 450f * CommFuc.GetCurScreenDelta().y, 0);
        backBtn.gameObject.transform.position = new Vector3(250f * CommFuc.GetCurScreenDelta().x , 430 * CommFuc.GetCurScreenDelta().y, 0);
	}
}
