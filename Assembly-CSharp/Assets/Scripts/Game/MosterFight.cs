/*
 * Runs one card battle as a per-frame state machine. NewFight scores both hands, flies the
 * non-scoring cards off screen and starts one delayed coroutine per scoring card; each coroutine
 * flies its card toward a slot, spawns a monster prefab there and records it, and the last one of
 * each camp sets that camp's ready flag. Once both flags are set, InitGameData picks winner and
 * loser lists and both camps start their fight animations. Losing monsters are then ejected one
 * every half second; when none remain, the winners are lined up, removed two seconds later with
 * their cards flown back, and the game-over callback fires.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Fenvorix;
using FenvorixClient;

public class MosterFight : BaseObject {

	public delegate void OnGameOverDelegate();
	public delegate void OnFinishCreatedDelegate();
	
	
	public Camera camera3D;

	private GameObject plane;
	
	
	//Fight & Round
	private MosterFightState curFightState;

	/// <summary>
	/// True when the self camp wins; InitGameData uses it to choose the winner and loser lists, and
	/// StartFight passes it to each self monster and its negation to each enemy monster.
	/// </summary>
	private bool bWinner = false;
	
	/// <summary>
	/// Set by the last self creation coroutine, cleared again by InitGameData; bEnemyReady works
	/// the same way for the enemy camp.
	/// </summary>
	private bool bSelfReady = false;
	
	private bool bEnemyReady = false;
	
	//Monster Info
	private List<MonsterInfo> monsterSelf = new List<MonsterInfo>();
	
	/// <summary>
	/// monsterWiner and monsterLoser are assigned these same list objects rather than copies, so
	/// RemoveAt and Clear on them also empty these lists.
	/// </summary>
	private List<MonsterInfo> monsterEnemy = new List<MonsterInfo>();
	
	
	private UIFight iFight;

	private GameData gameData;
	
	private OnGameOverDelegate FightOver;

	private OnFinishCreatedDelegate finishCreated;
	
	/// <summary>
	/// All in seconds: Fighting waits timeContinue before any ejection, then ejects a loser each
	/// time timeCount reaches checkMosterInterval.
	/// </summary>
	private float checkMosterInterval = 0.5f;
	private float timeCount;
	private float startTimeCount;
	private float timeContinue = 1.2f;
		
	//Fight Effect
	//卡排类型
	private CardsValue myCardsVal;
	private CardsValue enemyCardsVal;

	private GameObject effect;

	/// <summary>
	/// The three offset arrays are indexed by effect id minus 1, so id 1 reads index 0 and id 6
	/// reads index 5, giving z -1.0.
	/// </summary>
	private float[] effectOffsetX = {0, -1.0f, 0, 0, 0, 0, 1.4f};
	
	private float[] effectOffsetY = {0, 0, 0, 0, 0, 0, 0};
	
	private float[] effectOffsetZ = {0, 0, 0, 0, 0, -1.0f, -0.1f};

	/// <summary>
	/// Indexed by Card.CardColor(card) and prepended to the card's value name to form the monster
	/// prefab name.
	/// </summary>
	private string[] mosterColor = { "h-", "h-", "h-", "h-"};

	/// <summary>
	/// Indexed by (int)cardsType; PlayEffect only acts when the entry is above 0, so the -1 entry
	/// plays nothing.
	/// </summary>
	private static int[] cardsType2effectId = {-1, 6, 6, 7, 5, 5, 4, 1, 2};

	/// <summary>
	/// Shared by every creation coroutine of a camp; each coroutine writes it and reads it in
	/// ShowSummonEffectForCard within the same resume, before it yields.
	/// </summary>
	private Vector3 flyTarPosSelf;
	
	private Vector3 flyTarPosEnemy;
	
	private List<MonsterInfo> monsterLoser;
	
	private List<MonsterInfo> monsterWiner;

	private MonsterCamp loseCamp;
	
	/// <summary>
	/// Number of losers ejected so far; it picks the row slot each loser's card flies to.
	/// </summary>
	private int loserDestroyCount;

	private void Awake() {
		plane = GameObject.Find("FightPlane");
	}
	
	// Use this for initialization
	void Start () {
		gameData = GameClientSingleton.Instance().FindComponent("GameData") as GameData;
		iFight = gameObject.GetComponent<UIFight>();

		// Lifts the plane in proportion to the vertical scale; with scale.y 1.2 the lift is 0.2 *
		// 960 / 50 = 3.84.
		plane.transform.localPosition += new Vector3(0, (@global.scale.y - 1) * 960f / 50, 0);
	}

	// Update is called once per frame
	void Update () {
		// States with no case here, such as WaitForFight, leave the scene idle until a public
		// method changes the state.
		switch(curFightState) {
		case MosterFightState.Empty:
			OnEmpty();
			break;
		case MosterFightState.CheckReady:
			CheckReady();
			break;
		case MosterFightState.Ready:
			Ready();
			break;
		case MosterFightState.BeginFight:
			StartFight();
			break;
		case MosterFightState.Fighting:
			Fighting();
			break;
		case MosterFightState.ShowWinner:
			WinnerPlayShow();
			break;
		case MosterFightState.GameOver:
			GameOver();
			break;
		}
	}

	//函数名不带value参数
	void FlyMonsterImmediately(){
		FlyRandomMoster();
	}

	//新回合
	public void NewFight(bool winner, OnGameOverDelegate callback = null, OnFinishCreatedDelegate createdCallBack = null) {
		Utility.audioPlayer.PlaySnd("sound/battlestart");
		bWinner = winner;
		// Computed before the coroutines start, because CreateMonster and GetInstanceMoster read
		// myCardsVal and enemyCardsVal to lay out the monsters.
		myCardsVal = Card.CalcCardsValue(gameData.myState.cards);
		enemyCardsVal = Card.CalcCardsValue(gameData.enemyState.cards);

		HideNoUseCard(myCardsVal, MonsterCamp.Self);
		HideNoUseCard(enemyCardsVal, MonsterCamp.EnemyA);

		// A camp's ready flag is set only by the coroutine with the last index, so an empty
		// valCards starts no coroutine and leaves that flag false.
		for (int i = 0; i < myCardsVal.valCards.Count; i++) {
			StartCoroutine(CreateMonster(myCardsVal, MonsterCamp.Self, i));
		}
		for (int i = 0; i < enemyCardsVal.valCards.Count; i++) {
			StartCoroutine(CreateMonster(enemyCardsVal, MonsterCamp.EnemyA, i));
		}

		if (createdCallBack != null) {
			finishCreated = createdCallBack;
			ChangeState2 (MosterFightState.CheckReady);
		}
		else if(createdCallBack == null){
			Change2Ready ();
		}

		FightOver = callback;
	}

	/// <summary>
	/// Calls finishCreated and moves to WaitForFight in the first frame both flags are set.
	/// </summary>
	void CheckReady(){
		if (bSelfReady && bEnemyReady) {
			finishCreated();
			ChangeState2 (MosterFightState.WaitForFight);
		}
	}

	public void Change2Ready() {
		ChangeState2(MosterFightState.Ready);
	}

	/// <summary>
	/// Empty makes Update call OnEmpty every frame, which destroys any monsters still in the camp
	/// lists.
	/// </summary>
	public void OnReady() {
		ChangeState2(MosterFightState.Empty);
	}
	//Winner play
	public void ShowWinner() {
		// Wider spacing except at a screen height of exactly 1280.
		float verticalCardSpacing = (Screen.height == 1280 ? 1.2f : 1.5f);

		ChangeState2(MosterFightState.ShowWinner);
		int idx = 0;
		// Center_Horizontal alternates sides around x 0; with spacing 1.5, indices 0 to 4 get x 0,
		// 1.5, -1.5, 3.0 and -3.0.
		foreach (MonsterInfo monsterInfo in monsterWiner) {
			monsterInfo.monster.ShowWinner();
			monsterInfo.monster.transform.parent = gameObject.transform;
			//重新设置位置
			monsterInfo.monster.transform.localPosition = Utility.objectMgr.GetPosition(
				PosLayout.Center_Horizontal, 
				new Vector3(0, GameObject.Find("FightPlane").transform.localPosition.y, 23f),
				idx, 5, verticalCardSpacing, 0);

			// Turns each winner to face the camera row.
			monsterInfo.monster.transform.localEulerAngles = new Vector3(0, 180, 0);
			idx++;
		}
		// Fly2InitPos runs two seconds later, the same delay FlyRandomMoster uses before calling
		// CallbackFightOver.
		Invoke("Fly2InitPos", 2f);
	}

	//胜利者回退
	public void Fly2InitPos() {
		int idx = 0;
		foreach(MonsterInfo monsterInfo in monsterWiner){
			GameObject.Destroy(monsterInfo.monster.gameObject);
			monsterInfo.card.Fly2Point(
				new Vector3(iFight.startX + idx * iFight.spacingX, loseCamp == MonsterCamp.EnemyA ? -iFight.normalY : iFight.normalY, -1), 1, 38.0f);
			idx++;
		}
		// Because monsterWiner aliases a camp list, this also empties monsterSelf or monsterEnemy.
		monsterWiner.Clear();
	}

	public void OnGameOver() {
		ChangeState2(MosterFightState.GameOver);
	}

	/// <summary>
	/// Runs every frame while Empty; ClearMoster does nothing once the lists are empty.
	/// </summary>
	void OnEmpty() {
		ClearMoster(MonsterCamp.EnemyA);
		ClearMoster(MonsterCamp.Self);
	}
	
	/// <summary>
	/// InitGameData clears both flags, so this test passes in one frame only and ChangeToFight is
	/// scheduled once, even though the state stays Ready for the 0.5 s delay.
	/// </summary>
	void Ready() {
		if (bEnemyReady && bSelfReady) {
			InitGameData();
			Invoke("ChangeToFight", 0.5f);
		}
	}

	void ChangeToFight() {
		ChangeState2(MosterFightState.BeginFight);
	}

	/// <summary>
	/// Each monster calls ArriveBattle when it reaches its target; the state then moves on so this
	/// runs once.
	/// </summary>
	void StartFight() {
		foreach (MonsterInfo monsterInfo in monsterSelf) {
			monsterInfo.monster.BeginFight(new Moster.OnArriveTargetDelegate(ArriveBattle), null, bWinner);
		}
		foreach (MonsterInfo monsterInfo in monsterEnemy) {
			monsterInfo.monster.BeginFight(new Moster.OnArriveTargetDelegate(ArriveBattle), null, !bWinner);
		}
		ChangeState2(MosterFightState.Fighting);
	}

	/// <summary>
	/// startTimeCount counts up to 1.2 s first, then timeCount triggers an ejection every 0.5 s, so
	/// the first loser leaves about 1.7 s after fighting starts.
	/// </summary>
	void Fighting() {
		if (startTimeCount >= timeContinue) {
			timeCount += Time.deltaTime;
			if (timeCount >= checkMosterInterval) {
				FlyRandomMoster();
				timeCount = 0;
			}
		} else {
			startTimeCount += Time.deltaTime;
		}
	}

	/// <summary>
	/// Runs every frame during ShowWinner; once destroyed, Unity's overloaded equality makes effect
	/// compare equal to null, so the next fight's PlayEffect builds a new one.
	/// </summary>
	void WinnerPlayShow() {
		if(effect != null){
			GameObject.Destroy(effect.gameObject);
		}
	}

	void GameOver() {
		ChangeState2(MosterFightState.Empty);
	}

	void ArriveBattle(int id) {
		PlayEffect();
	}

	/// <summary>
	/// Only the first arrival creates the effect, since later calls find effect set; the winner's
	/// hand type picks the id, and for id 4 the sound is sound/ecf4 and the prefab path ends in
	/// 1004.
	/// </summary>
	void PlayEffect() {
		if (effect == null) {
			int id = -1;
			if (bWinner)
				id = cardsType2effectId[(int)myCardsVal.cardsType];
			else
				id = cardsType2effectId[(int)enemyCardsVal.cardsType];
			if (id > 0) {
				Utility.audioPlayer.PlaySnd("sound/ecf" + id);
				effect = InstanceObject("prefab/Effect/FightEffect/Other/100" + id);
				effect.name = "Effect";
				effect.transform.parent = plane.transform;
				effect.transform.localPosition = new Vector3(effectOffsetX[id - 1], effectOffsetY[id - 1], effectOffsetZ[id - 1]);
			}
		}
	}

	private void ChangeState2(MosterFightState state) {
		curFightState = state;
	}

	/// <summary>
	/// Destroys the camp's monster objects and empties the list; losers already removed by
	/// FlyRandomMoster are not in the list, so this does not destroy them.
	/// </summary>
	private void ClearMoster(MonsterCamp camp) {
		List<MonsterInfo> specifiedMonster = camp == MonsterCamp.Self ? monsterSelf : monsterEnemy;
		if(specifiedMonster.Count!=0){
			foreach(MonsterInfo monsterInfo in specifiedMonster){
				GameObject.Destroy(monsterInfo.monster.gameObject);
			}
			specifiedMonster.Clear();
		}
	}

	//显示不参与对战的卡牌，飞走做动画
	void HideNoUseCard(CardsValue mCV, MonsterCamp camp) {
		// Starts from every card view of the camp and removes each one whose value matches a
		// scoring card; what is left is flown off screen.
		CardView[] cv = camp == MonsterCamp.Self ? iFight.selfCards : iFight.enemyCards;
		List<CardView> lstCV = new List<CardView>();
		for (int i = 0; i < cv.Length; i++) {
			lstCV.Add(cv[i]);
		}
		for (int j = 0; j < mCV.valCards.Count; j++) {
			for (int i = 0; i < cv.Length; i++) {
				if (cv[i].GetCardValue() == mCV.valCards[j]) {
					if (lstCV.Contains(cv[i])) {
						lstCV.Remove(cv[i]);
					}
				}
			}
		}
		for (int j = 0; j < lstCV.Count; j++) {
			Vector3 pos = lstCV[j].transform.position;
			// Self cards leave downwards to y -500, enemy cards upwards to y 500, keeping their x.
			pos.y = camp == MonsterCamp.Self ? -500 : 500;
			lstCV[j].Fly2Point(pos, -1, 20f);
		}
	}

	/// <summary>
	/// Flies the first card view of the given side whose value equals card to the camp's current
	/// flyTarPos seen on screen, and returns that view, or null if none matches.
	/// </summary>
	private CardView ShowSummonEffectForCard(bool isSelf,int card){
		GameObject targetCard = null;
		CardView[] cards;
		CardView cardView = null;
		if (isSelf) {
			cards = iFight.selfCards;
		} else {
			cards = iFight.enemyCards;
		}
		for(int i=0;i<iFight.selfCards.Length;i++){
			if(cards[i].GetCardValue()==card){
				targetCard = cards[i].gameObject;
				Vector3 v = camera3D.WorldToScreenPoint(isSelf?flyTarPosSelf:flyTarPosEnemy);
				// Moves the screen point's origin from the lower-left corner to the screen centre;
				// a target at the centre of the screen gives x and y of 0.
				v.x -= Screen.width / 2;
				v.y -= Screen.height / 2;
				targetCard.GetComponent<CardView>().Fly2Point(v, -1, 38.0f);
				cardView = cards[i];
				break;
			}
		}
		return cardView;
	}

	/// <summary>
	/// Creates the monster for one scoring card: after 1 s the card flies toward its slot, after
	/// another 0.5 s the monster appears there with a load effect, and its card and monster are
	/// added to the camp list.
	/// </summary>
	IEnumerator CreateMonster(CardsValue cv, MonsterCamp camp, int idx) {
		yield return new WaitForSeconds(1.0f);
		int dir = camp == MonsterCamp.Self ? -1 : 1;
		Vector3 startPos = new Vector3(dir * 2.7f, 0, -1f);
		if (camp == MonsterCamp.Self) {
			flyTarPosSelf = GetMosterPosition(cv.valCards.Count, myCardsVal.cardsType, startPos, idx, 1.5f);
			flyTarPosSelf+=plane.transform.localPosition;
		} else {
			flyTarPosEnemy = GetMosterPosition(cv.valCards.Count, enemyCardsVal.cardsType, startPos, idx, 1.5f);
			flyTarPosEnemy+=plane.transform.localPosition;
		}

		
		// Called before the next yield so it reads the flyTarPos this coroutine just set.
		CardView curCard = ShowSummonEffectForCard(camp == MonsterCamp.Self, cv.valCards[idx]);
		yield return new WaitForSeconds(0.5f);
		GameObject go = GetInstanceMoster(cv.valCards.Count, cv.valCards[idx], idx , plane, camp);
		PlayMonsterLoadEffect(go);
		Moster moster = go.GetComponent<Moster>();

		if (camp == MonsterCamp.Self) {
			MonsterInfo mi = new MonsterInfo();
			mi.card = curCard;
			mi.monster = moster;
			monsterSelf.Add(mi);
		} else {
			MonsterInfo mi = new MonsterInfo();
			mi.card = curCard;
			mi.monster = moster;
			monsterEnemy.Add(mi);
		}
		// Only the last index marks the camp ready.
		if (idx == cv.valCards.Count - 1) {
			if (camp == MonsterCamp.Self)
				bSelfReady = true;
			else
				bEnemyReady = true;
		}
	}

	/// <summary>
	/// Builds a camp's monsters one after another in a single coroutine and marks the camp ready
	/// after the loop.
	/// </summary>
	IEnumerator CreateMonsters(CardsValue cv, MonsterCamp camp) {
		yield return new WaitForSeconds(1.0f);
		for (int i = 0; i < cv.valCards.Count; i++) {
			int dir = camp == MonsterCamp.Self ? -1 : 1;
			Vector3 startPos = new Vector3(dir * 2.7f, 0, -1f);
			if (camp == MonsterCamp.Self) {
				flyTarPosSelf = GetMosterPosition(cv.valCards.Count, myCardsVal.cardsType, startPos, i, 1.5f);
				flyTarPosSelf+=plane.transform.localPosition;
			} else {
				flyTarPosEnemy = GetMosterPosition(cv.valCards.Count, enemyCardsVal.cardsType, startPos, i, 1.5f);
				flyTarPosEnemy+=plane.transform.localPosition;
			}
			
			CardView curCard = ShowSummonEffectForCard(camp == MonsterCamp.Self, cv.valCards[i]);
			yield return new WaitForSeconds(0.5f);
			GameObject go = GetInstanceMoster(cv.valCards.Count, cv.valCards[i], i , plane, camp);
			PlayMonsterLoadEffect(go);
			Moster moster = go.GetComponent<Moster>();

			if (camp == MonsterCamp.Self) {
				MonsterInfo mi = new MonsterInfo();
				mi.card = curCard;
				mi.monster = moster;
				monsterSelf.Add(mi);
			} else {
				MonsterInfo mi = new MonsterInfo();
				mi.card = curCard;
				mi.monster = moster;
				monsterEnemy.Add(mi);
			}
			// The pause after each monster shrinks by 0.1 s: 0.4 s after index 0, 0.1 s after
			// index 3, 0 after index 4.
			yield return new WaitForSeconds(0.4f - i * 0.1f);
		}
		if (camp == MonsterCamp.Self)
			bSelfReady = true;
		else
			bEnemyReady = true;
	}


	/// <summary>
	/// Builds the prefab path from the card's color prefix and value name, places the instance
	/// under father at the layout slot for posIdx, and tags it with its camp and slot.
	/// </summary>
	GameObject GetInstanceMoster(int iMax, int card, int posIdx, GameObject father, MonsterCamp camp) {
		
		string colorString = string.Empty;
		string path = string.Empty;
		colorString = mosterColor[Card.CardColor(card)];
		path = colorString + Card.CardValueName(card);
		
		int dir = camp == MonsterCamp.Self ? -1 : 1;
		Vector3 startPos = new Vector3(0,0,0);
		// At a screen height of exactly 1280 the start column sits nearer the centre, 1.0 for self
		// and 2.0 for enemy; otherwise 2.7 on either side.
		if (Screen.height == 1280) {
			if(dir == -1)
				startPos = new Vector3(dir * 1.0f, 0, -1f);
			else
				startPos = new Vector3(dir * 2f, 0, -1f);
		}else
			startPos = new Vector3(dir * 2.7f, 0, -1f);
		
		CardsType type;
		if (camp == MonsterCamp.Self)
			type = myCardsVal.cardsType;
		else
			type = enemyCardsVal.cardsType;

		Vector3 pos = GetMosterPosition(iMax, type, startPos, posIdx, 1.5f);
		GameObject newObj = InstanceObject("prefab/Moster/" + path);
		newObj.transform.parent = father.transform;
		newObj.name = camp.ToString() + "_" + path;
		newObj.transform.localPosition = pos;
		// dir mirrors the facing: 275 degrees for the enemy, -275 for self.
		newObj.transform.localEulerAngles= new Vector3(0,dir*275,0);

		newObj.GetComponent<Moster>().SetMonsterCamp(camp,posIdx);

		if (Screen.height == 1280)
			newObj.transform.localScale = new Vector3(0.75f, 0.83f, 1);
		else
			newObj.transform.localScale = @global.scale;

		return newObj;
	}

	//创建怪物闪光
	void PlayMonsterLoadEffect(GameObject moster){
		// This local effect hides the fight effect field, which is not touched here.
		GameObject effect = UnityEngine.Object.Instantiate(Resources.Load("prefab/Effect/FightEffect/Monster/Crteat_monsterEffect")) as GameObject;
		GameObject second = effect.transform.Find("monster").gameObject;

		GameObject go = GameObject.Find("3D_Main Camera");
		if(go != null){
			Camera camera = go.GetComponent<Camera>();
			// UI渲染
			effect.GetComponent<PackedSprite>().RenderCamera = camera;
			second.GetComponent<PackedSprite>().RenderCamera = camera;
		}
		effect.transform.parent = moster.transform;
		effect.transform.localPosition = new Vector3(0, 0, 0);
		effect.transform.localScale = new Vector3(1, 1, 1);
	}

	//每次飞一个怪物出去攻击
	void FlyRandomMoster() {
		// Ejects the loser at the front of the list each call; the last one also gets StopHurt
		// before removal.
		if (monsterLoser.Count > 0) {
			Utility.audioPlayer.PlaySnd("sound/kickoff");
			int idx = 0;
			monsterLoser[idx].monster.BeginFlyAway();
			 // The card flies to row slot startX + loserDestroyCount * spacingX, so the third
			 // loser uses slot 2.
			 monsterLoser[idx].card.Fly2Point(new Vector3(iFight.startX + loserDestroyCount * iFight.spacingX, loseCamp == MonsterCamp.EnemyA ? iFight.normalY : -iFight.normalY, -1), 1, 38.0f);

			loserDestroyCount++;
			if (monsterLoser.Count == 1) {
				monsterLoser[idx].monster.StopHurt();
			}
			monsterLoser.RemoveAt(idx);
		} else {
			// ShowWinner changes the state, so Fighting stops calling this method.
			ShowWinner();
			CancelInvoke("FlyMonsterImmediately");
			Invoke("CallbackFightOver", 2.0f);
		}
	}
	
	void CallbackFightOver(){
		if (FightOver != null) {
			FightOver();
		}
	}

	/// <summary>
	/// Clears the ready flags so Ready does not fire again, and aliases the winner and loser lists
	/// to the camp lists by reference.
	/// </summary>
	void InitGameData() {
		bSelfReady = false;
		bEnemyReady = false;
		monsterWiner = bWinner ? monsterSelf : monsterEnemy;
		monsterLoser = bWinner ? monsterEnemy : monsterSelf;
		loseCamp = bWinner ? MonsterCamp.EnemyA : MonsterCamp.Self;
		startTimeCount = 0;
		loserDestroyCount = 0;
	}
	
	//返回乱序数组
	List<int> GetRandList(List<Moster> moster) {
		// Returns each index of moster exactly once in random order, retrying draws already taken;
		// an empty list gives an empty result.
		List<int> intList = new List<int>();
		int idx = 0;
		string strS = string.Empty;
		for (int i = 0; i < moster.Count; i++) {
			// the real idx
			idx = Random.Range(0, moster.Count);
			while (intList.Contains(idx)) {
				idx = Random.Range(0, moster.Count);
			}
			strS += idx + ";";
			intList.Add(idx);
		}
		Utility.Log("RandomList: " + strS);
		return intList;
	}

	/// <summary>
	/// Returns the local slot for monster posIdx from the hand size and type; spacing 1.5 is used
	/// by every caller shown.
	/// </summary>
	Vector3 GetMosterPosition(int iMax, CardsType type, Vector3 startPos, int posIdx, float spacing) {

		Vector3 pos = startPos;
		switch (iMax) {
		// Two monsters line up along z: index 0 at start z, index 1 at z - 1.5.
		case 2:
			pos.z = pos.z - posIdx * spacing;
			return pos;
		// Three alternate along z: start, +1.5, -1.5.
		case 3:
			pos = Utility.objectMgr.GetPosition(PosLayout.Center_Vertical,
				startPos, posIdx, iMax, spacing, spacing);
			return pos;
		case 4:
			// TwoPair uses columns of 2 stepping x by -1.5; indices 0 to 3 give (x, z), (x,
			// z+1.5), (x-1.5, z), (x-1.5, z+1.5). Other four-card types apart from FourOfKind stay
			// at startPos.
			if (type == CardsType.TwoPair) {
				pos = GetMosterVerticalPos(startPos, posIdx, 2, -spacing, spacing);
				return pos;
			}
			if (type == CardsType.FourOfKind) {
				pos = Utility.objectMgr.GetPosition(PosLayout.Center_Vertical, startPos, posIdx, iMax, spacing, spacing);
				return pos; 
			}
			return pos;
		case 5:
			// Boat uses columns of 3 stepping both x and z by -1.5, so index 3 lands at (x-1.5,
			// z).
			if (type == CardsType.Boat) {
				pos = GetMosterVerticalPos(startPos, posIdx, 3, -spacing, -spacing);
				return pos;
			}
			if (type == CardsType.Flush) {
				pos = Utility.objectMgr.GetPosition(PosLayout.Center_Vertical, startPos, posIdx, iMax, spacing, spacing);
				return pos;
			}
			if (type == CardsType.Straight) {
				pos = Utility.objectMgr.GetPosition(PosLayout.Center_Vertical, startPos, posIdx, iMax, spacing, spacing);
				return pos;
			}
			if (type == CardsType.StraightFlush) {
				pos = Utility.objectMgr.GetPosition(PosLayout.Round, startPos, posIdx, iMax, spacing, spacing);
				return pos;
			}
			return pos;
		// Any other count, including one monster, gets startPos.
		default:
			return pos;
		}
		
	}
	
	private Vector3 GetMosterVerticalPos(Vector3 startPos, int curIdx, int iMax, float colSpacing, float lineSpacing) {
		Vector3 pos = startPos;
		int lineIdx = curIdx % iMax;
		int colIdx = curIdx / iMax;
		pos.x = startPos.x + colIdx * colSpacing;
		pos.z = startPos.z + lineIdx * lineSpacing;
		return pos;
	}
}
