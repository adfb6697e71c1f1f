/*
 * Shared base for message-box prefabs. Awake caches the panel and the "MsgBoxbg" background child,
 * and Start puts the background on layer 8 through the overridable SetLayer before the panel
 * animates in. Subclasses that override Awake, SetLayer or Start must call the base versions,
 * since bg and panel are set only here. They fill themselves in with SetBackground and
 * SetSpriteTextTxt.
 */
using UnityEngine;
using FenvorixClient;

public class MsgBoxBase : BasePrefab
{
    public delegate void MsgBoxConfirmDelegate();
    public delegate void MsgBoxCancelDelegate();

    protected SimpleSprite bg;

    protected Vector3 iniBtnPos;
    protected Vector3 inicanBtnPos;

    protected enum MsgBg
    {
        Login,
        Home,
        Fight,
    }

    private UIPanel panel;

    protected virtual void Awake()
    {
        panel = gameObject.GetComponent<UIPanel>();
        // Every prefab built on this base needs a child named exactly "MsgBoxbg", or Find returns
        // null and this line throws.
        bg = transform.Find("MsgBoxbg").gameObject.GetComponent<SimpleSprite>();

        GameObject camera = GameObject.Find("2D_Main Camera");
        if (camera != null)
        {
            bg.renderCamera = camera.GetComponent<Camera>();
        }
    }

    protected virtual void SetLayer()
    {
        bg.gameObject.layer = 8;
    }

    protected virtual void Start()
    {
        // Start runs after Awake, so bg is already cached when SetLayer uses it.
        SetLayer();

        panel.BringIn();
    }

    protected void SetBackground(MsgBg _bg)
    {
        // Any value outside the three named cases falls back to the fight background.
        string strPath = string.Empty;

        switch (_bg)
        {
            case MsgBg.Login:
                strPath = "bg/loadMsg";
                break;
            case MsgBg.Home:
                strPath = "bg/homeMsg";
                break;
            case MsgBg.Fight:
                strPath = "bg/fightMsg";
                break;
            default:
                strPath = "bg/fightMsg";
                break;
        }

        Utility.textureMgr.ResetSimpleSprite(bg, strPath, false);
    }

    /// <summary>
    /// 设置文本显示层
    /// </summary>
    protected void SetSpriteTextLayer(SpriteText[] text)
    {
        for (int i = 0; i < text.Length; ++i)
        {
            // Puts each text object on the same layer 8 that SetLayer gives the background.
            text[i].gameObject.layer = 8;
        }
    }

    /// <summary>
    /// 设置文本显示内容
    /// </summary>
    protected void SetSpriteTextTxt(SpriteText[] text, string[] content)
    {
        // The loop follows content, so text must have at least as many entries as content. Any
        // extra text entries keep their previous text.
        for (int i = 0; i < content.Length; ++i)
        {
            text[i].Text = content[i];
        }
    }
}
