/*
 * Shows the quest screen, where two tab radio buttons switch between the two pages of
 * gameData.info.showQuestList. Start instantiates the language-specific tab prefabs, builds the
 * page held in curChoose, and registers a non-UI tap handler that opens a medal popup; OnDestroy
 * unregisters it. Each page is rebuilt from prefabQuest rows. A row's donate action calls
 * OnDonate, which claims the award or shows a message, and some of those messages offer the gold
 * shop.
 */
using System;
using UnityEngine;

public class UIQuest : HomeForms
{
    public UIButton btnBack;
    public UIScrollList slList;
    public PackedSprite[] psFrameNeed2ChangeCamera;

    public PackedSprite psTitle;

    private FenvorixClient.GameData gameData;

    /// <summary>
    /// Index of the selected page, 0 or 1. It indexes showQuestList and matches each tab's Data.
    /// </summary>
    private int curChoose = 0;
    private UIRadioBtn[] rbChoose = new UIRadioBtn[2];
	
    void Awake()
    {
        gameData = UIHome.instance.GetCurGameData();

        GameObject gameObjectCamera = GameObject.Find("2D_Main Camera");
        if (gameObjectCamera != null)
        {
            Camera camera = gameObjectCamera.GetComponent<Camera>();

            for (int i = 0; i < psFrameNeed2ChangeCamera.Length; i++)
            {
                psFrameNeed2ChangeCamera[i].renderCamera = camera;
            }
        }
    }

    // Use this for initialization
    void Start()
    {
        psTitle.PlayAnim(global.GetLangIdx());

        btnBack.AddInputDelegate(OnClickBtn);

        string path = "prefab/Object/questBtn/btn";
        for (int i = 0; i < rbChoose.Length; i++)
        {
            // The prefab number depends on the language: tab i under language L loads btn(i + 2L +
            // 1). Language 0 therefore uses btn1 and btn2, and language 1 uses btn3 and btn4.
            string name = path + (i + 2 * global.GetLangIdx() + 1).ToString();

            GameObject rbGo = UnityEngine.Object.Instantiate(Resources.Load(name)) as GameObject;

            rbChoose[i] = rbGo.GetComponent<UIRadioBtn>();

            rbGo.transform.parent = gameObject.transform;
            rbGo.transform.localScale = Vector3.one;

            // Tabs are spaced 133 units apart starting at x = -200, so tab 0 sits at -200 and tab
            // 1 at -67.
            rbGo.transform.localPosition = new Vector3(-200 + i * 127 + i * 6, 300, 0);

            // Both tabs share radio group 0, so selecting one deselects the other.
            rbChoose[i].radioGroup = 0;
            rbChoose[i].Data = i;
            rbChoose[i].Value = (curChoose == i);
            rbChoose[i].AddValueChangedDelegate(OnBtnChoose);
        }

        slList.itemSpacing = 10;

        CreateDefaultItem();

        // This handler is removed again in OnDestroy.
        UIManager.instance.AddNonUIHitDelegate(OnMedalTaped);
    }

    void OnDestroy()
    {
        // Unregisters only while UIManager still exists during teardown.
        if (UIManager.Exists())
        {
            UIManager.instance.RemoveNonUIHitDelegate(OnMedalTaped);
        }
    }

