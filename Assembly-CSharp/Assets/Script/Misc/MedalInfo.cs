/*
 * Shows a single popup with a medal's title, level, goal text and optional reward, sliding it from
 * a given point to the screen centre and back out on close. Show keeps at most one popup alive
 * through the static medalMsgBox, destroying the previous wrapper before creating a new one.
 * InitWithInfo fills the texts and sprites, starts the slide and hooks a scene-wide background
 * tap. OnClickMore and OnClickBg both go through DestroyGameObject, which reverses the slide,
 * dismisses the panel and destroys the wrapper 0.33 s later. The caller's callbacks run only after
 * that teardown has begun.
 */
using UnityEngine;
using Fenvorix;
using FenvorixClient;

public class MedalInfo : BasePrefab
{
    public delegate void OnClickMoreBtnDelegate();

    public UIButton btnMore;
    public SimpleSprite m_ssMedalTitle;
    public SimpleSprite m_ssMedalBottom;
    public SpriteText stTitle;
    public SpriteText stLev;
    public SpriteText stTips;
    public SpriteText stAward;
    public PackedSprite psBg;
    private UIPanel panel;

    private GameData gameData;
    private OnClickMoreBtnDelegate clickMore;
    private OnClickMoreBtnDelegate close;
    private Vector3 iniPos;
    private Vector3 targetPos;
    private float v;

    /// <summary>
    /// Holds the open popup itself, not its wrapper parent. DestroyGameObject clears it, so a later
    /// Show does not try to destroy a wrapper that is already on its way out.
    /// </summary>
    public static GameObject medalMsgBox = null;

    public static GameObject Show(Vector3 initPos, int questId, bool showBtn, OnClickMoreBtnDelegate callBack
        , OnClickMoreBtnDelegate closeCallBack, bool showAward)
    {
        if (medalMsgBox != null)
        {
            // The popup sits under a wrapper object, so destroying the wrapper removes both.
            Destroy(medalMsgBox.transform.parent.gameObject);
        }

        medalMsgBox = Instantiate(Resources.Load("prefab/Object/MedalInfo")) as GameObject;

        // The parent is attached only after InitWithInfo, so InitWithInfo works in the popup's own
        // unparented coordinates.
        medalMsgBox.transform.localScale = Vector3.zero;
        medalMsgBox.GetComponent<MedalInfo>().InitWithInfo(initPos, questId, showBtn, callBack, closeCallBack, showAward);

        GameObject parent = new GameObject();
        medalMsgBox.transform.parent = parent.transform;

        CommFuc.ReSizeGameObject(parent, true, false);

        return medalMsgBox;
    }

    public void InitWithInfo(Vector3 initPos, int questId, bool showBtn, OnClickMoreBtnDelegate callBack
        , OnClickMoreBtnDelegate closeCallBack, bool showAward)
    {
        iniPos = initPos;
        iniPos.z = -35f;
        gameObject.transform.localPosition = iniPos;

        panel.BringIn();

        targetPos = Vector3.zero;
        targetPos.z = -35f;
        // With no parent yet, position equals the localPosition set above. v is 3.3 times the
        // distance, and each tick of Transform2Target moves v/17, which is about 0.194 of the
        // distance. A 10-unit trip therefore moves about 1.94 per tick and arrives on the sixth
        // tick, at 0.1 + 5 × 0.03 = 0.25 s; any distance takes the same six ticks.
        v = Vector3.Distance(targetPos, gameObject.transform.position) * 3.3f;
        InvokeRepeating("Transform2Target", 0.1f, 0.03f);

        QuestInfo info = Utility.GetQuestWithId(questId);

        // iconName and targetDesc are one higher than the index passed to Data.GetStringName,
        // hence the -1.
        stTitle.Text = Data.GetStringName(info.iconName - 1);
        stLev.Text = "Lv." + info.iconLevel;

        string content = Data.GetStringName(info.targetDesc - 1, info.targetValue.ToString());

        // A start point above the centre (y > 0) fills "[I]" with the goal value itself. Otherwise
        // it shows the player's current progress on this quest from gameData.
        if (initPos.y > 0)
        {
            content = content.Replace("[I]", info.targetValue.ToString());
        }
        else
        {
            content = content.Replace("[I]", gameData.info.GetQuestProgressValue(info.id).ToString());
        }

        stTips.Text = content;


        Utility.textureMgr.ResetSimpleSprite(m_ssMedalTitle, "quest/h"+info.iconLevel, false);
        Utility.textureMgr.ResetSimpleSprite(m_ssMedalBottom, "quest/"+info.iconId, false);

        // The award line is shown or hidden with showAward, and its text is rewritten only when
        // awardMoney is above zero.
        stAward.gameObject.SetActiveRecursively(showAward);
        if (showAward)
        {
            Utility.audioPlayer.PlaySnd("sound/medal");

            if (info.awardMoney > 0)
            {
                stAward.Text = Data.GetStringName(125, info.awardMoney.ToString());
            }

            //粒子特效
            GameObject st = Instantiate(Resources.Load("prefab/Effect/questEffect")) as GameObject;

            // DestroyGameObject uses this name to find and remove the effect early; otherwise the
            // effect removes itself after 4 seconds.
            st.name = "QuestEffect";
            Destroy(st, 4f);  
        }
        
        btnMore.gameObject.SetActiveRecursively(showBtn);
        if (showBtn)
        {
            clickMore = callBack;
            // The more button's handler is added only when the button is shown, so clickMore stays
            // unset otherwise.
            btnMore.AddInputDelegate(OnClickMore);
        }

        close = closeCallBack;

        UIManager.instance.AddNonUIHitDelegate(new UIManager.PointerInfoDelegate(OnClickBg));
    }

