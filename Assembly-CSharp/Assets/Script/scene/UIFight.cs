/*
 * Runs the card-fight scene. It deals five cards to each side, shows the wager, change and show
 * dialogs as the game state moves forward, lets the player drag tools onto cards, and plays the
 * result, monster-fight and money-count animations. Awake caches the shared GameData and
 * FightComponent and publishes the static instance. Start lays out the scene, fills both player
 * panels and schedules OnFightBegin, whose coroutine deals the cards and then opens the first
 * chip-in dialog or starts the tutorial. Player choices go to fc, and handlers such as
 * OnGameStateChanged, OnShowCards and OnFightResult redraw from gameData. cardsSelected, the list
 * of raised self-card slots, is shared by the selection, auto-hold, change and show logic.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Fenvorix;
using FenvorixClient;

using Li.OnlineGame;

public class UIFight: BaseScene
{	
	/// <summary>
	/// Shown or hidden only through ShowEnemeyChoosing.
	/// </summary>
	public GameObject enemyChoose;
	
	public UnityEngine.GameObject enemyGameObject;
	public UnityEngine.GameObject selfGameObject;
	
	/// <summary>
	/// Countdown length in seconds, passed to Timer.BeginTimer and to the timed message boxes.
	/// </summary>
	public int iTimer = 15;
	
	/// <summary>
	/// Slot 0 parents the self cards and slot 1 the enemy cards, as CreateCards sets them up.
	/// </summary>
	public UnityEngine.GameObject[] cardFather;

	/// <summary>
	/// Slots used by this class: 0 avatar sprite, 1 nickname, 2 base wager, 3 combo text, 4 money
	/// text.
	/// </summary>
	public UnityEngine.GameObject[] enemyInfo;
	public UnityEngine.GameObject[] selfInfo;

	/// <summary>
	/// Filled by CreateCards and emptied back to null by DestroyAllCards; indices 0..4 are hand
	/// slots.
	/// </summary>
	public CardView[] selfCards = new CardView[5];
	public CardView[] enemyCards = new CardView[5];
	/// <summary>
	/// Hand slots (0..4) currently chosen by the player. OnRefreshCard toggles entries, so a slot
	/// appears at most once; ShowCard sends this list, and ChangCard sends its complement.
	/// </summary>
	private List<int> cardsSelected = new List<int>();
	
	/// <summary>
	/// These four arrays are indexed by tool id 0..2, which GetToolTypeWithId maps to KeekCard,
	/// HideCard and ChangeCard.
	/// </summary>
	public PackedSprite[] psTools;
	public UIButton[] toolBtns;
	public PackedSprite[] toolEffects;
	public SpriteText[] toolNums;
		
	public GameObject showLayer;
	public UIButton faceBtn;
	public PackedSprite enemyLoseMark;
	public PackedSprite selfLoseMark;
	
	public PackedSprite selfFull;
	public PackedSprite enemyFull;
	
	/// <summary>
	/// A card's x is startX + slot * spacingX, so slot 2 lands at -250 + 250 = 0. Self cards sit at
	/// -normalY and enemy cards at +normalY. A raised self card moves to -selectedY (-360), 20
	/// units above -380.
	/// </summary>
	public float startX = -250;
	public float spacingX = 125;
	public float normalY = 380;
	public float selectedY = 360;
	
	public GameObject goBuff;
	
	/// <summary>
	/// Home positions of the tool buttons, recorded in InitBaseContent and restored after a drag.
	/// The array has three entries, so it matches three tool buttons.
	/// </summary>
	public Vector3[] dragBtnPos = new Vector3[3];
	
	/// <summary>
	/// Win-rate text for the current hand. It is filled only in god mode on entering Deal2 and
	/// cleared at fight start and on the result.
	/// </summary>
	public static string myWinRateInThisGame = string.Empty;
	
	/// <summary>
	/// Card highlight effects spawned while a tool is pressed; ClearEffectOnCard destroys and
	/// forgets them.
	/// </summary>
	private List<GameObject> effectGo = new List<GameObject>(); 

	private FenvorixClient.GameData gameData;
	private MosterFight mosterFight;
	
	public PackedSprite[] moneyBag;
		
	public SimpleSprite bg;
	
	public BoxCollider toolFixed;
	
	public GameObject fightPanel;
	public GameObject tool;

	private FightComponent fc;
	/// <summary>
	/// Tool id of the button last pressed. Later RELEASE_OFF and RELEASE events use it because they
	/// act on that same button.
	/// </summary>
	private int pressId;
	
	/// <summary>
	/// Incremented by each OnFightTutorialChanged call, which then runs the step with that number.
	/// </summary>
	private int tutorialStage;
	
	/// <summary>
	/// Armed at tutorial step 2 so that the next ChooseClip advances the tutorial once.
	/// </summary>
	private bool bNeedClickFirstx8 = false;
	float selfInfoBoxY;
	float enemyInfoBoxY;
	
	/// <summary>
	/// Start and end points for the flying-gold effect; ShowWinEffect swaps them depending on who
	/// won.
	/// </summary>
	private Vector3 posSelf = new Vector3(-2.4f, -16.7f, 20f);
	private Vector3 posEnemy = new Vector3(0.9f, -12f, 20f);

	/// <summary>
	/// Money-count animation state: the amount to reach, the step per tick, and a toggle that
	/// pulses the money bag.
	/// </summary>
	private int targetValue = 0;
	private int delta;
	private bool bScaleBag;
	
	/// <summary>
	/// Seconds since the last player or game event. Update leaves the table once it passes 30.
	/// </summary>
	private float idleTime = 0;
	
	/// <summary>
	/// Wager multipliers by dialog choice: ChooseClip(i) sends chipInNum[i], so i runs 0..3.
	/// </summary>
	int[] chipInNum = new int[]{1, 2, 4, 8};
	
	/// <summary>
	/// A pending enemy raise. Any nonzero value opens the follow dialog on the next state change;
	/// Follow and both GiveUp paths reset it.
	/// </summary>
	private int enemyChipInMore = 0;
	
	/// <summary>
	/// Objects lifted into showLayer for the tutorial spotlight, each paired with the entry at the
	/// same index in fatherList: the parent it goes back to.
	/// </summary>
	private List<GameObject> highLightGoList = new List<GameObject>();
	private List<GameObject> fatherList = new List<GameObject>();
	
	/// <summary>
	/// Self medal objects, kept so ShowQuestAward can destroy them before rebuilding.
	/// </summary>
	private List<GameObject> medalList = new List<GameObject>();
	
	/// <summary>
	/// Tutorial step 3 tracking for the first three self cards: which still need a click, and where
	/// each card stood when the step began.
	/// </summary>
	private bool[] bNeedClickCard = new bool[3];
	private GameObject[] tempCardPoint = new GameObject[3];
	private GameObject[] mosterMask = new GameObject[2];
	
	/// <summary>
	/// Reward item type and count from OnFightResult, shown in the win dialog.
	/// </summary>
	int winItem = 0;
	int winItemCount = 0;
	
	/// <summary>
	/// Money figure on screen during the count animation, separate from gameData.info.money.
	/// </summary>
	int curUIMoney = 0;
	
	/// <summary>
	/// While true, the count animation owns the self money text and RefreshMoney leaves it alone.
	/// </summary>
	bool flagUIControlMoney = false;
	
	GameObject tempMsgBox;
	
	/// <summary>
	/// Full-screen mask object, replaced by each ShowMaskHighLightWithObj call and destroyed when
	/// the tutorial ends.
	/// </summary>
	GameObject maskGo;
	
	private float initZ;
	
	/// <summary>
	/// Set in Awake so other scripts can reach the live fight scene.
	/// </summary>
	public static UIFight instance
	{
		get;
		private set;
	}
	
	/// <summary>
	/// InitGameObject runs first, so the cached references are set before the instance is exposed.
	/// </summary>
	void Awake()
	{
		InitGameObject();
		instance = this;
	}

	// Use this for initialization
	void Start () 
	{
		SetGameObjectSize();
		
		InitBaseContent();
		
		RefreshSound();

		// The short delay lets the scene finish laying out before OnFightBegin deals.
		Invoke("OnFightBegin", 0.5f);
		
		// The lose-mark animation is chosen by the language index.
		enemyLoseMark.defaultAnim = global.GetLangIdx();
		selfLoseMark.defaultAnim = global.GetLangIdx();
		
		SpotLight.FadeOut(0.75f);
	}
	
	/// <summary>
	/// Caches the MosterFight component on this object and the shared GameData and FightComponent
	/// for the whole scene.
	/// </summary>
	void InitGameObject()
	{
		mosterFight = gameObject.GetComponent<MosterFight>();
	
		gameData = GameClientSingleton.Instance().FindComponent("GameData") as FenvorixClient.GameData;
		
		fc = GameClientSingleton.Instance().FindComponent("FightComponent") as FightComponent;
	}
	
	// Init the content-- Bg round money user name .ext
	void InitBaseContent()
	{
		// Avatar paths use icon + 1, so icon 0 loads "avatar/tx_1".
		SimpleSprite ssSelfAvatar = selfInfo[0].GetComponent<SimpleSprite>();
		SimpleSprite ssEnemyAvatar = enemyInfo[0].GetComponent<SimpleSprite>();
		Utility.textureMgr.ResetSimpleSprite(ssSelfAvatar, "avatar/tx_" + (gameData.info.icon + 1), true);
		Utility.textureMgr.ResetSimpleSprite(ssEnemyAvatar, "avatar/tx_" + (gameData.enemyInfo.icon + 1), true);
		
		RefreshHelpState();
		
		//显示双方昵称
		selfInfo[1].GetComponent<SpriteText>().Text = gameData.info.nickName;
		enemyInfo[1].GetComponent<SpriteText>().Text = gameData.enemyInfo.nickName;

		
		//显示底注
		if(fc.IsInTutorial())
		{
			// The tutorial shows a fixed x1 wager and creates the mask kept in maskGo.
			selfInfo[2].GetComponent<SpriteText>().Text = "x" + 1;
			enemyInfo[2].GetComponent<SpriteText>().Text = "x" + 1;
			//有遮罩
			maskGo = Mask.Show();
		}
		else
		{
			// Outside the tutorial, both sides show the base wager of the current room.
			selfInfo[2].GetComponent<SpriteText>().Text = gameData.GetRoomInfo(gameData.curRoomId).baseWager.ToString();
			enemyInfo[2].GetComponent<SpriteText>().Text = gameData.GetRoomInfo(gameData.curRoomId).baseWager.ToString();
		}
		
		ShowQuestAward();
		ShowEnemeyQuestAward();
		
		RefreshCombo(0, 0);
		
		//显示金钱
		selfInfo[4].GetComponent<SpriteText>().Text = gameData.info.money.ToString();
		// The enemy's money is never shown here; it always reads "????".
		enemyInfo[4].GetComponent<SpriteText>().Text = "????";
		

		// The amulet buff icon appears only while an amulet remains and the room number is 2 or
		// lower.
		goBuff.SetActiveRecursively(gameData.info.AmuletRemain() && UIArena.curRoom <= 2);
		
		//显示道具信息
		RefreshToolInfo();
		// Home positions are recorded after RefreshToolInfo, so the buttons are in their laid-out
		// places.
		for(int i = 0; i < toolBtns.Length; ++i)
		{
			dragBtnPos[i] = toolBtns[i].transform.position;
		}		
		
		// Taps and drags on non-UI colliders are routed to OnClick, which dispatches by collider
		// name.
		UIManager.instance.AddNonUIHitDelegate(OnClick);
		faceBtn.SetInputDelegate(OnClickFace);
	}
	
	/// <summary>
	/// Snaps every tool button back to the home position recorded in dragBtnPos.
	/// </summary>
	void ResetToolsPos()
	{
		for(int i = 0; i < toolBtns.Length; ++i)
		{
			toolBtns[i].transform.position = dragBtnPos[i];
		}
	}
	
	/// <summary>
	/// Drag handler for tool buttons. Pressing hides the button glow and highlights valid targets.
	/// Dropping off the button hit-tests the cards under the button's current position and applies
	/// the tool there, or restores the glow if no card is hit. A plain release or tap restores the
	/// glow, and a tap also shows help.
	/// </summary>
	void InputOnBtn(ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
		{
			//again 
			ClearEffectOnCard();
			
			// Data holds the tool id that RefreshToolInfo stored on the button.
			pressId = (int)ptr.targetObj.Data;
			toolEffects[pressId].gameObject.SetActiveRecursively(false);
			PressOnTools(pressId);
		}
		else if(ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE_OFF)
		{
			//again 
			ClearEffectOnCard();
			
			Vector3 target = toolBtns[pressId].transform.position;
			int num = CheckTargetPosition(target);
			if(num >= 0)
			{
				TapOnTools(num, pressId);
			}
			else
			{
				toolEffects[pressId].gameObject.SetActiveRecursively(true);
				toolEffects[pressId].PlayAnim(0);
			}
		}
		else if(ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE ||ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			ClearEffectOnCard();
			
			toolEffects[pressId].gameObject.SetActiveRecursively(true);
			toolEffects[pressId].PlayAnim(0);			
			
			if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
			{
				ShowToolHelp((int)ptr.targetObj.Data);
			}
		}
	}
	
	/// <summary>
	/// Only for a draggable tool, points a finger from the button to a sample target: enemy card 3
	/// for tool 0, self card 2 for tools 1 and 2. z is set to -30 so the pointer is drawn in front.
	/// </summary>
	void ShowToolHelp(int toolID)
	{
		if(toolBtns[toolID].IsDraggable)
		{
			GameObject card = null;
			switch(toolID)
			{
				//巫术
				case 0:
					card = enemyCards[3].gameObject;
				
				break;
				
				//废牌
				case 1:
					card = selfCards[2].gameObject;
					break;
				
				//保翻
				case 2:
					card = selfCards[2].gameObject;
					break;
			}
			
			Vector3 pos = card.transform.position;
			pos.z = -30;
				
			FigerHelp.ShowFigerTo(toolID, toolBtns[toolID].gameObject, pos);
			FightTip.Show(Data.GetStringName(StringName.DragMagicAsFollow));	
		}
	}
		
	/// <summary>
	/// Highlights every card the pressed tool could hit. KeekCard probes enemy slots, offset by
	/// Const.c_HandCardCount, and only face-down cards. The other tools probe self slots.
	/// </summary>
	void PressOnTools(int toolID)
	{
		ToolType type = GetToolTypeWithId(toolID);
		

		for(int i = 0; i < selfCards.Length; i++)
		{
			if(fc.CanUseTool(type, i) == FightComponent.ToolRefuseReason.CanUse && type != ToolType.KeekCard)
			{
				ShowEffectOnCard(selfCards[i].gameObject);
			}
			else if(type == ToolType.KeekCard && fc.CanUseTool(type, Const.c_HandCardCount + i) == FightComponent.ToolRefuseReason.CanUse && enemyCards[i].IsBack())
			{		
				ShowEffectOnCard(enemyCards[i].gameObject);
			}
		}
	}
		
	/// <summary>
	/// The effect is placed one unit toward the camera from the card so it draws on top.
	/// </summary>
	void ShowEffectOnCard(GameObject father)
	{
		GameObject btn = Instantiate(Resources.Load("prefab/Effect/FightEffect/Card/ClickEffect")) as GameObject;
		btn.transform.position = father.transform.position + Vector3.back;
		
		effectGo.Add(btn);
	}
	
	void ClearEffectOnCard()
	{
		foreach(GameObject btn in effectGo)
		{
			GameObject.Destroy(btn);
		}	
		
		effectGo.Clear();
	}
		
	/// <summary>
	/// Applies a tool to the card id from CheckTargetPosition, or shows why it can't. The visuals
	/// run first and fc.UseToolOnCard last. WrongCard and a WrongState ChangeCard refusal show
	/// nothing.
	/// </summary>
	void TapOnTools(int useCardId, int useToolID)
	{
		ToolType type = GetToolTypeWithId(useToolID);
		FightComponent.ToolRefuseReason flag = fc.CanUseTool(type, useCardId);
		if(flag == FightComponent.ToolRefuseReason.CanUse)
		{
			//recreate one new object
			toolBtns[useToolID].gameObject.SetActiveRecursively(false);
			toolBtns[useToolID].transform.position = dragBtnPos[useToolID];
			toolBtns[useToolID].gameObject.SetActiveRecursively(true);	
			
			//动态卡片一直会保持移动状态，如果以transform当参考，当卡片移动时，特效会跟着移动，代码不能被执行。
			Vector3 pos = Vector3.zero;
			// The id is split back into side and slot, with selfCards.Length as the boundary.
			if(useCardId < selfCards.Length)
			{
				pos = selfCards[useCardId].transform.position + 5 * Vector3.back;
			}
			else
			{
			 	pos = enemyCards[useCardId - selfCards.Length].transform.position + 5 * Vector3.back;
			}
			Utility.audioPlayer.PlaySnd("sound/hit");
			// RefreshToolInfo is passed as the callback, so button states and counts update once
			// the effect ends.
			toolEffect.Show(pos, useToolID, RefreshToolInfo);
			
			fc.UseToolOnCard(type, useCardId);
		}
		else if(flag == FightComponent.ToolRefuseReason.TimesOut)
		{
			FightTip.Show(Data.GetStringName(StringName.OnlyUseOnceSameMagic));
		}	
		else if(flag == FightComponent.ToolRefuseReason.WrongState)
		{
			if(type != ToolType.ChangeCard)
			{
				// The message id is offset from CanUseInCheatTime by the tool id, so each tool
				// gets its own timing hint.
				FightTip.Show(Data.GetStringName(StringName.CanUseInCheatTime + useToolID));	
			}
		}
		else if(flag == FightComponent.ToolRefuseReason.WrongCard)
		{
		}
	}
	
	/// <summary>
	/// Ids 0, 1 and 2 map to KeekCard, HideCard and ChangeCard; any other id falls back to
	/// KeekCard.
	/// </summary>
	ToolType GetToolTypeWithId(int toolID)
	{
		ToolType type = ToolType.KeekCard;
		switch(toolID)
		{
			case 0:	//toolWu
				type = ToolType.KeekCard;	
				break;
			case 1:	//toolCheat
				type = ToolType.HideCard;	
				break;
			case 2:	//toolChange
				type = ToolType.ChangeCard;
				break;
		}	
		return type;
	}
		
	//用牌调整道具
	List<GameObject> toolMarkList = new List<GameObject>();
	
	/// <summary>
	/// Marks the self card the enemy looked at, 100 units above it, and tells the player.
	/// </summary>
	public void OnSelfCardKeeked(int cardIdx, int cardNum)
	{
		toolMarkList.Add(ToolMark.Show(selfCards[cardIdx].transform.position + new Vector3(0, 100, 0), 0));
		FightTip.Show(Data.GetStringName(StringName.EnemyUseWeek));
	}
	
	/// <summary>
	/// Marks the looked-at enemy card, 100 units below it, and fades it face up as cardNum.
	/// </summary>
	public void OnEnemyCardKeeked(int cardIdx, int cardNum)
	{
		toolMarkList.Add(ToolMark.Show(enemyCards[cardIdx].transform.position - new Vector3(0, 100, 0), 0));
		enemyCards[cardIdx].FadeToShowCard(cardNum);
	}
	
	//换牌时，指定的牌
	public void OnSelfToolChangeCard(int cardIdx, int cardNum)
	{
		selfCards[cardIdx].RotateToShowCard(cardNum);
	}
	
	public void OnEnemyToolChangeCard()
	{
		FightTip.Show(Data.GetStringName(StringName.EnemyUseChange));
	}
	
	/// <summary>
	/// Self slot protected by the HideCard tool, or -1 for none. OnFightBegin resets it, and
	/// OnShowCards uses it to decide which cards to raise.
	/// </summary>
	int fixedCard = -1;
	public void OnSelfToolHideCard(int cardIdx, int cardNum)
	{
		fixedCard = cardIdx;
		toolMarkList.Add(ToolMark.Show(selfCards[cardIdx].transform.position + Vector3.back, 1));
		
	}
	
	public void OnEnemyToolHideCard()
	{
		FightTip.Show(Data.GetStringName(StringName.EnemyUseHide));
	}
	
	/// <summary>
	/// Rebinds each tool button and sets whether it can be dragged. A tool is disabled when none
	/// remain, or when fc refuses it with TimesOut or WrongState for a probe on slot 3. In the
	/// tutorial, the whole "tools" child is hidden instead.
	/// </summary>
	void RefreshToolInfo()
	{
		//工具图标隐去和道具数量现实
		if(!fc.IsInTutorial())
		{
			for(int i = 0; i < toolBtns.Length; i++)
			{	
				toolBtns[i].SetInputDelegate(InputOnBtn);
				toolBtns[i].Data = i;
				
				ToolType type = GetToolTypeWithId(i);
				if(gameData.info.toolsRemain[i] == 0)
				{
					toolBtns[i].controlIsEnabled = false;
					toolBtns[i].IsDraggable = false;
				}
				else if(fc.CanUseTool(type, 3) == FightComponent.ToolRefuseReason.TimesOut 
						|| fc.CanUseTool(type, 3) == FightComponent.ToolRefuseReason.WrongState)
				{
					toolBtns[i].controlIsEnabled = false;
					toolBtns[i].IsDraggable = false;	
				}
				else
				{
					toolBtns[i].controlIsEnabled = true;
					toolBtns[i].IsDraggable = true;	
				}
				
				// The icon's collider takes taps only while the button can't be dragged, so a
				// disabled tool still reacts to clicks through OnClick.
				psTools[i].collider.enabled = !toolBtns[i].IsDraggable;
				ShowToolEffect(i, toolBtns[i].IsDraggable);
				
				toolNums[i].Text = gameData.info.toolsRemain[i].ToString();		
			}
		}
		else
		{
			GameObject tools =  this.gameObject.transform.Find("tools").gameObject;
			tools.SetActiveRecursively(false);	
		}			
	}
	
	void ShowToolEffect(int idx, bool show)
	{
		toolEffects[idx].gameObject.SetActiveRecursively(show);
		if(show)
		{
			toolEffects[idx].PlayAnim(0);
		}
	}
	
	/// <summary>
	/// Hit test on card rectangles centered on each card, sized from its sprite's width and height.
	/// A card at (0, -380), 100 wide and 140 high, covers x -50..50 and y -450..-310. Self cards
	/// are checked first and return 0..4, enemy cards return slot + Const.c_HandCardCount, and -1
	/// means no hit.
	/// </summary>
	int CheckTargetPosition(Vector3 target)
	{
		for(int i = 0; i < selfCards.Length; i++)
		{
			Vector2 startPos = new Vector2(selfCards[i].transform.position.x - selfCards[i].ps.width * 0.5f, selfCards[i].transform.position.y - selfCards[i].ps.height * 0.5f);
			Rect rect = new Rect(startPos.x, startPos.y, selfCards[i].ps.width, selfCards[i].ps.height);
			if(rect.Contains(target))			
			{
				return i;
			}
		}

		for(int i = 0; i < enemyCards.Length; i++)
		{
			Vector2 startPos = new Vector2(enemyCards[i].transform.position.x - enemyCards[i].ps.width * 0.5f, enemyCards[i].transform.position.y - enemyCards[i].ps.height * 0.5f);
			Rect rect = new Rect(startPos.x, startPos.y, enemyCards[i].ps.width, enemyCards[i].ps.height);
			if(rect.Contains(target))			
			{
				return i + Const.c_HandCardCount;
			}
		}
		
		return -1;
	}
	
	void ShowQuestAward()
	{
		// Screens 800 pixels high use a slightly higher row.
		float y = Screen.height == 800 ? -180 : -200;
		
		foreach(GameObject obj in medalList)
		{
			GameObject.Destroy(obj);	
		}
		
		medalList.Clear();
		// Shows at most Constant.MaxShowAwardNumber medals, spaced 50 units apart going left: slot
		// 2 sits at x (290 - 100) = 190 before screen scaling.
		int maxCount = Constant.MaxShowAwardNumber;
		if(maxCount > gameData.info.showAwardList.Count)
		{
			maxCount = gameData.info.showAwardList.Count;
		}
		
		for(int i = 0; i < maxCount; i++)
		{
			medalList.Add(MedalCtrl.Show(true, new Vector3((290 - i * 50) * CommFuc.GetCurScreenDelta().x, y * CommFuc.GetCurScreenDelta().y, 0), i, "quest/" + i, "self", false));
		}
	}
	
	/// <summary>
	/// Draws the enemy medal row. These objects are not kept in medalList, so ShowQuestAward does
	/// not remove them.
	/// </summary>
	void ShowEnemeyQuestAward()
	{
		float y = Screen.height == 800 ? 210 : 230;
		int maxCount = Constant.MaxShowAwardNumber;
		if(maxCount > gameData.enemyInfo.showAwardList.Count)
		{
			maxCount = gameData.enemyInfo.showAwardList.Count;
		}
		
		for(int i = 0; i < maxCount; i++)
		{
			MedalCtrl.Show(false, new Vector3((3 - i * 50) * CommFuc.GetCurScreenDelta().x, y * CommFuc.GetCurScreenDelta().y, 0), i, "medal", "enemy", false);
		}
	}
	
	
	/// <summary>
	/// Shows queued awards one at a time, and only while no medal box is open. It passes itself as
	/// the box callback, so closing one box can show the next, and it rebuilds the medal row each
	/// time.
	/// </summary>
	void CheckMedalInfo()
	{
		if( (gameData.info.waitShowAward.Count > 0) && (MedalInfo.medalMsgBox == null) )
		{
			int medalID = gameData.info.waitShowAward[0];
			gameData.info.waitShowAward.RemoveAt(0);
			
			MedalInfo.Show(new Vector3(0, 0, 0), medalID, false, null, CheckMedalInfo, true);
			
			ShowQuestAward();
		}
	}
	
	/// <summary>
	/// Reacts to every state change. Idle time is reset, tools are refreshed, and the dialog for
	/// the current phase opens only while this player has not acted in it: no second wager in
	/// Deal2, no change done in ChangeCard, no shown cards in ShowCard. The combo display is then
	/// recomputed from both sides' wagers.
	/// </summary>
	void OnGameStateChanged(GameState state)
	{
		//这样就会保持在这个界面的时间了
		idleTime = 0;
		
		RefreshToolInfo();
		
		if(gameData.curState == GameState.Deal2 && gameData.myState.chipIn2== 0 )
		{
			if(!fc.IsInTutorial())
			{
				if(ResetGameSaveData.bGodMode)
				{
					myWinRateInThisGame = (100 * fc.CalcWinRate()).ToString("0.00") + "%";
				}
				
				Timer.BeginTimer(iTimer);
				Timer.BeginTimer(iTimer, false);
				
				// If the Deal2 dialog times out, it wagers the minimum x1 instead of giving up.
				MsgBox_Fight4Choose.timeoutCallback = Deal2ChipIn1;
			
				MsgBoxMgr.Show(MsgBoxType.MsgBox_Fight4Choose, new string[]{Data.GetStringName(StringName.YouDiamondRate)},
					GiveUp, new string[]{},  null, ChooseClip, iTimer);
				
			}
			else
			{
				// In the tutorial, the dialog's cancel action also wagers x1, and the tutorial
				// step advances after 0.3 s.
				MsgBoxMgr.Show(MsgBoxType.MsgBox_Fight4Choose, new string[]{Data.GetStringName(StringName.YouDiamondRate)},
					Deal2ChipIn1, new string[]{},  null, ChooseClip);
				
				Invoke("OnFightTutorialChanged", 0.3f);
			}
		}
		
		if(gameData.curState == GameState.ChangeCard  && gameData.myState.cardChanged == false)
		{
			if(!fc.IsInTutorial())
			{
				// Pre-selects the scoring cards before the change dialog, so a timeout keeps them.
				AutoHoldCards();
				
				Timer.BeginTimer(iTimer);
				Timer.BeginTimer(iTimer, false);
	
				MsgBoxMgr.Show(MsgBoxType.MsgBox_FightChangeCard, new string[]{Data.GetStringName(StringName.NeedReChooseMonster), Data.GetStringName(StringName.ClickDownCard)},
					ChangCard, new string[]{},  null, null, iTimer, 0, ShowChangeBanner);
			}
			else
			{
				MsgBoxMgr.Show(MsgBoxType.MsgBox_FightChangeCard, new string[]{Data.GetStringName(StringName.NeedReChooseMonster), Data.GetStringName(StringName.ClickDownCard)},
					ChangCard, new string[]{},  null, null, 0, 0, ShowChangeBanner);
			}
		}
		
		if(gameData.curState == GameState.ShowCard && gameData.myState.showCards == null)
		{
			if(!fc.IsInTutorial())
			{
				Debug.Log("33333333333333333333333333333333333333");
				
				Timer.BeginTimer(iTimer);
				Timer.BeginTimer(iTimer, false);
				ClearSelectedCards();
				MsgBoxMgr.Show(MsgBoxType.MsgBox_FightChangeCard, new string[]{Data.GetStringName(StringName.ChooseMonsterWhichEnmeyCanC), Data.GetStringName(StringName.ClickDownCard)},
					ShowCard, new string[]{},  null, null, iTimer, 0, ShowShowBanner);
			}
			else
			{
				Debug.Log("444444444444444444444444444444444444444444");
				
				MsgBoxMgr.Show(MsgBoxType.MsgBox_FightChangeCard, new string[]{Data.GetStringName(StringName.ChooseMonsterWhichEnmeyCanC), Data.GetStringName(StringName.ClickDownCard)},
					ShowCard, new string[]{},  null, null, 0, 0, ShowShowBanner);
				
				Invoke("OnFightTutorialChanged", 0.3f);
			}
		}
		
		// An enemy raise opens the follow dialog with its own countdown; a timeout gives up.
		if(enemyChipInMore > 0)
		{
			Timer.BeginTimer(iTimer);
			
			DestryoTimer(false);
			
			MsgBox_FightFollow.timeoutCallback = GiveUpByTimeOut;
			
			MsgBoxMgr.Show(MsgBoxType.MsgBox_FightFollow, new string[]{Data.GetStringName(StringName.EnemyDiamondRate), Data.GetStringName(StringName.IsFollow)},
				Follow, new string[]{"x" + enemyChipInMore},  GiveUp, null, iTimer);
		}
		
		//有提高赌注的话
		if(gameData.enemyState.chipIn1 < gameData.myState.chipIn1 || (gameData.enemyState.chipIn2 < gameData.myState.chipIn2 && gameData.curState != GameState.ShowResult))
		{
			//根据当前筹码值设定下一个状态的倒计时（原则上只有他加注的时候才会进入下次倒计时。）
			Timer.BeginTimer(iTimer, false);		
		}
		
		// A missing wager counts as 1, and the combo is the product of both wagers: chipIn1 8 with
		// chipIn2 0 gives 8, and 8 with 8 gives 64.
		int myCombo = gameData.myState.chipIn1 == 0 ? 1 : gameData.myState.chipIn1;
		int mySelfCombo = gameData.myState.chipIn2 == 0 ? 1 : gameData.myState.chipIn2;
		
		int enemyComb = gameData.enemyState.chipIn1 == 0 ? 1 : gameData.enemyState.chipIn1;
		int enemySelfCombo = gameData.enemyState.chipIn2== 0 ? 1 : gameData.enemyState.chipIn2;
		
		RefreshCombo(myCombo * mySelfCombo, enemyComb * enemySelfCombo);
	}
	
	/// <summary>
	/// Vertical offset of both player halves from the center, chosen by screen height in
	/// SetGameObjectSize.
	/// </summary>
	float sideOffsetY = 0;
	
	/// <summary>
	/// Tutorial script, one step per call. 1: show the rule picture. 2: open the wager dialog and
	/// point at c4Btn. 3: require clicks on the first three cards. 4: point at okBtn. 5: guide the
	/// show phase. 6: point at c4Btn again. 7: mask the monster area and wait for confirmation. 8:
	/// restore the cards and offer the return to the arena. Steps beyond 8 do nothing.
	/// </summary>
	void OnFightTutorialChanged()
	{
		tutorialStage ++;
		Debug.Log("tutorialStage11111111111 : " + tutorialStage);
		switch(tutorialStage)
		{
			case 1:
				TutorialNotice.Show(new Vector3(0, 270, Constant.NoticeLayer), Data.GetStringName(StringName.FightTutorial2), string.Empty, true, OnFightTutorialChanged);
				
				GameObject helpBg =  GameObject.Instantiate(Resources.Load("prefab/Object/SimpleSprite")) as GameObject;
				
				CommFuc.ReSizeGameObject(helpBg, false, true);
				
				helpBg.name = "helpBg";
				
				float valueY  = Screen.height == 800 ? -170 : -172;
				helpBg.transform.position = new Vector3(100 * CommFuc.GetCurScreenDelta().x, valueY * CommFuc.GetCurScreenDelta().y, - 30);
				SimpleSprite ss = helpBg.GetComponent<SimpleSprite>();	
				Utility.textureMgr.ResetSimpleSprite(ss, global.isEngDevice() ? "bg/rule_en" : "bg/rule", false);	
				
				
				break;
			
			case 2:
				GameObject go = GameObject.Find("helpBg");
				if(go != null)
				{
					GameObject.Destroy(go);
				}
				
				MsgBoxMgr.Show(MsgBoxType.MsgBox_Fight4Choose, new string[]{Data.GetStringName(StringName.YouDiamondRate)},
					GiveUp, new string[]{},  null, ChooseClip);
				
				TutorialNotice.Show(new Vector3(0, 300, Constant.NoticeLayer), Data.GetStringName(StringName.FightTutorial3), Data.GetStringName(StringName.FightTurorial3_Tips));
				
				GameObject c4Btn = FindObjInMsgBox("c4Btn");
				ShowMaskHighLightWithObj(c4Btn, c4Btn.transform.parent.gameObject, true);
				
				ArrowCtrl.Show(c4Btn.transform.position + new Vector3(0, 90 * CommFuc.GetCurScreenDelta().y, -5), true);

				bNeedClickFirstx8 = true;
			
				break;
			
			case 3:
				
				TutorialNotice.Show(new Vector3(0, 300, Constant.NoticeLayer), Data.GetStringName(StringName.FightTutorial4), Data.GetStringName(StringName.FightTurorial4_Tips));
		
				// Empty objects record where the three cards stand, so the arrow target stays
				// fixed even when a card is moved later.
				for(int i = 0; i < 3; i++)
				{
					tempCardPoint[i] = new GameObject();
					tempCardPoint[i].transform.position = selfCards[i].transform.position;
					
					ShowMaskHighLightWithObj(selfCards[i].gameObject, selfCards[i].transform.parent.gameObject, i == 0);
					bNeedClickCard[i] = true;
				}
				ArrowCtrl.Show(tempCardPoint[0].transform.position + new Vector3(0, 130 * CommFuc.GetCurScreenDelta().y, 0), true);
				

				break;
			
			case 4:
				for(int i = 0; i < tempCardPoint.Length; i++)
				{
					if(tempCardPoint[i] != null)
					{
						GameObject.Destroy(tempCardPoint[i]);
					}
				}
				GameObject okBtn = FindObjInMsgBox("okBtn");
				ShowMaskHighLightWithObj(okBtn, okBtn.transform.parent.gameObject);
				
				ArrowCtrl.Show(okBtn.transform.position + new Vector3(0, 80 * CommFuc.GetCurScreenDelta().y, 0), true);
		
				break;
			
			case 5:
				ClearSelectedCards();
				TutorialNotice.Show(new Vector3(0, 300, Constant.NoticeLayer), Data.GetStringName(StringName.FightTutorial5), Data.GetStringName(StringName.FightTurorial4_Tips));

				GameObject okBtn1 = FindObjInMsgBox("okBtn");
				ShowMaskHighLightWithObj(okBtn1.transform.parent.gameObject, okBtn1.transform.parent.gameObject);
				ArrowCtrl.Show(okBtn1.transform.position + new Vector3(0, 80 * CommFuc.GetCurScreenDelta().y, -5), true);

				
				
				for(int i = 0; i < selfCards.Length; i++)
				{
					Debug.Log("selfCards[i].transform  : " + selfCards[i].transform.localPosition);
					
					ShowMaskHighLightWithObj(selfCards[i].gameObject, selfCards[i].transform.parent.gameObject, false);
					
				}
				break;
			
			case 6:
				TutorialNotice.Show(new Vector3(0, 300, Constant.NoticeLayer), Data.GetStringName(StringName.FightTutorial6), string.Empty);
				
				GameObject c4Btn2 = FindObjInMsgBox("c4Btn");
				ShowMaskHighLightWithObj(c4Btn2, c4Btn2.transform.parent.gameObject, true);
				
				ArrowCtrl.Show(c4Btn2.transform.position + new Vector3(0, 90 * CommFuc.GetCurScreenDelta().y, -5), true);

				for(int i = 0; i < selfCards.Length; i++)
				{
					// Adds the self half's y offset to each card.
					selfCards[i].transform.localPosition = new Vector3(selfCards[i].transform.localPosition.x, selfCards[i].transform.localPosition.y + selfGameObject.transform.localPosition.y, 0);
					
				}
				
				break;
			
			case 7:
				// Two masks cover the top and bottom bands, 350 units tall each, leaving the
				// middle open.
				mosterMask[0] = Mask.Show(new Vector3(0, 315 * CommFuc.GetCurScreenDelta().y, Constant.MaskLayer), new Vector3(Screen.width, 350 * CommFuc.GetCurScreenDelta().y));
				mosterMask[1] = Mask.Show(new Vector3(0, -315 * CommFuc.GetCurScreenDelta().y, Constant.MaskLayer), new Vector3(Screen.width, 350 * CommFuc.GetCurScreenDelta().y));
			
				TutorialNotice.Show(new Vector3(0, 250, Constant.NoticeLayer), Data.GetStringName(StringName.FightTutorial7), string.Empty, true, OnMosterFightConfirmInTutorial);
			
				break;
			case 8:
	
				for(int i = 0; i < mosterMask.Length; i++)
				{
					GameObject.Destroy(mosterMask[i]);
				}
				
				// Card z is reset to 0 on both sides.
				for(int i = 0; i < selfCards.Length; i++)
				{
					Vector3 vSelfPos = selfCards[i].transform.localPosition;
					vSelfPos.z = 0;
					selfCards[i].transform.localPosition = vSelfPos;
				}
				
				for(int i = 0; i < enemyCards.Length; i++)
				{
					Vector3 vSelfPos = enemyCards[i].transform.localPosition;
					vSelfPos.z = 0;
					enemyCards[i].transform.localPosition = vSelfPos;
				}
				
				ShowMaskHighLightWithObj(null, null);
				
				TutorialNotice.Show(new Vector3(0, 250, Constant.NoticeLayer), Data.GetStringName(StringName.FightTutorial8), string.Empty, true, Go2Arena);
			
				break;
		}
	}
	
	/// <summary>
	/// Ends the tutorial masking and moves the monster fight to its ready state.
	/// </summary>
	void OnMosterFightConfirmInTutorial()
	{
		GameObject go = GameObject.Find("tutorial");
		if(go != null)
			GameObject.Destroy(go);

		GameObject.Destroy(maskGo);
		
		mosterFight.Change2Ready();
	}
	
	/// <summary>
	/// Looks up a direct child of the object named "MsgBox"; returns null if either is missing.
	/// </summary>
	GameObject FindObjInMsgBox(string name)
	{		
		GameObject go = null;
		GameObject msgBoxGo = GameObject.Find("MsgBox");
		if(msgBoxGo != null)
		{
			if(msgBoxGo.transform.Find(name) != null)
			{
				go = msgBoxGo.transform.Find(name).gameObject;
			}
		}
		
		return go;
	}
	
	void RefreshHelpState()
	{

	}
	
	/// <summary>
	/// Writes the real balance unless the count animation currently owns the text.
	/// </summary>
	void RefreshMoney()
	{
		if(flagUIControlMoney)
		{
			return;
		}
		
		selfInfo[4].GetComponent<SpriteText>().Text = gameData.info.money.ToString();
	}
	
	void RefreshEnemyMoney()
	{
		//显示金钱
		enemyInfo[4].GetComponent<SpriteText>().Text = "????";
	}
	
	/// <summary>
	/// Resets per-hand state and deals again. The old cards are destroyed before the coroutine
	/// refills both arrays. toolFixed stays active while dealing, and CreateCards turns it off at
	/// the end.
	/// </summary>
	void OnFightBegin()
	{		
		flagUIControlMoney = false;
		
		ClearEffectOnCard();
		
		//delete myWinRate;
		myWinRateInThisGame = string.Empty;
		
		toolFixed.active = true;
		
		fixedCard = -1;
		
		idleTime = 0;
		
		cardsSelected.Clear();
		
		DestroyAllCards();
		
		RefreshCombo(0, 0);
		
		//发牌
		StartCoroutine(CreateCards());
		
		ResetToolsPos();
	
	}
	
	/// <summary>
	/// Destroys both hands and nulls their slots, then hides the lose marks.
	/// </summary>
	void DestroyAllCards()
	{
		for(int i = 0; i < 5; i++)
		{
			if(selfCards[i] != null)
			{
				GameObject.Destroy(selfCards[i].gameObject);
				selfCards[i] = null;
			}
			
			if(enemyCards[i] != null)
			{
				GameObject.Destroy(enemyCards[i].gameObject);
				enemyCards[i] = null;
			}	
		}
		
		if(!enemyLoseMark.IsHidden())
		{
			enemyLoseMark.Hide(true);
		}
		
		selfLoseMark.Hide(true);
	}
		
	/// <summary>
	/// Dispatches taps by the hit collider's name: avatars open info boxes, and other names open
	/// help, the buff tip, tool tips or the shop, or toggle a self card. Drags over a tool icon get
	/// the same tips-or-shop handling.
	/// </summary>
	void OnClick(POINTER_INFO ptr )
	{
		if( ptr.evt == POINTER_INFO.INPUT_EVENT.TAP )
		{
			if( ptr.hitInfo.collider.gameObject.name == "selfAvatar" )
			{
				// Info box heights are set per screen height; other heights keep the previous
				// value.
				if(UnityEngine.Screen.height == 800)
				{
					selfInfoBoxY = -45;
				}
				else if(UnityEngine.Screen.height == 854)
				{
					selfInfoBoxY = -82;
				}
				else if(UnityEngine.Screen.height == 960 || UnityEngine.Screen.height == 1280)
				{
					selfInfoBoxY = -83;
				}
				
				InfoBox.Show(gameData.info, new Vector3(-80 * CommFuc.GetCurScreenDelta().x, selfInfoBoxY, -40), true );
			}
			else if( ptr.hitInfo.collider.gameObject.name == "enemyAvatar" )
			{
				if(UnityEngine.Screen.height == 800)
				{
					enemyInfoBoxY = -10;
				}
				else if(UnityEngine.Screen.height == 854)
				{
					enemyInfoBoxY = 29;
				}
				else if(UnityEngine.Screen.height == 960 || UnityEngine.Screen.height == 1280)
				{
					enemyInfoBoxY = 27;
				}
				
				InfoBox.Show(gameData.enemyInfo, new Vector3(120, enemyInfoBoxY, -40), false );
			}
			else if( ptr.hitInfo.collider.gameObject.name == "helpBtn" )
			{
				Help.Show(2, RefreshHelpState, gameObject);
			}			
			else if( ptr.hitInfo.collider.gameObject.name == "BuffBg" )
			{
				// Remaining amulet days round up through + 1: 1.5 days left gives Days 1 and shows
				// 2.
				int day = (gameData.info.dtAmuletExpire - System.DateTime.UtcNow).Days + 1;
				ToolStateTips.Show(goBuff.transform.position + new Vector3(100, 130, -25), new string[]{Data.GetStringName(StringName.Guard), day + Data.GetStringName(StringName.Day), Data.GetStringName(StringName.BuffTips)});
			}
			else if(ptr.hitInfo.collider.gameObject.name.Contains("toolIcon"))
			{
				// The tool id is the name's suffix: "toolIcon2" gives 2.
				int id = System.Convert.ToInt32(ptr.hitInfo.collider.gameObject.name.Replace("toolIcon", string.Empty));
				if(gameData.info.toolsRemain[id] > 0)
				{
					ShowToolTips(id);
				}
				else
				{
					ShowToolBox(id);
				}
			}

			else if( ptr.hitInfo.collider.gameObject.name != "tools" && ptr.hitInfo.collider.gameObject.name.Contains("Card"))
			{
				for( int i = 0; i < selfCards.Length; ++i )
				{
					if( selfCards[i] != null && ptr.hitInfo.collider.gameObject.name == selfCards[i].gameObject.name )
					{
						OnRefreshCard(i);
						break;
					}
				}
			}
		}
		else if( ptr.evt == POINTER_INFO.INPUT_EVENT.DRAG )
		{
			if(ptr.hitInfo.collider.gameObject.name.Contains("toolIcon"))
			{
				int id = System.Convert.ToInt32(ptr.hitInfo.collider.gameObject.name.Replace("toolIcon", string.Empty));
				if(gameData.info.toolsRemain[id] > 0)
				{
					ShowToolTips(id);
				}
				else
				{
					ShowToolBox(id);
				}
			}
		}
	}
	
	/// <summary>
	/// Probes slot 0 only to learn why the tool is refused, and shows the matching hint.
	/// </summary>
	void ShowToolTips(int toolIdx)
	{
		ToolType type = GetToolTypeWithId(toolIdx);
		if(fc.CanUseTool(type, 0) == FightComponent.ToolRefuseReason.TimesOut)
		{
			FightTip.Show(Data.GetStringName(StringName.OnlyUseOnceSameMagic));
		}
		else if(fc.CanUseTool(type, 0) == FightComponent.ToolRefuseReason.WrongState)
		{
			if(type != ToolType.ChangeCard)
			{
				FightTip.Show(Data.GetStringName(StringName.CanUseInCheatTime + toolIdx));	
			}
		}
	}
	
	/// <summary>
	/// Static price data is indexed one above the tool id: tool 0 reads entry 1. The buy box opens
	/// only if the player's gold covers that price.
	/// </summary>
	void ShowToolBox(int idx)
	{
		int realIdx = idx + 1;
		if(gameData.info.gold >= Fenvorix.StaticData.g2tInfo[realIdx].gold)
		{
			ToolBox.Show(toolBtns[idx].transform.position - new Vector3(300, 70, 20), idx, 
				new string[]{Data.GetStringName(StringName.ToolName + idx),
					Data.GetStringName(StringName.ToolDesc + idx),
					"x" + Fenvorix.StaticData.g2tInfo[realIdx].gold}, OnBuyTool);
		}
		else
		{
			FightTip.Show(Data.GetStringName(StringName.UrDiamondIsNotEnough));	
		}
	}
	
	void OnBuyTool(int i)
	{
		// The purchase uses the same id + 1 indexing as the price lookup.
		if(gameData.BuyTool(i + 1))
		{
			RefreshToolInfo();
		}
		else
		{
			Utility.Log((i + 2) + "Tools Bought Failed");
		}
	}
	
	void OnEnemyEmotion(int i)
	{
		FaceEffect.Show(i, false);
	}
	
	void OnClickFace(ref POINTER_INFO ptr )
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP )
		{
			Utility.audioPlayer.PlaySnd("sound/button");
			FaceFrame.Show();
		}
	}
	
	public void ShowEnemeyChoosing(bool flag)
	{
		enemyChoose.SetActiveRecursively(flag);
	}
	
	FenvorixClient.GameData GetGameData()
	{
		return gameData;
	}
	
	
	/// <summary>
	/// Turns all five self cards face up to the values in myState.cards; every slot must hold a
	/// card.
	/// </summary>
	void FlipSelfCards()
	{
		for(int i = 0; i < 5; i++)
		{
			selfCards[i].FlipTo(gameData.myState.cards[i], true);
		}
	}
	
	/// <summary>
	/// Signed result from OnFightResult; a positive value means this player won.
	/// </summary>
	public int winGold
	{
		get;
		private set;
	}
	
	/// <summary>
	/// Two win bursts 0.8 s apart, each at a random spot within x -200..200 and y 0..150.
	/// </summary>
	System.Collections.IEnumerator ShowBattleWinEffect()
	{
		yield return new WaitForSeconds(0.4f);
		
		GameObject wineffectGO = Instantiate(Resources.Load("prefab/Effect/FightEffect/Other/BattleWin")) as GameObject;
		wineffectGO.transform.localPosition = new Vector3( UnityEngine.Random.Range(-200, 200), UnityEngine.Random.Range(0, 150), -40); 
		wineffectGO.particleEmitter.emit = true;
		
		yield return new WaitForSeconds(0.8f);
		
		wineffectGO = Instantiate(Resources.Load("prefab/Effect/FightEffect/Other/BattleWin")) as GameObject;
		wineffectGO.transform.localPosition = new Vector3( UnityEngine.Random.Range(-200, 200), UnityEngine.Random.Range(0, 150), -40); 
		wineffectGO.particleEmitter.emit = true;
		
		yield return null;	
	}
	
	/// <summary>
	/// Starts the flying gold and the money count. The chip count is chipIn1 times chipIn2 when the
	/// second wager exists, with a minimum of 1: wagers 4 and 8 give 32. The last argument is
	/// (curRoomId + 1) * 10, so room 2 gives 30.
	/// </summary>
	void ShowWinEffect(int num)
	{
		idleTime = 0;
		
		GoldFlyToWiner gwf = gameObject.AddComponent("GoldFlyToWiner") as GoldFlyToWiner;
		gwf.bWin = num > 0;
		
		int chip = gameData.myState.chipIn1;
		if(gameData.myState.chipIn2 > 0)
		{
			chip *= gameData.myState.chipIn2;
		}
		
		if(chip <= 0)
		{
			chip = 1;
		}
		//roomid 从0开始  底注从1开始  0底注：roomid = 0 1底注： 2 2底注： 3 3 底注： 4  4底注： 5
		if(num > 0)
		{
			gwf.StartEffect(posEnemy, posSelf, chip, (gameData.curRoomId + 1) * 10);
		}
		else
		{
			gwf.StartEffect(posSelf, posEnemy, chip, (gameData.curRoomId + 1) * 10);
		}
		
		int n = num;
		if(!fc.IsInTutorial())
		{
			if(n > 0)
			{
				// After a win, the count runs to the real balance. After a loss, the step is sized
				// from the total wager instead.
				targetValue = gameData.info.money;
			}
			else
			{
				n = gameData.TotalWager();
				targetValue = gameData.enemyInfo.money;
			}
		}
		else
		{
			targetValue =  curUIMoney + num;
		}
		
		// The step is n / 15 per 0.1 s tick, so a count takes about 1.5 s: n = 300 gives 20 per
		// tick over 15 ticks. The step never drops below 1.
		delta = (int)(n * 0.1f / 1.5f);
		if(delta < 1)
			delta = 1;
		
		InvokeRepeating("AddMoneyByTime", 0.5f, 0.1f);
		
	}
	
	/// <summary>
	/// One tick of the money count. The bag scale flips every tick, which makes it pulse. On a win,
	/// the shown figure grows by delta until it reaches targetValue, then the real balance is
	/// written and the text is released. On any other result, the first tick stops the count,
	/// writes the real balance and resets both bags.
	/// </summary>
	void AddMoneyByTime()
	{
		bScaleBag = !bScaleBag;
		
		if(winGold > 0)
		{
			if(curUIMoney >= targetValue)
			{
				bScaleBag = false;

				CancelInvoke("AddMoneyByTime");
				selfInfo[4].GetComponent<SpriteText>().Text = gameData.info.money.ToString();
				
				moneyBag[0].transform.localScale = bScaleBag ? new Vector3(1.25f, 1.25f, 1.25f) : Vector3.one;
				
				flagUIControlMoney = false;
			}
			else
			{
				curUIMoney += delta;	
				selfInfo[4].GetComponent<SpriteText>().Text = curUIMoney.ToString();
				
				moneyBag[0].transform.localScale = bScaleBag ? new Vector3(1.25f, 1.25f, 1.25f) : Vector3.one;
				
			}
		}
		else
		{
			
			flagUIControlMoney = false;
			bScaleBag = false;
			CancelInvoke("AddMoneyByTime");
			selfInfo[4].GetComponent<SpriteText>().Text = gameData.info.money.ToString();
			
			moneyBag[0].transform.localScale = bScaleBag ? new Vector3(1.25f, 1.25f, 1.25f) : Vector3.one;
			
			enemyInfo[4].GetComponent<SpriteText>().Text = "????";
			moneyBag[1].transform.localScale = bScaleBag ? new Vector3(1.25f, 1.25f, 1.25f) : Vector3.one;
		}

	}
	
	/// <summary>
	/// Closes a hand and opens the result dialog. The tutorial advances a step and forces reward
	/// item 1, while normal play drains the medal queue. On a win, OnReady plays again and Go2Arena
	/// leaves. On a loss, the keep-going dialog appears only if the room can still be entered;
	/// otherwise the scene returns to the arena after 0.5 s.
	/// </summary>
	public void ShowResultDlg()
	{
		if(fc.IsInTutorial())
		{
			OnFightTutorialChanged();
			winItem = 1;
		}
		else
		{
			//mark about point and meidal and some else.
			CheckMedalInfo();
		}
		
		ClearEffectOnCard();
		ResetToolsPos();
		
		//clear magic
		ClearToolMark();
		
		idleTime = 0;
		
		ShowResultFinished();
		
		DestryoTimer(true);
		DestryoTimer(false);
		
		if(winGold > 0)
		{
			StartCoroutine(ShowBattleWinEffect());
			
			Utility.audioPlayer.PlaySnd("sound/win");
			MsgBoxMgr.Show(MsgBoxType.MsgBox_FightResult, 
				new string[]{Data.GetStringName(StringName._Mojin) + ":",
				Data.GetStringName(StringName.YueShi + winItem - 1) + ":"},
				
				OnReady, new string[]{winGold.ToString(), winItemCount.ToString()}, Go2Arena,  null, 
				0, 0,null, winGold > 0, string.Empty, winItem -1);
			
		}
		else
		{
			Utility.audioPlayer.PlaySnd("sound/lose");
			if(gameData.CanEnterRoom(gameData.curRoomId))
			{
				MsgBoxMgr.Show(MsgBoxType.MsgBox_FightResult, 
					new string[]{Data.GetStringName(StringName.KeepWalking)},
					OnReady, new string[]{}, Go2Arena,  null, 
					0, 0,null, winGold > 0);
			}	
			else
			{
				Invoke("Go2Arena", 0.5f);
			}
		}
	}
	
	/// <summary>
	/// Removes every tool mark added during the hand.
	/// </summary>
	void ClearToolMark()
	{
		foreach(GameObject marknode in toolMarkList)
		{
			GameObject.Destroy(marknode);
		}
		
		toolMarkList.Clear();
	}
	
	void EnemyLeaveTable()
	{
		// Only in the Over state, the leave notice is shown after 3 s.
		if(gameData.curState == GameState.Over)
		{
			Invoke("ShowEnemyLeaveDlg", 3);
		}
	}
	
	/// <summary>
	/// Deals one self and one enemy card every 0.25 s. Each starts at slot 6 (x = -250 + 6 * 125 =
	/// 500) and flies to its slot through CardFlyIn. After 0.5 s the self cards flip, and 0.5 s
	/// later the tutorial starts or the timers and the first wager dialog open; a timeout in that
	/// first dialog gives up.
	/// </summary>
	IEnumerator CreateCards()
	{
		GameObject cardPrefab = Resources.Load("prefab/Object/card") as GameObject;
		for (int i = 0; i < 5; i++)
		{
			GameObject go = Instantiate(cardPrefab) as GameObject;
			Utility.audioPlayer.PlaySnd("sound/licensing");
			
			go.transform.parent = cardFather[0].transform;
			go.transform.localScale = new Vector3(1, 1, 1);
			go.transform.localPosition = new Vector3(startX + 6 * spacingX, -normalY,  -1f);
			CardFlyIn script = go.AddComponent("CardFlyIn") as CardFlyIn;
			script.targetPos = new Vector3(startX + i * spacingX, -normalY, -1f);
			
			// OnClick finds self cards by these names.
			go.name = "selfCard"  + i;
			CardView cs = go.GetComponent<CardView>();
			cs.ShowBack();
			
			selfCards[i] = cs;
			
			GameObject go2 = Instantiate(cardPrefab) as GameObject;
			
			go2.transform.parent = cardFather[1].transform;
			go2.transform.localScale = new Vector3(1, 1, 1);
			go2.transform.localPosition = new Vector3(startX + 6 * spacingX, normalY, -1f);
			CardFlyIn script2 = go2.AddComponent("CardFlyIn") as CardFlyIn;
			script2.targetPos = new Vector3(startX + i * spacingX, normalY, -1f);
			
			go2.name = "enemyCard"  + i;
			CardView cs2 = go2.GetComponent<CardView>();
			cs2.ShowBack();
			
			enemyCards[i] = cs2;
			
			yield return new WaitForSeconds(0.25f);
		}
		
		yield return new WaitForSeconds(0.5f);
		
		FlipSelfCards();
		
		//等一段时间再倒计时
		yield return new WaitForSeconds(0.5f);
		
		if(fc.IsInTutorial())
		{
			//喊开始吧
			TutorialNotice.Show(new Vector3(0, 250, Constant.NoticeLayer), Data.GetStringName(StringName.FightTutorial1), string.Empty, true, OnFightTutorialChanged);
		}
		else
		{
			Timer.BeginTimer(iTimer);
			Timer.BeginTimer(iTimer, false);
			
			idleTime = 0;
			
			MsgBox_Fight4Choose.timeoutCallback = GiveUpByTimeOut;
			MsgBoxMgr.Show(MsgBoxType.MsgBox_Fight4Choose, new string[]{Data.GetStringName(StringName.YouDiamondRate)},
				GiveUp, new string[]{},  null, ChooseClip, iTimer);
		}
		
		toolFixed.active = false;
		
		yield return null;
	}
	
	/// <summary>
	/// Flips the self cards again only in the ChangeCard state, when the hand holds new values.
	/// </summary>
	void OnCardList()
	{
		if(gameData.curState == GameState.ChangeCard)
		{
			FlipSelfCards();
		}
	}
	
	/// <summary>
	/// Puts every self card back on its slot. In the show phase (idx 0) selected cards are raised
	/// to -selectedY. In the change phase (idx 1) they stay at -normalY, and ShowSelected receives
	/// the phase index.
	/// </summary>
	void RefreshCards()
	{
		int idx = (gameData.curState == GameState.ChangeCard) ? 1 : 0;
		
		//revert all
		for(int i = 0; i < 5; i++)
		{
			if(cardsSelected.Contains(i))
			{
				selfCards[i].transform.localPosition = new Vector3(startX + i * spacingX, idx == 0 ? - selectedY : - normalY, 0);
				selfCards[i].GetComponent<CardView>().ShowSelected(true, idx);
			}
			else
			{
				selfCards[i].transform.localPosition = new Vector3(startX + i * spacingX, - normalY, 0);
				selfCards[i].GetComponent<CardView>().ShowSelected(false, idx);
			}
		}
	}
	
	void OnEnemyReady()
	{
	}
	
	void OnEnemyChipIn(int num)
	{
		// Flashes the enemy combo text three times.
		FlashChipIn.ScaleFlash(enemyInfo[3], 3, 0.1f, 0.2f);
	}
	
	/// <summary>
	/// Turns enemy slot i face up to cards[i], skipping values already revealed through
	/// OnShowCards.
	/// </summary>
	void OnEnemyCards(int[] cards)
	{
		for(int i = 0; i < cards.Length; i++)
		{
			//OnShowCards()已经显示过，就跳过。
			bool ifOnShowCards = false;
			if(gameData.enemyState.showCards != null)
			{
				for(int j = 0; j < gameData.enemyState.showCards.Length; j++)
				{
					if(cards[i] == gameData.enemyState.showCards[j])
					{
						ifOnShowCards = true;
						break;
					}
				}
			}
			
			if(!ifOnShowCards)
			{
				enemyCards[i].FlipTo(cards[i], false);
			}
		}
	}
	
	/// <summary>
	/// Reveals the enemy's shown cards in the slots listed by showCardsIdx, then decides which self
	/// cards to raise. With no hidden card, every card matching myState.showCards is raised. If the
	/// hidden card is among them, the others are raised. Otherwise the choice depends on how many
	/// cards were selected: 0 or 3 raises the first two matches, 1 raises that card and the first
	/// other match, and 2 raises the two selected.
	/// </summary>
	void OnShowCards(int[] cards)
	{
		int [] cIndex = gameData.enemyState.showCardsIdx;
		
		for(int i = 0; i < cards.Length; i++)
		{
			enemyCards[cIndex[i]].FlipTo(cards[i], true);
		}

		bool ifOneFixed = false;
		
		for(int i = 0; i < selfCards.Length; i++)
		{
			selfCards[i].transform.localPosition = new Vector3(startX + i * spacingX, -normalY, 0);
		}
		
		//没有废牌
		if(fixedCard == -1)
		{
			for(int i = 0; i < selfCards.Length; i++)
			{
				for(int j = 0; j < gameData.myState.showCards.Length; j++)
				{	
					if(gameData.myState.cards[i] == gameData.myState.showCards[j])
					{
						selfCards[i].transform.localPosition = new Vector3(startX + i * spacingX, -selectedY, 0);
						selfCards[i].ShowSelected(true);
					}
				}
			}
		}
		else
		{
			for(int i = 0; i < selfCards.Length; i++)
			{
				for(int j = 0; j < gameData.myState.showCards.Length; j++)
				{	
					// Example: with fixedCard 1 and shown cards in slots 1, 3 and 4, this sets
					// ifOneFixed, and slots 3 and 4 are raised.
					if(gameData.myState.cards[i] == gameData.myState.showCards[j] && fixedCard == i)
					{
						ifOneFixed = true;
						break;
					}
				}
			}	
			
			if(ifOneFixed) //有废牌时，自己的两张牌选中
			{
				for(int i = 0; i < selfCards.Length; i++)
				{
					for(int j = 0; j < gameData.myState.showCards.Length; j++)
					{	
						if(gameData.myState.cards[i] == gameData.myState.showCards[j] && fixedCard != i)
						{
							selfCards[i].transform.localPosition = new Vector3(startX + i * spacingX, -selectedY, 0);
							selfCards[i].ShowSelected(true);
						}
					}
				}					
			}
			else //没有废牌时，自己的三张牌或一张牌选中
			{
				int count = 0;
				if(cardsSelected.Count == 0 || cardsSelected.Count == 3) //三张时
				{
					for(int i = 0; i < gameData.myState.cards.Length; i++)
					{
						for(int j = 0; j < gameData.myState.showCards.Length; j++)
						{	
							if(gameData.myState.cards[i] == gameData.myState.showCards[j] && count < 2)
							{
								count ++;
								selfCards[i].transform.localPosition = new Vector3(startX + i * spacingX, -selectedY, 0);
								selfCards[i].ShowSelected(true);
							}
						}
					}	
				}
				else if(cardsSelected.Count == 1) //一张时
				{
					int j = cardsSelected[0];
					
					selfCards[j].transform.localPosition = new Vector3(startX + j * spacingX, -selectedY, 0);
					selfCards[j].ShowSelected(true);
					count = 1;
					
					for(int i = 0; i < selfCards.Length; i++)
				    {
						for(int k = 0; k < gameData.myState.showCards.Length; k++)
						{	
							if(gameData.myState.cards[i] == gameData.myState.showCards[k] && i != cardsSelected[0] && count < 2)
							{
								count ++;
								selfCards[i].transform.localPosition = new Vector3(startX + i * spacingX, -selectedY, 0);
								selfCards[i].ShowSelected(true);
								break;
							}
						}
				    }
				}
				else if(cardsSelected.Count == 2)//两张时
				{
					for(int i = 0; i < cardsSelected.Count; i++)
					{
						int j = cardsSelected[i];
						selfCards[j].transform.localPosition = new Vector3(startX + j * spacingX, -selectedY, 0);
						selfCards[j].ShowSelected(true);
					}							
				}
			}
		}
	}
	
	
	void Go2Arena()
	{
		LoadScene(Scene.ChooseArena);
	}
	
	private void ShowEnemyLeaveDlg()
	{
		MsgBoxMgr.Show(MsgBoxType.Home_NormalInfo, new string[]{"\n" + Data.GetStringName(StringName.EnemyLeave)},
			Go2Arena, null, null, null,
			0, 0,null, false);
	}
	
	/// <summary>
	/// Releases the money text and shows the real balance. If the enemy has left, only the leave
	/// notice appears; otherwise the monster fight and the server are told this player is ready.
	/// </summary>
	void OnReady()
	{		
		flagUIControlMoney = false;
		
		RefreshMoney();
		
		idleTime = 0;
		
		//已经离开牌桌的话
		if(gameData.enemyLeaveTable)
		{
			ShowEnemyLeaveDlg();
		}
		else
		{
			mosterFight.OnReady();
			fc.Ready();
		}
	}
	
	void OnEnemyUserInfo()
	{
	}
	
	public void RefreshCombo(int selfCombo, int enemyCombo)
	{
		//更新连击
		selfInfo[3].GetComponent<SpriteText>().Text = "x" + selfCombo.ToString();
		enemyInfo[3].GetComponent<SpriteText>().Text = "x" + enemyCombo.ToString();
		
		
		// 64 is 8 x 8, the largest product of two chipInNum wagers, and shows the full-combo
		// effect.
		if(selfCombo == 64)
		{
			selfFull.Hide(false);
			selfFull.PlayAnim(0);
		}
		else
		{
			selfFull.Hide(true);
		}
		
		if(enemyCombo == 64)
		{
			enemyFull.Hide(false);
			enemyFull.PlayAnim(0);
		}
		else
		{
			enemyFull.Hide(true);
		}
	}
	
	/// <summary>
	/// Ends the monster scene, then shows the result dialog after 0.5 s.
	/// </summary>
	void WinEffectDone()
	{
		mosterFight.OnGameOver();
		
		Invoke("ShowResultDlg", 0.5f);
	}	
	
	/// <summary>
	/// After 30 s without activity, outside the tutorial, the player leaves the table. The counter
	/// restarts, so this fires at most once per 30 s.
	/// </summary>
	void Update()
	{
		idleTime += Time.deltaTime;
		if(idleTime > 30)
		{
			idleTime = 0;
			if(!fc.IsInTutorial())
			{
				GameClientSingleton.Instance().dataComponent.LeaveTable(1);
			}
		}
	}
	
	/// <summary>
	/// Only records the raise; the dialog opens on the next OnGameStateChanged.
	/// </summary>
	void OnEnemyChipInMore(int num)
	{
		idleTime = 0;
		enemyChipInMore =  num;
	}
	
	/// <summary>
	/// Starts the monster fight with the win flag. Its end callback leads to ShowWinEffect, and in
	/// the tutorial it also advances the step.
	/// </summary>
	void BeginMonsterFight()
	{
		//销毁魔法
		ClearToolMark();
		
		if(fc.IsInTutorial())
		{
			mosterFight.NewFight(winGold > 0, OnMonsterFightOver, OnFightTutorialChanged);
			
		}
		else
		{		
			mosterFight.NewFight(winGold > 0, OnMonsterFightOver, null);
		}
	}
	
	public void OnMonsterFightOver()
	{
		ShowWinEffect(winGold);	
	}
	
	/// <summary>
	/// Records the result and picks the ending animation. The displayed money is read back from its
	/// text, so the count starts from what the player sees. A normal end plays the monster fight
	/// after 0.8 s, with the win effect following when it finishes. A fold marks the folding side's
	/// cards and goes straight to the win effect.
	/// </summary>
	public void OnFightResult(int num, GameEndReason reason, int type, int count)
	{
		//UI 控制改变自己的金钱
		curUIMoney = System.Convert.ToInt32(selfInfo[4].GetComponent<SpriteText>().Text);
		flagUIControlMoney = true;
		
		Utility.LogWarning("UIMoney = " + curUIMoney);
		
		//clear myWinRate;
		myWinRateInThisGame = string.Empty;
		
		idleTime = 0;
		
		winGold = num;
		winItem = type;
		winItemCount = count;
			
		DestryoTimer(true);
		DestryoTimer(false);
		
			if(reason == GameEndReason.Normal)
			{
				//自己完胜，开始显示怪物游戏（不管弃牌还是结算）
				Invoke("BeginMonsterFight", 0.8f);
				
				if(fc.IsInTutorial())
				{
					ShowMaskHighLightWithObj(null, null);
					GameObject.Destroy(maskGo);
					
					GameObject go = GameObject.Find("tutorial");
					if(go != null)
						GameObject.Destroy(go);
					
					GameObject arrow = GameObject.Find("arrow");
					if(arrow != null)
					{
						GameObject.Destroy(arrow);
					}
						
				}
				
				cardsSelected.Clear();
				
				RefreshCards();
			}
			else
			{
				if(reason == GameEndReason.EnemyGiveUp)
				{
					for(int i = 0; i < enemyCards.Length; i++)
					{
						enemyCards[i].ShowFold(true);
					}
				}
	
				else if(reason == GameEndReason.SelfGiveUp)
				{
					for(int i = 0; i < enemyCards.Length; i++)
					{
						selfCards[i].ShowFold(true);
					}
				}
				
				ShowWinEffect(winGold);	
			}
	}
	
	void FindTable()
	{
		fc.FindTable();
	}
	
	public void ShowResultFinished()
	{
		if(!fc.IsInTutorial())
		{
			fc.ShowResultFinished();
		}
		else
		{
			
		}
	}
	
	/// <summary>
	/// Scores a sorted copy of the hand and selects every slot whose value appears in valCards. If
	/// valCards holds the values in slots 1 and 4, cardsSelected becomes [1, 4].
	/// </summary>
	void AutoHoldCards()
	{
		cardsSelected.Clear();
		CardsValue handValue = Card.CalcCardsValue(Card.SortCopyCards(gameData.myState.cards));
		
		for(int i = 0; i < gameData.myState.cards.Length; i++)
		{
			for(int j = 0; j < handValue.valCards.Count; j++)
			{	
				if(gameData.myState.cards[i] == handValue.valCards[j])
				{
					cardsSelected.Add(i);
					break;
				}
			}
		}
		
		RefreshCards();
	}
	
	/// <summary>
	/// Banner animations 0 and 1 are used on Chinese devices, 2 and 3 elsewhere.
	/// </summary>
	void ShowChangeBanner()
	{
		ShowBannner(global.isCnDevice() ? 0 : 2);
	}
	
	void ShowShowBanner()
	{
		ShowBannner(global.isCnDevice() ? 1 : 3);
	}

	/// <summary>
	/// The hint banner appears only while no card is selected, centered 270 units below the middle
	/// before scaling.
	/// </summary>
	void ShowBannner(int i)
	{
		if(cardsSelected.Count == 0)
		{
			GameObject go = Instantiate(Resources.Load("prefab/Object/fightInfo")) as GameObject;
			CommFuc.ReSizeGameObject(go, true, false);
			go.transform.position = new Vector3(0, -270 * CommFuc.GetCurScreenDelta().y, -10);
			go.name = "Banner";
			
			go.GetComponent<PackedSprite>().PlayAnim(i);
		}
	}
	
	void HideBanner()
	{
		GameObject go =  GameObject.Find("Banner");
		if(go != null)
		{
			GameObject.Destroy(go);
		}			
	}
	
	void Follow()
	{
		DestryoTimer(true);
		
		fc.Follow();
		//idle
		enemyChipInMore = 0;
		idleTime = 0;
	}
	
	void ShowCard()
	{
		DestryoTimer(true);
	
		// Sends the selected slots as the cards to show.
		fc.ShowCards(cardsSelected);
		
		HideBanner();
		//idle
		idleTime = 0;
	}
	
	/// <summary>
	/// Sends the slots not selected as the cards to replace: a selection of [0, 2] sends [1, 3, 4].
	/// </summary>
	void ChangCard()
	{
		DestryoTimer(true);
		
		List<int> uselessCards = new List<int>();
		for(int i = 0; i < 5; i++)
		{
			if(!cardsSelected.Contains(i))
			{
				uselessCards.Add(i);
			}
		}
		
		fc.ChangeCards(uselessCards);
		
		HideBanner();
		//idle
		idleTime = 0;
	}
		
	/// <summary>
	/// Removes a countdown by object name: "timerSelf" when the flag is true, "timerEnemy"
	/// otherwise.
	/// </summary>
	void DestryoTimer(bool self)
	{
		string timerName = self ? "timerSelf" : "timerEnemy";
		GameObject go = GameObject.Find(timerName);
		
		if(go != null)
		{
			GameObject.Destroy(go);
		}		
	}
		
		
	void Deal2ChipIn1()
	{
		DestryoTimer(true);
		
		// chipInNum[0] is 1, the minimum wager.
		fc.ChipIn(chipInNum[0]);
		
		//idle
		idleTime = 0;
	}
	
	void GiveUpByTimeOut()
	{
		DestryoTimer(true);
		
		fc.GiveUp(GiveUpReason.TimeOut);
		
		enemyChipInMore = 0;
		//idle
		idleTime = 0;
	}
	
	void GiveUp()
	{
		DestryoTimer(true);
		
		fc.GiveUp(GiveUpReason.Normal);
		
		enemyChipInMore = 0;
		//idle
		idleTime=0;
		
	}
	
	/// <summary>
	/// Sends the chosen multiplier: i = 3 wagers 8. In the tutorial, the first choice after step 2
	/// advances the script.
	/// </summary>
	public void ChooseClip(int i)
	{
		if(bNeedClickFirstx8 && fc.IsInTutorial())
		{
			bNeedClickFirstx8 = false;
			OnFightTutorialChanged();
		}
		
		DestryoTimer(true);
		
		fc.ChipIn(chipInNum[i]);
		
		//idle
		idleTime = 0;
	}
	
	
	/// <summary>
	/// Toggles a self card, but only while a change or show is still pending, so clicks during
	/// dealing or after acting are ignored. In the tutorial, each click updates which of the first
	/// three cards still need a click and moves the arrow. Selecting all three during ChangeCard
	/// advances the step.
	/// </summary>
	public void OnRefreshCard(int idx)
	{
		//保险起见，在状态改变时把banner移除
		HideBanner();
		
		//防止StartCoroutine过程中的点击造成的BUG
		if(	(gameData.curState == GameState.ChangeCard && gameData.myState.cardChanged == false)
			|| ( gameData.curState == GameState.ShowCard && gameData.myState.showCards == null))
		{		
			if(cardsSelected.Contains(idx))
			{
				cardsSelected.Remove(idx);
				
				if(fc.IsInTutorial() && gameData.curState == GameState.ChangeCard)
				{
					for(int i = 0; i < 3; i++)
					{
						if(idx == i)
						{
							bNeedClickCard[i] = true;
						}
					}
					
					for(int i = 0; i < 3; i++)
					{
						if(bNeedClickCard[i])
						{
							ArrowCtrl.Show(selfCards[i].transform.position + new Vector3(0, 130 * CommFuc.GetCurScreenDelta().y, 0), true);
							break;
						}
					}
				}
			}
            else
            {
				cardsSelected.Add(idx);
				
				if(fc.IsInTutorial())
				{
					showLayer.transform.position = new Vector3(0, selfGameObject.transform.position.y, -30);
					
					if(tutorialStage == 5)
					{
						tempMsgBox = GameObject.Find("MsgBox");
						tempMsgBox.transform.localPosition = new Vector3(tempMsgBox.transform.localPosition.x, -selfGameObject.transform.localPosition.y, tempMsgBox.transform.localPosition.z);
					}
						
					
					for(int i = 0; i < 3; i++)
					{
						if(idx == i && bNeedClickCard[i])
						{
							bNeedClickCard[i] = false;
						}
					}
					
					for(int i = 0; i < 3; i++)
					{
						if(bNeedClickCard[i])
						{
							
							// The next card still needing a click is pushed to y -380, and the
							// arrow uses its recorded point, not its current position.
							selfCards[i].transform.localPosition = new Vector3(selfCards[i].transform.localPosition.x, -380, selfCards[i].transform.localPosition.z);
						
							ArrowCtrl.Show(tempCardPoint[i].transform.position + new Vector3(0, 130 * CommFuc.GetCurScreenDelta().y, 0), true);
							break;
						}
					}
					
					
					if(!bNeedClickCard[0] && !bNeedClickCard[1] && !bNeedClickCard[2] && gameData.curState == GameState.ChangeCard)
					{
						OnFightTutorialChanged();
					}
				}
			}
			
			Utility.audioPlayer.PlaySnd("sound/select");
			RefreshCards();
		}
	}
	
	void ClearSelectedCards()
	{
		cardsSelected.Clear();
		RefreshCards();
	}
	
	/// <summary>
	/// Spotlight for the tutorial. With clear set, objects lifted earlier go back to their recorded
	/// parents, or are destroyed if that parent is gone. obj is then moved into showLayer, which
	/// sits 30 units toward the camera, in front of a freshly created mask.
	/// </summary>
	private void ShowMaskHighLightWithObj(GameObject obj, GameObject iniFather, bool clear = true)
	{
		showLayer.transform.position = Vector3.zero;
		
		int i = 0; //var temp for fatherList
		if(highLightGoList.Count > 0 && clear)
		{
			foreach(GameObject go in highLightGoList)
			{
				if(fatherList[i] != null)
				{
					go.transform.parent = fatherList[i].transform;
				}
				else
				{
					GameObject.Destroy(go);
				}
				i++;
			}
			highLightGoList.Clear();
			
			fatherList.Clear();
		}
		
		if(obj != null)
		{
			highLightGoList.Add(obj);
			obj.transform.parent = showLayer.transform;
		}
		
		//change present father
		fatherList.Add(iniFather);

		
		showLayer.transform.position = -30 * Vector3.forward;
		if(maskGo != null)
			GameObject.Destroy(maskGo);
		
		maskGo = Mask.Show();
	}
	
	/// <summary>
	/// Fits the scene to the screen. sideOffsetY is 47 on 800-pixel-high screens and 75 otherwise.
	/// After scaling, the enemy half moves up and the self half and self cards move down by that
	/// amount.
	/// </summary>
	void SetGameObjectSize()
	{	
		sideOffsetY = UnityEngine.Screen.height == 800 ? 47 : 75;
		float fightPanelY  = UnityEngine.Screen.height == 1280 ? -17 : -16;
		CommFuc.ReSizeGameObject(gameObject, false, false);
		
		enemyGameObject.transform.position = new Vector3(0, sideOffsetY * CommFuc.GetCurScreenDelta().y, 0);
		selfGameObject.transform.position = new Vector3(0, -sideOffsetY * CommFuc.GetCurScreenDelta().y, 0);
		fightPanel.transform.position = new Vector3(0, fightPanelY * CommFuc.GetCurScreenDelta().y, 24.1f);
		cardFather[0].transform.position = new Vector3(0, -sideOffsetY * CommFuc.GetCurScreenDelta().y, cardFather[0].transform.position.z);
	}
}
