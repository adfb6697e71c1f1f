/*
 * Runs a news ticker that persists across scenes. Hiding the bar schedules ShowBulletin ten
 * seconds later. ShowBulletin pops the next BulletinBoard entry, turns it into text and starts the
 * scroll, or retries in ten seconds when the board is empty. Update moves the text left until it
 * has passed the background, then hides it again, so the cycle repeats. OnLevelWasLoaded moves the
 * bar to the new scene's camera and row height.
 */
using System;
using UnityEngine;
using Fenvorix;

public class BulletinBar : MonoBehaviour 
{
	public SpriteText bar;
	public SimpleSprite bg;
	bool moving = false;
	/// <summary>
	/// Ticker heights per scene, in 960-pixel-high design units. The array is indexed by
	/// Application.loadedLevel, so only scenes 0 to 5 have an entry.
	/// </summary>
	int[] posY = new int[]{330, 330, 330, 344, 358, 373};
	// Use this for initialization
	void Start () 
	{
		gameObject.transform.localScale = global.scale;
		bg.gameObject.transform.localScale = global.scale;
		for (int i = 0; i < posY.Length; ++i) {
			// Integer scaling, e.g. 344 on a 480-pixel-high screen becomes 344*480/960 = 172.
			posY[i] = posY[i] * Screen.height / Constant.ScreenHeight;
		}
		DontDestroyOnLoad(gameObject);
		DontDestroyOnLoad(bg.gameObject);
		HideBar();
		
		//test
		if (UnityEngine.Application.isEditor) {
		    InvokeRepeating("AddBulletin", 5, 5);
		}
	}
	
	void AddBulletin() {
		BulletinBoard.PushBulletin(new Bulletin{id = UnityEngine.Random.Range(0, 10), strparam = "Abcd中文测试", nParam = UnityEngine.Random.Range(1, 5)});
	}
	
	void OnLevelWasLoaded (int lv) 
	{
		GameObject go = GameObject.Find("Main Camera");
		if (go == null) {
			go = GameObject.Find("2D_Main Camera");
		}
		if (go != null) 
		{
			bar.renderCamera = go.camera;
			bg.renderCamera = go.camera;
		} else 
		{
			bar.renderCamera = Camera.main;
			bg.renderCamera = Camera.main;
		}
		bg.transform.position = new Vector3(0, posY[Application.loadedLevel], -40);
		bar.transform.position = new Vector3(bar.transform.position.x, posY[Application.loadedLevel], -41);
	}
	
	void HideBar() {
		moving = false;
		bar.Hide(true);
		bg.Hide(true);
		
		Invoke("ShowBulletin", 10);
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (moving)
		{
			bar.transform.localPosition -= new Vector3(100 * Time.deltaTime, 0, 0);
			// Hides once the right edge of the text passes the left edge of the background.
			if (bar.transform.localPosition.x + bar.TotalWidth < -bg.width / 2)
			{
				HideBar();
			}
		}
	}	
	
	string Bulletin2String(Bulletin bul) 
	{
		string str = string.Empty;
		// Each id picks a localized template. GetStringName fills [N] with strparam, and the code
		// below fills [I] with text derived from nParam. An id with no case yields an empty
		// string.
		BulletinId id = (BulletinId)bul.id;
		switch(id) 
		{
		case BulletinId.Invalid:
			str = bul.strparam;
			break;
		case BulletinId.UpgradeCastle:			
			str = Data.GetStringName(StringName.CastleUpTo, bul.strparam);
			// Shows nParam plus one, e.g. nParam 2 displays 3.
			str = str.Replace("[I]", (bul.nParam + 1).ToString());
			break;
		case BulletinId.UpgradeRank:
			str = Data.GetStringName(StringName.LevelUpTo, bul.strparam);
			str = str.Replace("[I]", Data.GetStringName(StringName.Kninght + bul.nParam));
			break;
		case BulletinId.FullWin3:
			str = Data.GetStringName(148, bul.strparam);
			str = str.Replace("[I]", bul.nParam.ToString());
			break;
		case BulletinId.FullWin4:
			str = Data.GetStringName(149, bul.strparam);
			str = str.Replace("[I]", bul.nParam.ToString());
			break;
		case BulletinId.LuckyGold:
			str = Data.GetStringName(146, bul.strparam);
			break;
		case BulletinId.LuckMoney:
			str = Data.GetStringName(147, bul.strparam);
			break;
		case BulletinId.WinWithFour:
			str = Data.GetStringName(152, bul.strparam);
			str = str.Replace("[I]", Card.CardValueName(bul.nParam));
			break;
		case BulletinId.WinWithStraight:
			str = Data.GetStringName(153, bul.strparam);
			break;
		case BulletinId.GainAward:
			str = Data.GetStringName(154, bul.strparam);
			// The dictionary indexer throws if nParam is not a key in dictQuest.
			QuestInfo questInfo = StaticData.dictQuest[bul.nParam];
			str = str.Replace("[I]", Data.GetStringName(questInfo.iconName - 1));
			break;
		}
		return str;
	}
	
	void ShowBulletin() 
	{
		Bulletin bul = BulletinBoard.PopFirstBulletin();
		if (bul != null) {
		    ShowBar(Bulletin2String(bul));
		} else {
		    Invoke("ShowBulletin", 10);
		}
	}

	void ShowBar(string str)
	{
		bar.Text = str;
		bg.Hide(false);
		bar.Hide(false);
		
		bg.transform.position = new Vector3(0, posY[Application.loadedLevel], -40);
		bar.transform.localPosition = new Vector3(Screen.width / 2, posY[Application.loadedLevel], -41);
		moving = true;
	}
}