    void Awake()
    {
        // Awake runs during Instantiate, before Show calls InitWithInfo, so panel and gameData are
        // ready by then.
        panel = gameObject.GetComponent<UIPanel>();

        BoxCollider box = psBg.collider as BoxCollider;
        // The background collider is sized to the screen in pixels so a tap anywhere outside the
        // popup lands on it. OnClickBg recognises it by name.
        box.size = new Vector3(Screen.width, Screen.height, 1);

        gameData = GameClientSingleton.Instance().dataComponent as GameData;

        GameObject camera = GameObject.Find("2D_Main Camera");
        if (camera != null)
        {
            psBg.renderCamera = camera.GetComponent<Camera>();
        }
        
        btnMore.Text = Data.GetStringName(StringName.MoreXunZhang);
    }

    void OnClickMore(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            // Teardown starts before the callbacks run, so a callback that calls Show again finds
            // medalMsgBox already cleared.
            DestroyGameObject();

            if (clickMore != null)
            {
                Utility.LogWarning("ClickMore");
                clickMore();
            }

            if (close != null)
            {
                close();
            }
        }
    }

    void OnClickBg(POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP &&
	        ptr.hitInfo.collider.name == psBg.name)
        {
            DestroyGameObject();
            
            if (close != null)
            {
                close();
            }
        }
    }

    void DestroyGameObject()
    {
        if (UIManager.Exists())
        {
            UIManager.instance.RemoveNonUIHitDelegate(new UIManager.PointerInfoDelegate(OnClickBg));
        }

        GameObject obj = GameObject.Find("QuestEffect");
        if(obj !=null)
        {
            Destroy(obj);
        }

        medalMsgBox = null;

        // Sending the slide back to iniPos at the same speed v reverses the entry move in about
        // 0.25 s. The wrapper is destroyed after 0.33 s, so that slide and the panel's dismiss can
        // run first.
        targetPos = iniPos;
        InvokeRepeating("Transform2Target", 0.1f, 0.03f);

        panel.Dismiss();

        Destroy(transform.parent.gameObject,0.33f);
    }

    void Transform2Target()
    {
        // Unity's Vector3 != is an approximate comparison, and MoveTowards lands exactly on the
        // target. The repeat is therefore cancelled on the tick after arrival.
        if (gameObject.transform.position != targetPos)
        {
            gameObject.transform.position = Vector3.MoveTowards(gameObject.transform.position, targetPos, v / 17);
        }
        else
        {
            CancelInvoke("Transform2Target");
        }
    }

    void OnDestroy()
    {
        if (UIManager.Exists())
        {
            UIManager.instance.RemoveNonUIHitDelegate(new UIManager.PointerInfoDelegate(OnClickBg));
        }
    }
}
