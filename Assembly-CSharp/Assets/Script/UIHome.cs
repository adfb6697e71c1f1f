/*
 * Runs the home screen. Awake caches the client's GameData and publishes the component as
 * UIHome.instance. Start places elements for the current screen height, loads the avatar and
 * castle model, wires the buttons and starts repeating invokes that pulse the bag button and poll
 * player text. The castle-product corner has two states: a spinning gold icon that a tap flies to
 * a target and collects, or an hourly countdown that switches back to the gold when it ends.
 * Opening a sub-form through HomeForms hides the banner with ShowBanner(false), and
 * ShowBanner(true) restores it.
 */
using Li.OnlineGame.Client;
using Fenvorix;
using FenvorixClient;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIHome : BaseScene
{
    /// <summary>
    /// Local-position destination for the collected gold icon; MoveTransparent finishes the
    /// collection only when the icon sits exactly here.
    /// </summary>
    private Vector3 goldTarPos = new Vector3(-250f, -320f, 5f);

    /// <summary>
    /// These three offset arrays and scaleCB are indexed by castle level in CreateCastle; each has
    /// nine entries, so only levels 0 to 8 have a placement.
    /// </summary>
    private float[] offsetPosX = new float[] { 0.02f, -2.7f, -1.7f, -0.66f, -1.7f, -3f, 0f, 0f, 0.02f };

    private float[] offsetPosY = new float[] { -0.9f, -3.7f, -2.8f, -0.02f, 0f, -5.8f, 0f, 0f, 0.5f };

    private float[] offsetPosZ = new float[] { 38f, 40f, 38f, 37f, 38f, 48.3f, 52f, 51.5f, 51f };

    private float[] scaleCB = new float[] { 0.07f, 0.12f, 0.12f, 0.12f, 0.12f, 0.09f, 0.07f, 0.07f, 0.068f };

    /// <summary>
    /// Attention animation that RefreshShake and ShowQuestFinishTips reparent under topBtn[0] or
    /// topBtn[1]; Shaking toggles it on and off.
    /// </summary>
    public PackedSprite psShake;

    public SimpleSprite avatar;

    public SpriteText nameTxt;

    public SpriteText levTxt;

    public SpriteText winTxt;

    public SpriteText moneyTxt;

    public SpriteText caslteLev;

    public PackedSprite moneyIcon;

    public SpriteText moneyRemain;

    public PackedSprite fightBtn;

    public GameObject getGoldIcon;

    public GameObject dz;

    public UIPanel topPanel;

    public UIButton btnBuff;

    public GameObject goMoneyBag;

    public UIPanel bottomPanel;

    public UIStateToggleBtn soundBtn;

    public UIButton btnBag;

    public Camera camera3D;

    /// <summary>
    /// Each button's Data is set to its index by SetBtnDelegate, and OnTapBtn maps 0 to castle, 1
    /// to quest, 2 to rank and 3 to shop; topBtn[0] also anchors bubbles and sets the panel offset.
    /// </summary>
    public UIButton[] topBtn;

    /// <summary>
    /// Read from the client singleton in Awake and never reassigned; every text, castle and product
    /// value on this screen comes from it.
    /// </summary>
    private FenvorixClient.GameData userData;

    private GameObject cbGo;

    /// <summary>
    /// Start position of the gold icon, set in Start and reapplied each time gold is shown or
    /// collected.
    /// </summary>
    private Vector3 goldInitPos;

    private float goldInitPosY;

    private GameObject showGO;

    /// <summary>
    /// Original z of showGO, put back when another object is raised in front of the mask.
    /// </summary>
    private float initPosZ;

    /// <summary>
    /// curScale and dir hold the bag pulse state advanced by ScaleBag.
    /// </summary>
    private float curScale = 0.5f;

    private float dir = 1f;

    /// <summary>
    /// Mask objects from the tutorial; stage 0 fills slots 0 and 1, stage 1 destroys every slot and
    /// then fills slot 0 again.
    /// </summary>
    private GameObject[] maskGo = new GameObject[4];

    /// <summary>
    /// Arrow shown over collectable gold; it destroys itself after 8 seconds, and taps remove it
    /// sooner.
    /// </summary>
    private GameObject goDiamondArrow;

    private List<GameObject> medalList = new List<GameObject>();

    /// <summary>
    /// Set when a quest-finish tip arrives while Shaking is already running; RefreshShake replays
    /// the tip once no upgrade is pending.
    /// </summary>
    private bool bWaitForShow = false;

    /// <summary>
    /// Flipped on every Shaking tick so the animation plays on one tick and stops on the next.
    /// </summary>
    private Boolean shake;

    /// <summary>
    /// Countdown base for RefreshTime, which counts toward the first full hour after timerStart
    /// plus one hour.
    /// </summary>
    private DateTime timerStart;

    public static UIHome instance
    {
        get;
        private set;
    }

    public UIHome()
    {
    }

    /// <summary>
    /// userData is loaded here, before Start, so any Start code and other scripts that use instance
    /// find it ready.
    /// </summary>
    private void Awake()
    {
        this.InitGameObject();
        UIHome.instance = this;
    }

    /// <summary>
    /// Runs every 0.1 s. Starting at 0.5 with dir 1, the first tick gives 0.525, which is above
    /// 0.5, so dir flips to -1. The scale then falls by 0.025 per tick until it drops below 0.45,
    /// near 0.425, and flips back. The bag therefore breathes between about 0.425 and 0.525.
    /// </summary>
    private void ScaleBag()
    {
        this.curScale += this.dir * 0.025f;
        if (this.curScale > 0.5f)
        {
            this.dir = -1f;
        }
        if (this.curScale < 0.45f)
        {
            this.dir = 1f;
        }
        this.btnBag.transform.localScale = new Vector3(this.curScale, this.curScale, 1f);
    }

    private void Start()
    {
        // Base Y for the gold icon: 250 at heights 800 or 854, 240 at 960, and 180 otherwise,
        // before scaling by the screen delta.
        if (Screen.height == 800 || Screen.height == 854)
        {
            this.goldInitPosY = 250f;
        }
        else if (Screen.height == 960)
        {
            this.goldInitPosY = 240f;
        }
        else
        {
            this.goldInitPosY = 180f;
        }
        this.goldInitPos = new Vector3(250f, this.goldInitPosY * CommFuc.GetCurScreenDelta().y, 5f);
        // Elements are positioned before any content is filled in.
        this.SetGameObjectSize();
        this.InitBaseContent();
        base.InvokeRepeating("ScaleBag", 0.1f, 0.1f);
    }

    private void InitGameObject()
    {
        this.userData = FenvorixClient.GameClientSingleton.Instance().dataComponent as FenvorixClient.GameData;
    }

    /// <summary>
    /// The coroutine runs up to its first yield right away, so the avatar and text are set now and
    /// the castle is built on a later frame. The sound toggle uses state 0 when sound is on and 1
    /// when it is off. The fight button plays animation 0 when global.isCnDevice() is true and 2
    /// otherwise. RefreshInfo is then polled every 0.5 s.
    /// </summary>
    private void InitBaseContent()
    {
        base.StartCoroutine(this.InitState());
        // The stored level is zero-based, so level 0 shows as "lv.1".
        this.caslteLev.Text = Data.GetStringName(StringName.CastleLev, null) + ": lv." + (this.userData.info.level + 1);
        this.RefreshToolState();
        this.RefreshSound();
        this.soundBtn.SetToggleState((!SaveData.isSoundOn) ? 1 : 0);
        this.SetBtnDelegate();
        this.soundBtn.SetInputDelegate(new EZInputDelegate(this.OnClickSound));
        this.fightBtn.PlayAnim((!global.isCnDevice()) ? 2 : 0);
        this.ShowBubbleTips();
        this.ShowQuestAward();
        this.CheckUserIsFirstPlayer();
        base.InvokeRepeating("RefreshInfo", 0.5f, 0.5f);
    }

    /// <summary>
    /// The money bag is active only while AmuletRemain() returns true.
    /// </summary>
    public void RefreshToolState()
    {
        this.goMoneyBag.SetActiveRecursively(this.userData.info.AmuletRemain());
    }

    /// <summary>
    /// Shows whole days left plus one. An expiry 30 hours away gives Days = 1 and shows 2. An
    /// expiry passed 5 hours ago gives Days = 0 and shows 1.
    /// </summary>
    private void ShowBuffInfo()
    {
        int num2 = (this.userData.info.dtAmuletExpire - DateTime.UtcNow).Days + 1;
        string[] content = new string[]
		{
			Data.GetStringName(StringName.Guard, null),
			num2.ToString() + Data.GetStringName(StringName.Day, null),
			Data.GetStringName(StringName.BuffTips, null)
		};
        ToolStateTips.Show(this.btnBuff.transform.position + new Vector3(100f, 130f, 0f), content);
    }

    /// <summary>
    /// Pops the oldest queued award and returns early if the queue is empty. The callbacks depend
    /// on the open form. With no form, the first callback opens the quest form. Castle, Shop, Gift
    /// and Rank destroy their form first, and Quest only refreshes its list. For any other form
    /// nothing is shown, but the id is still removed from the queue.
    /// </summary>
    private void ShowMedalInfo()
    {
        // In the editor, quest id 69 is queued on every call so the dialog always has something to
        // show.
        if (Application.isEditor)
        {
            this.userData.info.waitShowAward.Add(69);
        }
        if (this.userData.info.waitShowAward.Count <= 0)
        {
            return;
        }
        int questId = this.userData.info.waitShowAward[0];
        this.userData.info.waitShowAward.RemoveAt(0);
        switch (HomeForms.GetCurForm())
        {
            case HomeForm.Null:
                MedalInfo.Show(Vector3.zero, questId, true, new MedalInfo.OnClickMoreBtnDelegate(this.LoadQuest), new MedalInfo.OnClickMoreBtnDelegate(this.ShowQuestAward), true);
                break;
            case HomeForm.Castle:
                MedalInfo.Show(Vector3.zero, questId, true, new MedalInfo.OnClickMoreBtnDelegate(this.LoadQuestAndDestroySelf), new MedalInfo.OnClickMoreBtnDelegate(this.ShowQuestAward), true);
                break;
            case HomeForm.Shop:
                MedalInfo.Show(Vector3.zero, questId, true, new MedalInfo.OnClickMoreBtnDelegate(this.LoadQuestAndDestroySelf), new MedalInfo.OnClickMoreBtnDelegate(this.ShowQuestAward), true);
                break;
            case HomeForm.Quest:
                MedalInfo.Show(Vector3.zero, questId, true, null, new MedalInfo.OnClickMoreBtnDelegate(this.RefreshQuestList), true);
                break;
            case HomeForm.Gift:
            case HomeForm.Rank:
                MedalInfo.Show(Vector3.zero, questId, true, new MedalInfo.OnClickMoreBtnDelegate(this.LoadQuestAndDestroySelf), new MedalInfo.OnClickMoreBtnDelegate(this.ShowQuestAward), true);
                break;
        }
        // With no form open, the medal row is rebuilt so the new award appears at once.
        if (HomeForms.GetCurForm() == HomeForm.Null)
        {
            this.ShowQuestAward();
        }
    }

    /// <summary>
    /// Finds the open form's object by the form enum's name and sends it RefreshItem.
    /// </summary>
    private void RefreshQuestList()
    {
        GameObject form = GameObject.Find(HomeForms.GetCurForm().ToString());
        if (form != null)
        {
            form.SendMessage("RefreshItem");
        }
    }

    /// <summary>
    /// Castle-level quests wait 3 s before the medal dialog. An id missing from dictQuest throws on
    /// the lookup.
    /// </summary>
    private void OnQuestAward(int questId)
    {
        QuestInfo questInfo = StaticData.dictQuest[questId];
        if (questInfo.targetType == QuestTargetType.CastleLevel)
        {
            base.Invoke("ShowMedalInfo", 3f);
        }
        else
        {
            this.ShowMedalInfo();
        }
    }

    /// <summary>
    /// Removes the current form's object before asking global to load the quest form, so two forms
    /// are never up together.
    /// </summary>
    public void LoadQuestAndDestroySelf()
    {
        GameObject form = GameObject.Find(HomeForms.GetCurForm().ToString());
        if (form != null)
        {
            UnityEngine.Object.Destroy(form);
        }
        Utility.SendMsgTo("global", "LoadQuest");
    }

    private void GoToQuest()
    {
        this.ShowQuestAward();
        Utility.SendMsgTo("global", "LoadQuest");
    }

    /// <summary>
    /// While quest 69 is NotFinished, a welcome box is shown, the tutorial stage resets to 0, and
    /// confirming starts the tutorial. Otherwise the tutorial handler runs at once, and it does
    /// nothing unless the saved stage is 0 or 1.
    /// </summary>
    private void CheckUserIsFirstPlayer()
    {
        if (this.userData.info.GetQuestState(69) == QuestState.NotFinished)
        {
            MsgBoxMgr.Show(MsgBoxType.Home_NormalInfo, new string[]
			{
				Data.GetStringName(StringName.Welcome2FenvoRix, null)
			}, new MsgBoxBase.MsgBoxConfirmDelegate(this.OnSceneTutorialChanged), null, null, null, 0, 0, null, false, string.Empty, 0);
            SaveData.sceneTutorialStage = 0;
        }
        else
        {
            this.OnSceneTutorialChanged();
        }
    }

    /// <summary>
    /// Destroys and forgets every medal so ShowQuestAward can rebuild the row without duplicates.
    /// </summary>
    private void HideAllQuestAward()
    {
        foreach (GameObject medal in this.medalList)
        {
            UnityEngine.Object.Destroy(medal);
        }
        this.medalList.Clear();
    }

    /// <summary>
    /// Shows up to MaxShowAwardNumber medals, fewer if showAwardList is shorter. Medal i sits at x
    /// = 290 - 50i before scaling: 290, 240, 190. y is -250 at height 800 and -265 otherwise.
    /// </summary>
    private void ShowQuestAward()
    {
        this.HideAllQuestAward();
        float posY = (Screen.height != 800) ? -265 : -250;
        int medalCount = Constant.MaxShowAwardNumber;
        if (medalCount > this.userData.info.showAwardList.Count)
        {
            medalCount = this.userData.info.showAwardList.Count;
        }
        for (int i = 0; i < medalCount; i++)
        {
            this.medalList.Add(MedalCtrl.Show(true, new Vector3((290 - i * 50) * CommFuc.GetCurScreenDelta().x, posY * CommFuc.GetCurScreenDelta().y, 0f), i, "medal", string.Empty, true));
        }
    }

    /// <summary>
    /// Puts the previous object back at its saved z, then moves the new one to z -30 so it draws in
    /// front of the mask. A null go only restores the previous one.
    /// </summary>
    private void ShowGoBeforeMask(GameObject go, float z)
    {
        if (this.showGO != null)
        {
            this.showGO.transform.position = new Vector3(this.showGO.transform.position.x, this.showGO.transform.position.y, this.initPosZ);
        }
        if (go != null)
        {
            this.showGO = go;
            this.initPosZ = z;
            this.showGO.transform.position = new Vector3(this.showGO.transform.position.x, this.showGO.transform.position.y, -30f);
        }
    }

    /// <summary>
    /// Each stage advances the saved stage before returning. In stage 0 the notice's close callback
    /// re-enters this method, which by then runs case 1. Stage 1 passes no callback, so the
    /// sequence stops there. Any other stage does nothing.
    /// </summary>
    private void OnSceneTutorialChanged()
    {
        switch (SaveData.sceneTutorialStage)
        {
            case 0:
                // Two bands, each 180 units tall before scaling, centred at y = +390 and -390.
                this.maskGo[0] = Mask.Show(new Vector3(0f, 390f * CommFuc.GetCurScreenDelta().y, Constant.MaskLayer), new Vector3(Screen.width, 180f * CommFuc.GetCurScreenDelta().y));
                this.maskGo[1] = Mask.Show(new Vector3(0f, -390f * CommFuc.GetCurScreenDelta().y, Constant.MaskLayer), new Vector3(Screen.width, 180f * CommFuc.GetCurScreenDelta().y));
                // Notice y is -200 at height 1280, -260 at 960 and -285 otherwise.
                if (Screen.height == 1280)
                {
                    TutorialNotice.Show(new Vector3(0f, -200f * CommFuc.GetCurScreenDelta().y, Constant.NoticeLayer), Data.GetStringName(StringName.SceneTutorial1, null), string.Empty, true, new TutorialNotice.OnTutorialNoticeCloseDelegate(this.OnSceneTutorialChanged));
                }
                else if (Screen.height == 960)
                {
                    TutorialNotice.Show(new Vector3(0f, -260f * CommFuc.GetCurScreenDelta().y, Constant.NoticeLayer), Data.GetStringName(StringName.SceneTutorial1, null), string.Empty, true, new TutorialNotice.OnTutorialNoticeCloseDelegate(this.OnSceneTutorialChanged));
                }
                else
                {
                    TutorialNotice.Show(new Vector3(0f, -285f * CommFuc.GetCurScreenDelta().y, Constant.NoticeLayer), Data.GetStringName(StringName.SceneTutorial1, null), string.Empty, true, new TutorialNotice.OnTutorialNoticeCloseDelegate(this.OnSceneTutorialChanged));
                }
                SaveData.Go2NextSceneTutorialStage();
                break;
            case 1:
                for (int i = 0; i < this.maskGo.Length; i++)
                {
                    UnityEngine.Object.Destroy(this.maskGo[i]);
                }
                // Mask.Show() with no arguments replaces the two bands with a single mask, and
                // camera3D's depth is set to 0 before the fight button is raised above it.
                this.maskGo[0] = Mask.Show();
                this.camera3D.depth = 0f;
                this.ShowGoBeforeMask(this.fightBtn.gameObject, this.fightBtn.transform.position.z);
                // The arrow sits 15 to the right of the fight button and half its height plus 35
                // units above its centre, scaled by the screen delta.
                ArrowCtrl.Show(this.fightBtn.transform.position + new Vector3(15f, ((float)this.fightBtn.height / 2f + 35f) * CommFuc.GetCurScreenDelta().y, 0f), true);
                TutorialNotice.Show(new Vector3(0f, 200f, Constant.NoticeLayer), Data.GetStringName(StringName.SceneTutorial3, null), Data.GetStringName(StringName.SceneTutorial3_Tips, null), false, null);
                SaveData.Go2NextSceneTutorialStage();
                break;
        }
    }

    private void OnGiftOk()
    {
        FlashChipIn.ScaleFlash(this.moneyTxt.gameObject, 2f, 0.1f, 0.2f);
    }

    /// <summary>
    /// Only taps count. The saved sound flag is inverted before the display is refreshed.
    /// </summary>
    private void OnClickSound(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SaveData.SetSound(!SaveData.isSoundOn);
            this.RefreshSound();
        }
    }

    /// <summary>
    /// Runs across frames: the avatar and text first, the castle model and product state one frame
    /// later.
    /// </summary>
    private IEnumerator InitState()
    {
        // Icon indices are zero-based, so icon 0 loads "avatar/tx_1".
        Utility.textureMgr.ResetSimpleSprite(this.avatar, "avatar/tx_" + (this.userData.info.icon + 1), true);
        this.RefreshInfo();
        yield return null;
        this.CreateCastle(this.userData.info.level);
        this.RefreshProduct(true);
        yield return null;
        yield break;
    }

    /// <summary>
    /// Adds idx to the Kninght enum value, so rank ids must line up with consecutive StringName
    /// entries starting at Kninght.
    /// </summary>
    private string GetRankName(int idx)
    {
        return Data.GetStringName(StringName.Kninght + idx, null);
    }

    /// <summary>
    /// Called every 0.5 s by InvokeRepeating and again after gold is collected, so it picks up
    /// changes made elsewhere in userData.
    /// </summary>
    public void RefreshInfo()
    {
        this.nameTxt.Text = this.userData.info.nickName;
        this.levTxt.Text = Data.GetStringName(StringName.JueWei, null) + ":" + this.GetRankName(this.userData.info.rank);
        this.winTxt.Text = Data.GetStringName(StringName._MoZuan, null) + ":" + this.userData.info.gold;
        this.moneyTxt.Text = Data.GetStringName(StringName._Mojin, null) + ":" + this.userData.info.money;
        this.caslteLev.Text = Data.GetStringName(StringName.CastleLev, null) + ": lv." + (this.userData.info.level + 1);
    }

    /// <summary>
    /// The bag button gets tag 10, which OnTapBtn routes to the gift form. The non-UI hit delegate
    /// catches taps on 3D colliders such as the fight button, gold and avatar.
    /// </summary>
    private void SetBtnDelegate()
    {
        for (int i = 0; i < this.topBtn.Length; i++)
        {
            this.topBtn[i].AddInputDelegate(new EZInputDelegate(this.OnTapBtn));
            this.topBtn[i].Data = i;
        }
        UIManager.instance.AddNonUIHitDelegate(new UIManager.PointerInfoDelegate(this.OnClickCollider));
        this.btnBag.AddInputDelegate(new EZInputDelegate(this.OnTapBtn));
        this.btnBag.Data = 10;
    }

    /// <summary>
    /// Routes taps by collider object name. Names other than fightBtn, gold and avatar are ignored.
    /// </summary>
    private void OnClickCollider(POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            if (ptr.hitInfo.collider.gameObject.name == "fightBtn")
            {
                // Plays animation 1 when global.isCnDevice() is true and 3 otherwise, next to the
                // 0 and 2 chosen in InitBaseContent.
                this.fightBtn.PlayAnim((!global.isCnDevice()) ? 3 : 1);
                global.instance.PlaySndRemain("sound/battlready");
                // The arena room is reset to 0 before the arena scene loads.
                UIArena.curRoom = 0;
                this.LoadScene(Scene.ChooseArena);
                Utility.ReleaseMemory();
            }
            else if (ptr.hitInfo.collider.gameObject.name == "gold")
            {
                this.ReceiveGold();
                if (this.goDiamondArrow != null)
                {
                    UnityEngine.Object.Destroy(this.goDiamondArrow);
                    this.goDiamondArrow = null;
                }
            }
            else if (ptr.hitInfo.collider.gameObject.name == "avatar")
            {
                // Info box y before scaling is -200 at heights 800 or 960, -230 at 854 and -150
                // otherwise.
                float offsetY;
                if (Screen.height == 800 || Screen.height == 960)
                {
                    offsetY = -200f;
                }
                else if (Screen.height == 854)
                {
                    offsetY = -230f;
                }
                else
                {
                    offsetY = -150f;
                }
                InfoBox.Show(this.userData.info, new Vector3(-80f, offsetY * CommFuc.GetCurScreenDelta().y, -30f), true);
            }
        }
    }

    /// <summary>
    /// On any tap the bubble and diamond arrow are removed and the click sound plays before
    /// routing. Data must hold a boxed int. Tags without a case only get the cleanup.
    /// </summary>
    private void OnTapBtn(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            GameObject bubble = GameObject.Find("bubble");
            if (bubble != null)
            {
                UnityEngine.Object.Destroy(bubble);
            }
            UnityEngine.Object.Destroy(this.goDiamondArrow);
            Utility.audioPlayer.PlaySnd("sound/button");
            switch ((int)ptr.targetObj.Data)
            {
                case 0:
                    this.LoadCastle();
                    break;
                case 1:
                    this.LoadQuest();
                    break;
                case 2:
                    this.LoadRank();
                    break;
                case 3:
                    this.LoadShop();
                    break;
                case 10:
                    this.LoadGift();
                    break;
            }
        }
    }

    /// <summary>
    /// Each Load method opens its form and then hides the home banner.
    /// </summary>
    private void LoadCastle()
    {
        HomeForms.LoadForm(HomeForm.Castle);
        this.ShowBanner(false);
    }

    public void LoadQuest()
    {
        HomeForms.LoadForm(HomeForm.Quest);
        this.ShowBanner(false);
    }

    private void LoadRank()
    {
        HomeForms.LoadForm(HomeForm.Rank);
        this.ShowBanner(false);
    }

    private void LoadShop()
    {
        HomeForms.LoadForm(HomeForm.Shop);
        this.ShowBanner(false);
    }

    private void LoadGift()
    {
        HomeForms.LoadForm(HomeForm.Gift);
        this.ShowBanner(false);
    }

    public FenvorixClient.GameData GetCurGameData()
    {
        return this.userData;
    }

    /// <summary>
    /// Timeline: the effect appears 0.75 s after this call, the new castle is built 1.0 s later,
    /// and the effect is destroyed 0.3 s after that, so the swap happens while the effect still
    /// covers the model.
    /// </summary>
    public void UpGrade()
    {
        base.Invoke("ShowUpGradeEffect", 0.75f);
    }

    private void ShowUpGradeEffect()
    {
        float effectTime = 1.3f;
        GameObject effect = base.InstanceObject("prefab/Effect/upgrade");
        effect.name = "UpgradeEffect";
        effect.transform.parent = this.dz.transform;
        effect.transform.localPosition = new Vector3(-2f, -4f, 35f);
        effect.transform.localEulerAngles = new Vector3(270f, 180f, 0f);
        effect.transform.localScale = 1.2f * Vector3.one;
        UnityEngine.Object.Destroy(effect, effectTime);
        base.Invoke("CreateNewCastle", effectTime - 0.3f);
        Utility.audioPlayer.PlaySnd("sound/levelup");
    }

    private void CreateNewCastle()
    {
        this.CreateCastle(this.userData.info.level);
    }

    /// <summary>
    /// Both paths first refresh the bag and product state. When hiding, the later deactivations of
    /// moneyIcon and goMoneyBag override what those refreshes turned on. The shake is re-evaluated
    /// at the end either way.
    /// </summary>
    public void ShowBanner(bool flag)
    {
        this.moneyRemain.Hide(!flag);
        this.caslteLev.Hide(!flag);
        this.caslteLev.gameObject.SetActiveRecursively(flag);
        this.RefreshToolState();
        this.RefreshProduct(flag);
        if (flag)
        {
            this.ShowBubbleTips();
            this.ShowQuestAward();
            // At height 800 the panels sit at a fixed ±40. Otherwise the offset is
            // topBtn[0].height minus 2, scaled by the x delta, matching SetGameObjectSize.
            float panelY = (Screen.height != 800) ? ((this.topBtn[0].height - 2f) * CommFuc.GetCurScreenDelta().x) : 40f;
            this.topPanel.gameObject.transform.position = new Vector3(0f, panelY, 0f);
            this.bottomPanel.gameObject.transform.position = new Vector3(0f, -panelY, 0f);
        }
        else
        {
            GameObject bubble = GameObject.Find("bubble");
            if (bubble != null)
            {
                UnityEngine.Object.Destroy(bubble);
            }
            if (this.goDiamondArrow != null)
            {
                UnityEngine.Object.Destroy(this.goDiamondArrow);
            }
            this.moneyIcon.gameObject.SetActiveRecursively(flag);
            this.topPanel.Dismiss();
            this.bottomPanel.Dismiss();
            this.HideAllQuestAward();
            this.goMoneyBag.SetActiveRecursively(flag);
        }
        this.RefreshShake();
    }

    /// <summary>
    /// Replaces any existing model. Level 2 loads "prefab/castle/CB-3" at offset (-1.7, -2.8, 38)
    /// with scale 0.12, under dz.
    /// </summary>
    private void CreateCastle(int lev)
    {
        if (this.cbGo != null)
        {
            UnityEngine.Object.Destroy(this.cbGo.gameObject);
            this.cbGo = null;
        }
        this.cbGo = base.InstanceObject("prefab/castle/CB-" + (lev + 1).ToString());
        this.cbGo.name = "castle";
        this.cbGo.transform.parent = this.dz.transform;
        this.cbGo.transform.localPosition = new Vector3(this.offsetPosX[lev], this.offsetPosY[lev], this.offsetPosZ[lev]);
        this.cbGo.transform.localEulerAngles = new Vector3(447f, 425f, 63.5f);
        this.cbGo.transform.localScale = new Vector3(this.scaleCB[lev], this.scaleCB[lev], this.scaleCB[lev]);
    }

    /// <summary>
    /// Gold is offered only when flag is true and castleProduct is positive; otherwise the
    /// countdown view shows.
    /// </summary>
    private void RefreshProduct(bool flag)
    {
        this.GainProduct(flag && this.userData.castleProduct > 0);
    }

    /// <summary>
    /// The IsInvoking checks keep repeated calls from stacking a second rotation or countdown. The
    /// countdown base is set only when the timer first starts.
    /// </summary>
    private void GainProduct(bool flag = true)
    {
        if (flag)
        {
            this.goDiamondArrow = ArrowCtrl.Show(new Vector3((float)(250 * CommFuc.GetCurScreenDelta().x), (float)(270 * CommFuc.GetCurScreenDelta().y), -5f), true);
            CommFuc.ReSizeGameObject(this.goDiamondArrow, true, false);
            UnityEngine.Object.Destroy(this.goDiamondArrow, 8f);
            this.getGoldIcon.SetActiveRecursively(true);
            this.getGoldIcon.transform.localPosition = this.goldInitPos;
            this.moneyIcon.gameObject.SetActiveRecursively(false);
            this.moneyRemain.gameObject.SetActiveRecursively(false);
            if (!base.IsInvoking("GoldAnimation"))
            {
                base.InvokeRepeating("GoldAnimation", 0.1f, 0.031f);
            }
        }
        else
        {
            this.getGoldIcon.SetActiveRecursively(false);
            this.moneyIcon.gameObject.SetActiveRecursively(true);
            this.moneyRemain.gameObject.SetActiveRecursively(true);
            if (!base.IsInvoking("RefreshTime"))
            {
                this.timerStart = DateTime.Now;
                base.InvokeRepeating("RefreshTime", 0.1f, 1f);
            }
        }
    }

    /// <summary>
    /// The target is timerStart plus one hour, cut down to the whole hour. A start of 14:20:05.300
    /// gives 15:20:05.300, then 15:00:05.300, then 15:00:00.300, then 15:00:00. Each part is
    /// zero-padded to two digits. At the target the base resets and RefreshProduct(true) runs,
    /// which shows gold only if there is product.
    /// </summary>
    private void RefreshTime()
    {
        DateTime dateTime = this.timerStart;
        dateTime = dateTime.AddHours(1.0);
        dateTime = dateTime.AddMinutes(-dateTime.Minute);
        dateTime = dateTime.AddSeconds(-dateTime.Second);
        dateTime = dateTime.AddMilliseconds(-dateTime.Millisecond);
        TimeSpan timeSpan = dateTime - DateTime.Now;
        if (timeSpan > TimeSpan.Zero)
        {
            string hours = (timeSpan.Hours >= 10) ? timeSpan.Hours.ToString() : ("0" + timeSpan.Hours);
            string minutes = (timeSpan.Minutes >= 10) ? timeSpan.Minutes.ToString() : ("0" + timeSpan.Minutes);
            string seconds = (timeSpan.Seconds >= 10) ? timeSpan.Seconds.ToString() : ("0" + timeSpan.Seconds);
            this.moneyRemain.Text = string.Concat(new string[]
			{
				hours,
				":",
				minutes,
				":",
				seconds
			});
        }
        else
        {
            this.timerStart = DateTime.Now;
            this.RefreshProduct(true);
        }
    }

    /// <summary>
    /// 5 degrees every 0.031 s, about 160 degrees per second.
    /// </summary>
    private void GoldAnimation()
    {
        this.getGoldIcon.transform.localEulerAngles += new Vector3(0f, 5f, 0f);
    }

    private void ReceiveGold()
    {
        base.InvokeRepeating("MoveTransparent", 0.1f, 0.03f);
    }

    /// <summary>
    /// MoveTowards moves up to 900 × deltaTime per tick and lands exactly on the target within one
    /// step, so the equality test ends the flight. The tip reads castleProduct before
    /// GetCastleProduct is called. Both invokes are cancelled at the end.
    /// </summary>
    private void MoveTransparent()
    {
        if (this.getGoldIcon.gameObject.transform.localPosition != this.goldTarPos)
        {
            this.getGoldIcon.transform.localPosition = Vector3.MoveTowards(this.getGoldIcon.transform.localPosition, this.goldTarPos, 900f * Time.deltaTime);
        }
        else
        {
            Utility.audioPlayer.PlaySnd("sound/reveive");
            this.getGoldIcon.SetActiveRecursively(false);
            this.getGoldIcon.transform.localPosition = this.goldInitPos;
            this.ShowTips(Data.GetStringName(StringName.UGainMoney, this.userData.castleProduct.ToString()), new Vector3(0f, 230f, 0f), 5f);
            this.userData.GetCastleProduct();
            this.RefreshInfo();
            this.RefreshProduct(true);
            base.CancelInvoke("MoveTransparent");
            base.CancelInvoke("GoldAnimation");
        }
    }

    /// <summary>
    /// Spawns the text prefab at pos, resizes it, sets its text and destroys it after destroyTime
    /// seconds.
    /// </summary>
    private void ShowTips(string str, Vector3 pos, float destroyTime)
    {
        GameObject tips = UnityEngine.Object.Instantiate(Resources.Load("prefab/Object/text")) as GameObject;
        tips.transform.position = pos;
        CommFuc.ReSizeGameObject(tips, true, false);
        tips.GetComponent<SpriteText>().Text = str;
        UnityEngine.Object.Destroy(tips, destroyTime);
    }

    /// <summary>
    /// If Shaking is idle, the shake moves to topBtn[1] and a 3-second bubble appears. Otherwise
    /// the tip is deferred through bWaitForShow.
    /// </summary>
    private void ShowQuestFinishTips()
    {
        if (!base.IsInvoking("Shaking"))
        {
            this.psShake.transform.parent = this.topBtn[1].transform;
            this.psShake.transform.localPosition = Vector3.back;
            base.InvokeRepeating("Shaking", 0.3f, 0.3f);
            GameObject bubble = BubbleTips.Show(this.topBtn[0].transform.position + new Vector3(54f, -170f * CommFuc.GetCurScreenDelta().y, 0f), Data.GetStringName(StringName.UHaveNewMedalToExchange, null), true, 0);
            UnityEngine.Object.Destroy(bubble, 3f);
        }
        else
        {
            this.bWaitForShow = true;
        }
    }

    /// <summary>
    /// The castle-upgrade message wins over the rank message when both apply. The bubble lasts 5
    /// seconds and the shake is re-evaluated afterwards.
    /// </summary>
    private void ShowBubbleTips()
    {
        if (this.userData.info.CanUpgradeLevel() || this.userData.info.CanUpgradeRank())
        {
            GameObject bubble = null;
            if (this.userData.info.CanUpgradeLevel())
            {
                bubble = BubbleTips.Show(this.topBtn[0].transform.position + new Vector3(54 * CommFuc.GetCurScreenDelta().x, -170 * CommFuc.GetCurScreenDelta().y, 0f), Data.GetStringName(StringName.UrCastleCanBeUpgrade, null), true, 0);
            }
            else
            {
                bubble = BubbleTips.Show(this.topBtn[0].transform.position + new Vector3(54 * CommFuc.GetCurScreenDelta().x, -170 * CommFuc.GetCurScreenDelta().y, 0f), Data.GetStringName(StringName.UcanUpgradeRank, null), true, 0);
            }
            UnityEngine.Object.Destroy(bubble, 5f);
        }
        this.RefreshShake();
    }

    /// <summary>
    /// A pending upgrade keeps the shake on topBtn[0]. Otherwise the shake stops first, so a
    /// deferred quest tip can start its own shake on topBtn[1].
    /// </summary>
    private void RefreshShake()
    {
        if (this.userData.info.CanUpgradeLevel() || this.userData.info.CanUpgradeRank())
        {
            this.psShake.transform.parent = this.topBtn[0].transform;
            this.psShake.transform.localPosition = Vector3.back;
            if (!base.IsInvoking("Shaking"))
            {
                base.InvokeRepeating("Shaking", 0.3f, 0.3f);
            }
        }
        else
        {
            this.StopShake();
            if (this.bWaitForShow)
            {
                this.ShowQuestFinishTips();
                this.bWaitForShow = false;
            }
        }
    }

    /// <summary>
    /// Called every 0.3 s, so the animation starts every other tick, once per 0.6 s.
    /// </summary>
    private void Shaking()
    {
        this.shake = !this.shake;
        if (this.shake)
        {
            this.psShake.PlayAnim(0);
        }
        else
        {
            this.psShake.StopAnim();
        }
    }

    private void StopShake()
    {
        base.CancelInvoke("Shaking");
        this.psShake.StopAnim();
    }

    /// <summary>
    /// Loads the "Fight" level directly by name.
    /// </summary>
    private void OnFightBegin()
    {
        Application.LoadLevel("Fight");
    }

    /// <summary>
    /// Resizes the whole scene object, then places the panels, bag, castle level, countdown, money
    /// icon and shake using design coordinates scaled by the screen delta.
    /// </summary>
    private void SetGameObjectSize()
    {
        CommFuc.ReSizeGameObject(base.gameObject, false, false);
        float panelY = (Screen.height != 800) ? ((this.topBtn[0].height - 2f) * CommFuc.GetCurScreenDelta().x) : 40f;
        this.topPanel.gameObject.transform.position = new Vector3(0f, panelY, 0f);
        this.bottomPanel.gameObject.transform.position = new Vector3(0f, -panelY, 0f);
        this.goMoneyBag.transform.position = new Vector3(-280f * CommFuc.GetCurScreenDelta().x, -250f * CommFuc.GetCurScreenDelta().y, 0f);
        this.caslteLev.gameObject.transform.position = new Vector3(150f * CommFuc.GetCurScreenDelta().x, 300f * CommFuc.GetCurScreenDelta().y, 0f);
        this.moneyRemain.gameObject.transform.position = new Vector3(199f * CommFuc.GetCurScreenDelta().x, 255f * CommFuc.GetCurScreenDelta().y, 0f);
        this.moneyIcon.gameObject.transform.position = new Vector3(180f * CommFuc.GetCurScreenDelta().x, 253f * CommFuc.GetCurScreenDelta().y, 0f);
        this.psShake.gameObject.transform.position = new Vector3(-214f * CommFuc.GetCurScreenDelta().x, 467f * CommFuc.GetCurScreenDelta().y, -1f);
    }
}
/// <summary>
/// Pairs a Moster with its CardView; it holds only those two public fields.
/// </summary>
public class MonsterInfo
{
	public Moster monster;
	public global::CardView card;
	
	public MonsterInfo ()
	{
	}
}