    void OnMedalTaped(POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            // Handles collider names of the form miniMedal followed by a number. The 9 characters
            // of miniMedal are cut off, so miniMedal12 opens medal 12.
            string str = ptr.hitInfo.collider.gameObject.name;
            if (str.Contains("miniMedal"))
            {
                str = str.Substring(9, str.Length - 9);
                int idx = Convert.ToInt32(str);
                MedalInfo.Show(Vector3.zero, idx, false, null, null, false);
            }
        }
    }

    void RefreshItem()
    {
        // Rebuilds only when page 1 is shown, and asks UIHome to refresh its info as well.
        if (curChoose == 1)
        {
            CreateItem(curChoose);

            Utility.SendMsgTo("UIHome", "RefreshInfo");
        }
    }

    void CreateDefaultItem()
    {
        CreateItem(curChoose);
    }

    void OnBtnChoose(IUIObject obj)
    {
        // Ignores an event for the page already shown, so the list is not rebuilt for nothing.
        if (curChoose != (int)obj.Data)
        {
            curChoose = (int)obj.Data;

            CreateItem(curChoose);
        }
    }

    void CreateItem(int page)
    {
        // Rebuilds synchronously: clears the list, adds one row per quest id on the page, then
        // recomputes sizes and positions.
        slList.ClearList(true);

        GameObject goItem = Resources.Load("prefab/Object/prefabQuest") as GameObject;
        for (int i = 0; i < gameData.info.showQuestList[page].Count; i++)
        {
            var item = slList.CreateItem(goItem, i) as UIListItemContainer;
            PrefabQuest prefabQuest = item.gameObject.GetComponent<PrefabQuest>();

            Fenvorix.QuestInfo info = Utility.GetQuestWithId(gameData.info.showQuestList[page][i]);
            // Each row is flagged when its quest id appears in showAwardList.
            prefabQuest.InitWithInfo(page, i, IsInShowAwardQuest(gameData.info.showQuestList[page][i]), info, OnDonate);
        }

        slList.SetupCameraAndSizes();
        slList.RepositionItems();
    }

    /// <summary>
    /// id is a row index on page 1, not a quest id, and is mapped through showQuestList[1]. If the
    /// award cannot be claimed, the message depends on the quest's target type. Item targets only
    /// show information, while money and gold targets offer the shop.
    /// </summary>
    void OnDonate(int id)
    {
        Utility.LogWarning(Fenvorix.StaticData.dictQuest[gameData.info.showQuestList[1][id]].id.ToString());

        if (gameData.GetQuestAward(gameData.info.showQuestList[1][id]))
        {
        }
        else
        {
            Fenvorix.QuestInfo info = Fenvorix.StaticData.dictQuest[gameData.info.showQuestList[1][id]];
            if (info.targetType == Fenvorix.QuestTargetType.Item0)
            {
                MsgBoxMgr.Show(MsgBoxType.Home_NormalInfo, new string[] { "\n\n" + Data.GetStringName(126) });
            }
            else if (info.targetType == Fenvorix.QuestTargetType.Item1)
            {
                MsgBoxMgr.Show(MsgBoxType.Home_NormalInfo, new string[] { "\n\n" + Data.GetStringName(127) });
            }
            else if (info.targetType == Fenvorix.QuestTargetType.Money)
            {
                MsgBox_HomeInfo.Show(new string[] { "\n" + Data.GetStringName(144) },
                                      LoadShopAndDestroySelf, null, Data.GetStringName(StringName.BuyDiamond), false);
            }
            else if (info.targetType == Fenvorix.QuestTargetType.Gold)
            {
                MsgBox_HomeInfo.Show(new string[] { "\n\n" + Data.GetStringName(StringName.GoldIsNotEnought) },
                                      LoadShopAndDestroySelf, null, Data.GetStringName(StringName.BuyButton), false);
            }
        }
    }

    /// <summary>
    /// Closes this form before asking the global object to load the gold shop.
    /// </summary>
    public void LoadShopAndDestroySelf()
    {
        DestroyForm();
        Utility.SendMsgTo("global", "LoadGoldShop");
    }

    /// <summary>
    /// Linear search; returns true when questId appears in showAwardList.
    /// </summary>
    bool IsInShowAwardQuest(int questId)
    {
        bool isIn = false;

        foreach (int idx in gameData.info.showAwardList)
        {
            if (idx == questId)
            {
                isIn = true;
                break;
            }
        }

        return isIn;
    }

    #region Button

    void OnClickBtn(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            Utility.audioPlayer.PlaySnd("sound/button");
            DestroyForm();
        }
    }

    #endregion
}
