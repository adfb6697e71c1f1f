/*
 * Runs the castle screen, which offers two upgrades: the castle level on button 0 and the rank on
 * button 1. Start slides the panel in, wires both buttons, loads the current game data and starts
 * InitItem, which fills the before/after labels, costs and item counts over several frames. A tap
 * on an upgrade button goes through Upgrade to UpgradeCastle or UpgradeLev. When the plain attempt
 * fails, a message box offers the paid path (the ...ByGold methods), and if that also fails the
 * gold shop opens. A castle upgrade closes the form, while a rank upgrade refreshes the labels in
 * place.
 */
using UnityEngine;
using System.Collections;

//城堡界面
public class UICastle : HomeForms
{
    //内容
    public SimpleSprite bg;
    public PackedSprite title;
    public SpriteText[] titleCastle;
    public SpriteText[] titleLev;
    public SpriteText titleMojin;
    public SpriteText titleMozuan;
    public SpriteText numberMojin;
    public SpriteText numberMozuan;
    public UIButton btnBack;
    public UIButton[] upgradeBtn;
    public SpriteText[] btnTxt;
    public SpriteText[] nameBefore;
    public SpriteText[] nameAfter;
    public SpriteText[] outBefore;
    public SpriteText[] outAfter;
    public PackedSprite[] icon;
    public SpriteText[] contentCastle;
    public SpriteText[] contentLev;
    public SpriteText[] info;

    //临时变量
    private FenvorixClient.GameData gameData;
    /// <summary>
    /// Hint arrows created by ShowArrow. Each one destroys itself after 5 s, and OnDestroyForm
    /// removes any that are still alive.
    /// </summary>
    private GameObject arrowGoRank;
    private GameObject arrowGoCastle;
    /// <summary>
    /// Resting local positions of the two button captions, captured in InitItem. OnClickUpgrade
    /// shifts a caption down by 1 unit while it is pressed and restores it from here.
    /// </summary>
    private Vector3[] iniBtnPos = new Vector3[2];

    /// <summary>
    /// Shared by all instances and built once. Each row is a rank and each of the three columns
    /// holds a string id plus one, with 0 meaning no entry. Rows 0, 6 and 7 stay empty.
    /// </summary>
    private static int[,] RankFuncStr = null;

    void Awake()
    {
        GameObject gameObjectCamera = GameObject.Find("2D_Main Camera").gameObject;
        if (gameObjectCamera != null)
        {
            Camera camera = gameObjectCamera.GetComponent<Camera>();

            // Renders the two icons and the title with the 2D camera.
            icon[0].renderCamera = camera;
            icon[1].renderCamera = camera;
            title.renderCamera = camera;
        }

        // Only the first Awake fills the table; later instances reuse it.
        if (RankFuncStr == null)
        {
            RankFuncStr = new int[8, 3];
            RankFuncStr[1, 0] = 163;
            RankFuncStr[2, 0] = 164;
            RankFuncStr[3, 0] = 164;
            RankFuncStr[3, 1] = 165;
            RankFuncStr[4, 0] = 164;
            RankFuncStr[4, 1] = 166;
            RankFuncStr[5, 0] = 164;
            RankFuncStr[5, 1] = 166;
            RankFuncStr[5, 2] = 167;
        }
    }

    /// <summary>
    /// Hides an upgrade button once the next step would reach its cap. For example, with a cap of 6
    /// and rank 5, 5 + 1 &gt;= 6 hides the rank button. This method only hides buttons and never
    /// shows them again.
    /// </summary>
    private void RefreshBtn()
    {
        if ((gameData.info.rank + 1) >= Fenvorix.Const.maxRank)
        {
            upgradeBtn[1].Hide(true);
        }

        if ((gameData.info.level + 1) >= Fenvorix.Const.maxLevel)
        {
            upgradeBtn[0].Hide(true);
        }
    }

    // Use this for initialization
    void Start()
    {
        // The panel slides in before content is filled. ShowArrow depends on gameData, which
        // InitBaseContent sets.
        formPanel.BringIn();
        InitBaseContent();
        StartCoroutine(ShowArrow());
    }

