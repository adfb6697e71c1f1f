/*
 * Builds the gift screen from three fixed gift definitions shown in a scroll list, leaving out any
 * whose state is AwardReceived. Each row comes from the prefabGiftItem prefab, receives its texts
 * and current gift state, and reports taps to OnClickItem. A tap claims the new-year or charge
 * gift when it is Finished. A charge gift that is NotFinished instead closes the form and opens
 * the gold shop. The list is rebuilt after every tap.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Describes one gift row. The title, content, tip, award and button fields hold string ids plus
/// one, and callers subtract one before calling Data.GetStringName.
/// </summary>
public class GiftInfo
{
    public int icon;
    public int title;
    public int content;
    public int tip;
    public Fenvorix.GiftId id;
    public int awardMsg;
    public int btnTxt;

    public GiftInfo(int iconId, Fenvorix.GiftId i, int t, int c, int tp, int a, int b)
    {
        icon = iconId;
        id = i;
        title = t;
        content = c;
        tip = tp;
        awardMsg = a;
        btnTxt = b;
    }

    /// <summary>
    /// Used by GetGift when no entry matches the id; awardMsg keeps its default of 0.
    /// </summary>
    public GiftInfo()
    {
        icon = 0;
        id = Fenvorix.GiftId.Null;
        title = 0;
        content = 0;
        tip = 0;
        btnTxt = 0;
    }
}

public class UIGift : HomeForms
{
    public UIButton btnBack;
    public PackedSprite psTitle;
    public UIScrollList slGift;

    public PackedSprite[] psNeed2ChangeCamera;

    private UIPanel panel;
    private FenvorixClient.GameData gameData;
    private List<GiftInfo> giftList = new List<GiftInfo>();
    /// <summary>
    /// Indices into giftList of gifts already received. CalRemoveList appends to it on every build
    /// without clearing it, so an index can appear more than once; the list is only read with
    /// Contains.
    /// </summary>
    private List<int> removeList = new List<int>();

    void Awake()
    {
        gameData = FenvorixClient.GameClientSingleton.Instance().FindComponent("GameData") as FenvorixClient.GameData;
        panel = gameObject.GetComponent<UIPanel>();
        panel.BringIn();

        GameObject gameObjectCamera = GameObject.Find("2D_Main Camera");
        if (gameObjectCamera != null)
        {
            Camera camera = gameObjectCamera.GetComponent<Camera>();

            for (int i = 0; i < psNeed2ChangeCamera.Length; i++)
            {
                psNeed2ChangeCamera[i].renderCamera = camera;
            }
        }
    }

    void InitGiftList()
    {
        // Arguments in order: icon index, gift id, then the title, content, tip, award-message and
        // button string ids, each plus one. The QQ gift has award message 0, and OnClickItem
        // handles no case for it.
        giftList.Add(new GiftInfo(0, Fenvorix.GiftId.NewYearGift, 381, 382, 383, 393, 58));
        giftList.Add(new GiftInfo(1, Fenvorix.GiftId.ChargeGift, 384, 385, 386, 394, 58));

        giftList.Add(new GiftInfo(2, Fenvorix.GiftId.QQGift, 390, 391, 392, 0, 14));
    }

	// Use this for initialization
	void Start () {
        psTitle.PlayAnim(global.GetLangIdx());

        btnBack.SetInputDelegate (OnClickBtn);
        InitGiftList();

        StartCoroutine(CreateItem());
	}

    IEnumerator CreateItem()
    {
        // Clears the list and waits two frames, then loads the prefab and adds the rows, one frame
        // per row.
        slGift.ClearList(true);

        yield return null;
        yield return null;

        GameObject goItem = Resources.Load("prefab/Object/prefabGiftItem") as GameObject;

        yield return null;

        CalRemoveList();
        // i is one-based because it is also the scroll list position; idx is the matching giftList
        // index. The flag passed for the last row is i == giftList.Count.
        for (int i = 1; i <= giftList.Count; ++i)
        {
            int idx = i - 1;

            if (!removeList.Contains(idx))
            {
                var item = slGift.CreateItem(goItem, i) as UIListItemContainer;
                PrefabGiftItem prefabGiftItem = item.gameObject.GetComponent<PrefabGiftItem>();
                prefabGiftItem.InitGiftItem(idx, giftList[idx].icon,
                    Data.GetStringName(giftList[idx].title - 1),
                    Data.GetStringName(giftList[idx].content - 1),
                    Data.GetStringName(giftList[idx].tip - 1),
                    gameData.GetGiftState(giftList[idx].id),
                    OnClickItem, i == giftList.Count, Data.GetStringName(giftList[idx].btnTxt - 1));

                yield return null;
            }
        }
        yield return null;
    }

    void RefreshItem()
    {
        // Stops any build still in progress so two CreateItem runs never add rows to the same
        // list.
        StopAllCoroutines();
        StartCoroutine(CreateItem());
    }

    void CalRemoveList()
    {
        for (int i = 0; i < giftList.Count; i++)
        {
            if (gameData.GetGiftState(giftList[i].id) == Fenvorix.QuestState.AwardReceived)
            {
                removeList.Add(i);
            }
        }
    }

    /// <summary>
    /// itemIdx is the giftList index that was passed to InitGiftItem. The list is rebuilt after any
    /// tap so that a claimed gift drops out.
    /// </summary>
    void OnClickItem(int itemIdx)
    {
        switch (giftList[itemIdx].id)
        {
            case Fenvorix.GiftId.NewYearGift:
                {
                    DoNewYearGift();
                    break;
                }

            case Fenvorix.GiftId.ChargeGift:
                {
                    DoChargeGift();
                    break;
                }
            default:
                break;
        }

        RefreshItem();
    }

    void DoNewYearGift()
    {
        Fenvorix.GiftId id = Fenvorix.GiftId.NewYearGift;

        // The new-year gift reacts only in the Finished state; any other state does nothing.
        if (gameData.GetGiftState(id) == Fenvorix.QuestState.Finished)
        {
            GetGift(id);
        }
    }

    void DoChargeGift()
    {
        Fenvorix.GiftId id = Fenvorix.GiftId.ChargeGift;
        switch (gameData.GetGiftState(id))
        {
            case Fenvorix.QuestState.Finished:
                GetGift(id);
                break;

            case Fenvorix.QuestState.NotFinished:
                OpenShop();
                break;

            default:
                break;
        }
    }

    void OpenShop()
    {
        DestroyForm();
        Utility.SendMsgTo("global", "LoadGoldShop");
    }

    /// <summary>
    /// Finds the entry for id to get its award message, shows that message, and then asks gameData
    /// to grant the gift.
    /// </summary>
    void GetGift(Fenvorix.GiftId id)
    {
        GiftInfo info = new GiftInfo();
        for (int i = 0; i < giftList.Count; i++)
        {
            GiftInfo ri = giftList[i];

            if (ri.id == id)
            {
                info = ri;
                break;
            }
        }

        MsgBoxMgr.Show(
            MsgBoxType.Home_NormalInfo,
            new string[] { "\n" + Data.GetStringName(info.awardMsg - 1) });

        gameData.GetGift(id);
    }

    void OnClickBtn (ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
            Utility.audioPlayer.PlaySnd("sound/button");
			DestroyForm();
		}
	}
}