    IEnumerator ShowArrow()
    {
        // Waits 0.3 s before reading the button positions for the arrows.
        yield return new WaitForSeconds(0.3f);

        if (gameData.info.CanUpgradeLevel())
        {
            Utility.LogWarning("ShowLevelArrow");

            // Places the arrow 60 screen-scaled units above the castle button, offset by -10 on z.
            arrowGoCastle = ArrowCtrl.Show(upgradeBtn[0].transform.position + new Vector3(0, 60 * CommFuc.GetCurScreenDelta().y, -10));

            Object.Destroy(arrowGoCastle, 5.0f);
        }

        if (gameData.info.CanUpgradeRank())
        {
            Utility.LogWarning("ShowRankArrow");

            arrowGoRank = ArrowCtrl.Show(upgradeBtn[1].transform.position + new Vector3(0, 60 * CommFuc.GetCurScreenDelta().y, -10));

            Object.Destroy(arrowGoRank, 5.0f);
        } 

        yield return null;
    }

    void InitBaseContent()
    {
        Utility.textureMgr.ResetSimpleSprite(bg, "bg/sceneCastle");
        title.PlayAnim(global.GetLangIdx());

        // Each button's Data holds its index (0 castle, 1 rank). OnClickUpgrade reads it to choose
        // the action and the caption to move.
        for (int i = 0; i < upgradeBtn.Length; i++)
        {
            upgradeBtn[i].AddInputDelegate(OnClickUpgrade);
            upgradeBtn[i].Data = i;
        }

        btnBack.SetInputDelegate(OnClickBack);

        // gameData must be assigned before InitItem and RefreshBtn read it.
        gameData = UIHome.instance.GetCurGameData();

        // InitItem runs at once up to its first yield and spreads the remaining label work over
        // later frames.
        StartCoroutine("InitItem");

        RefreshBtn();
    }

    //返回
    void OnClickBack(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            Utility.audioPlayer.PlaySnd("sound/button");
            OnDestroyForm();
        }
    }

    /// <summary>
    /// Every close path goes through here, so live arrows are removed before the form is destroyed.
    /// </summary>
    void OnDestroyForm()
    {
        if (arrowGoCastle != null)
        {
            Object.Destroy(arrowGoCastle);
            arrowGoCastle = null;
        }

        if (arrowGoRank != null)
        {
            Object.Destroy(arrowGoRank);
            arrowGoRank = null;
        }

        DestroyForm();
    }

    //升级
    void OnClickUpgrade(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            Utility.audioPlayer.PlaySnd("sound/button");
            Upgrade((int)ptr.targetObj.Data);
        }

        // This check is separate from the tap check above. A TAP also reaches the else-if branch
        // below, which puts the caption back in its resting position.
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.MOVE ||
            ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
        {
            btnTxt[(int)ptr.targetObj.Data].transform.localPosition = new Vector3(iniBtnPos[(int)ptr.targetObj.Data].x,
                iniBtnPos[(int)ptr.targetObj.Data].y - 1, iniBtnPos[(int)ptr.targetObj.Data].z);
        }
        else if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP || ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE || ptr.evt == POINTER_INFO.INPUT_EVENT.MOVE_OFF ||
                 ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE_OFF)
        {
            btnTxt[(int)ptr.targetObj.Data].transform.localPosition = iniBtnPos[(int)ptr.targetObj.Data];
        }
    }

    IEnumerator InitItem()
    {
        for (int i = 0; i < 2; i++)
        {
            upgradeBtn[i].Text = Data.GetStringName(StringName.UpGradeButton);
            iniBtnPos[i] = btnTxt[i].transform.localPosition;
            btnTxt[i].characterSpacing = 1;
        }
        yield return null;

        //城堡升级
        nameBefore[0].Text = Data.GetStringName(StringName.CastleLev) + ":" + (gameData.info.level + 1) + "(" + Data.GetStringName(StringName.Current) + ")";
        outBefore[0].Text = Data.GetStringName(StringName.ProductPerDay, Fenvorix.StaticData.castleInfo[gameData.info.level].product.ToString());
			  
        // Next-level labels and costs are written only below the cap. At the cap these labels keep
        // whatever text they already had.
        if (gameData.info.level + 1 < Fenvorix.Const.maxLevel)
        {
            nameAfter[0].Text = Data.GetStringName(StringName.CastleLev) + ":" + (gameData.info.level + 2);
            outAfter[0].Text = Data.GetStringName(StringName.ProductPerDay, Fenvorix.StaticData.castleInfo[gameData.info.level + 1].product.ToString());
            titleCastle[0].Text = Data.GetStringName(StringName._Mojin) + ":";
            contentCastle[0].Text = Fenvorix.StaticData.castleInfo[gameData.info.level + 1].upgradeMoney.ToString();
            Utility.textMgr.SpriteTextCat(contentCastle[0], titleCastle[0], 5.0f, 0.0f);

            // Item names use consecutive string ids starting at YueShi. An upgradeItemType of 1
            // maps to YueShi itself, and 2 maps to the next id.
            titleCastle[1].Text = Data.GetStringName(StringName.YueShi + (Fenvorix.StaticData.castleInfo[gameData.info.level + 1].upgradeItemType - 1)) + ":";
            contentCastle[1].Text = Fenvorix.StaticData.castleInfo[gameData.info.level + 1].upgradeItemCount.ToString();
            Utility.textMgr.SpriteTextCat(contentCastle[1], titleCastle[1], 5.0f, 0.0f);
        }
        yield return null;

        //等级信息
        RefreshRankInfo();
        yield return null;

        RefreshInfo();
        yield return null;

        //秘宝信息
        for (int i = 0; i < info.Length; i++)
        {
            // info[i] shows how many of item type i the player holds, using the same consecutive
            // ids from YueShi.
            info[i].Text = Data.GetStringName(StringName.YueShi + i) + ":" + gameData.info.items[i];
        }
        yield return null;
    }

    /// <summary>
    /// Joins a rank's stored strings with newlines and skips zero slots. For rank 3, the slots 164
    /// and 165 become string ids 163 and 164 on two lines. Ranks 0, 6 and 7 return an empty string.
    /// </summary>
    string GetRankFuncStr(int rank)
    {
        string retStr = string.Empty;

        for (int i = 0; i < 3; i++)
        {
            if (RankFuncStr[rank, i] - 1 >= 0)
            {
                if (retStr.Length > 0)
                {
                    retStr += "\n";
                }

                retStr += Data.GetStringName(RankFuncStr[rank, i] - 1);
            }
        }

        return retStr;
    }

    /// <summary>
    /// Rank names use consecutive string ids starting at Kninght, indexed by the zero-based rank.
    /// </summary>
    string GetRankName(int idx)
    {
        return Data.GetStringName(StringName.Kninght + idx);
    }

    void RefreshRankInfo()
    {
        nameBefore[1].Text = Data.GetStringName(StringName.JueWei) + ":" + GetRankName(gameData.info.rank) + "(" + Data.GetStringName(StringName.Current) + ")";
        outBefore[1].Text = Data.GetStringName(162 + gameData.info.rank - 1);
        if (gameData.info.rank <= 0)
        {
            outBefore[1].Text = string.Empty;
        }
        // The label ends up holding the GetRankFuncStr list; rank 0 yields an empty string.
        outBefore[1].Text = GetRankFuncStr(gameData.info.rank);
			  
        // Below the cap, shows the next rank, its money cost and battle progress as played battles
        // (wins plus losses) over the required count. For example, 7 wins and 3 losses against a
        // requirement of 20 displays 10/20.
        if (gameData.info.rank + 1 < Fenvorix.Const.maxRank)
        {
            nameAfter[1].Text = Data.GetStringName(StringName.JueWei) + ":" + GetRankName(gameData.info.rank + 1);
            outAfter[1].Text = Data.GetStringName(162 + gameData.info.rank);
            outAfter[1].Text = GetRankFuncStr(gameData.info.rank + 1);

            titleLev[0].Text = Data.GetStringName(StringName._Mojin) + ":";
            contentLev[0].Text = Fenvorix.StaticData.rankInfo[gameData.info.rank + 1].upgradeMoney.ToString();
            Utility.textMgr.SpriteTextCat(contentLev[0], titleLev[0], 5.0f, 0.0f);

            titleLev[1].Text = Data.GetStringName(StringName.Fight) + ":";
            contentLev[1].Text = (gameData.info.win + gameData.info.lose).ToString() + "/" + Fenvorix.StaticData.rankInfo[gameData.info.rank + 1].upgradeFight;
            Utility.textMgr.SpriteTextCat(contentLev[1], titleLev[1], 5.0f, 0.0f);
        }
        else
        {
            // At the top rank, every next-step label and cost is cleared.
            nameAfter[1].Text = string.Empty;
            outAfter[1].Text = string.Empty;

            contentLev[0].Text = string.Empty;
            contentLev[1].Text = string.Empty;

            titleLev[0].Text = string.Empty;
            titleLev[1].Text = string.Empty;
        }
    }
	
    private void RefreshInfo()
    {
        //玩家信息
        titleMojin.Text = Data.GetStringName(StringName._Mojin) + ":";
        Utility.textMgr.SpriteTextCat(numberMojin, titleMojin, 5.0f, -9.0f);
        numberMojin.Text = gameData.info.money + "";

        titleMozuan.Text = Data.GetStringName(StringName._MoZuan) + ":";
        numberMozuan.Text = gameData.info.gold + "";
        Utility.textMgr.SpriteTextCat(numberMozuan, titleMozuan, 5.0f, -9.0f);
    }

    void Upgrade(int item)
    {
        // Index 0 is the castle button; any other index means rank.
        if (item == 0)
        {
            UpgradeCastle();
        }
        else
        {
            UpgradeLev();
        }
    }

    //升级城堡
    void UpgradeCastle()
    {
        // First tries the upgrade without the true flag. On success it notifies the home scene and
        // closes the form.
        bool success = gameData.UpgradeCastle();

        if (success)
        {
            UIHome.instance.UpGrade();
            OnDestroyForm();
        }
        else
        {
            string txt = Data.GetStringName(StringName.BuyButton);
            // The confirm caption reads "upgrade" when gold covers the next level's upgradeGold
            // and "buy" otherwise. For example, 50 gold against a cost of 80 gives -30, so the
            // caption stays "buy". Either way, confirming calls UpgradeCastleByGold.
            if ((gameData.info.gold - Fenvorix.StaticData.castleInfo[gameData.info.level + 1].upgradeGold) >= 0)
            {
                txt = Data.GetStringName(StringName.UpGradeButton);
            }

            MsgBox_HomeInfo.Show(new string[] 
            {
                "\n" + Data.GetStringName(StringName.YourResourcesIsNotEngouth),
                Data.GetStringName(StringName.UpGradeWithMozuan),
                Fenvorix.StaticData.castleInfo[gameData.info.level + 1].upgradeGold.ToString()
            },
            UpgradeCastleByGold,
            null,
            txt,
            true);
        }
    }

    //升级身份
    private void UpgradeLev()
    {
        // RefreshBtn runs again after a success so the rank button hides once the new rank reaches
        // the cap.
        RefreshBtn();
			
        // The reference stays set after the destroy. Unity treats a destroyed object as equal to
        // null, so OnDestroyForm's check later skips it.
        if (arrowGoRank != null)
        {
            Object.Destroy(arrowGoRank);
        }

        bool success = gameData.UpgradeRank();

        if (success)
        {
            // A rank upgrade keeps the form open, so the home view and this screen's labels and
            // buttons are refreshed in place.
            UIHome.instance.RefreshInfo();

            Utility.audioPlayer.PlaySnd("sound/title");

            RefreshRankInfo();
            RefreshInfo();

            RefreshBtn();
        }
        else
        {
            string txt = Data.GetStringName(StringName.BuyButton);
            // Uses the same caption rule as the castle case, but checks the next rank's
            // upgradeGold.
            if ((gameData.info.gold - Fenvorix.StaticData.rankInfo[gameData.info.rank + 1].upgradeGold) >= 0)
            {
                txt = Data.GetStringName(StringName.UpGradeButton);
            }

            MsgBox_HomeInfo.Show(new string[] 
            {
                "\n" + Data.GetStringName(StringName.YourResourcesIsNotEngouth),
                Data.GetStringName(StringName.UpGradeWithMozuan),
                Fenvorix.StaticData.rankInfo[gameData.info.rank + 1].upgradeGold.ToString()
            },
            UpgradeLevByGold,
            null,
            txt,
            true);
        }
    }

    /// <summary>
    /// The paid path, confirmed from the message box. If it still fails, the form closes and the
    /// global object is asked to load the gold shop.
    /// </summary>
    void UpgradeCastleByGold()
    {
        bool success = gameData.UpgradeCastle(true);

        if (success)
        {
            UIHome.instance.UpGrade();
            OnDestroyForm();
        }
        else
        {
            OnDestroyForm();
            Utility.SendMsgTo("global", "LoadGoldShop");
        }
    }

    /// <summary>
    /// The paid rank path. It refreshes in place on success; on failure it closes the form and
    /// opens the gold shop.
    /// </summary>
    void UpgradeLevByGold()
    {
        bool success = gameData.UpgradeRank(true);

        if (success)
        {
            UIHome.instance.RefreshInfo();

            Utility.audioPlayer.PlaySnd("sound/title");

            RefreshRankInfo();
            RefreshInfo();

            RefreshBtn();
        }
        else
        {
            OnDestroyForm();
            Utility.SendMsgTo("global", "LoadGoldShop");
        }
    }
}
