/*
 * Shows a one-button message box on the fight background. MsgBoxMgr creates it and calls
 * InitWithFormat to fill the text lines and store an optional confirm callback, and Start then
 * wires the OK button and a scene-wide tap handler. A tap on the OK button or on the "MsgBoxbg"
 * background runs the callback and destroys the box. OnDestroy unhooks both handlers.
 */
using UnityEngine;
using FenvorixClient;

public class Home_NormalInfo : MsgBoxBase
{
	public UIButton okBtn;
	public SpriteText[] contentTxt;
    public SpriteText btnTxt;

    private MsgBoxConfirmDelegate confirm;

    protected override void Awake()
    {
        base.Awake();
    }

    protected override void SetLayer()
    {
        base.SetLayer();
    }

    protected override void Start()
    {
        base.Start();

        okBtn.SetInputDelegate(OnCloseMsgBox);

        // InitWithFormat runs before Start, so the label's resting position is captured once here,
        // and the press effect is offset from it.
        iniBtnPos = btnTxt.transform.localPosition;

        // OnDestroy removes this handler with a new delegate instance. C# delegate equality
        // compares target and method, so that removal matches this registration.
        UIManager.instance.AddNonUIHitDelegate(new UIManager.PointerInfoDelegate(OnClose));
    }

    void OnClose(POINTER_INFO ptr)
    {
        // Non-UI hits arrive for any collider in the scene, so only a tap on the collider named
        // "MsgBoxbg" closes the box; that is the background child cached in MsgBoxBase.Awake.
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP &&
            ptr.hitInfo.collider.gameObject.name == "MsgBoxbg")
        {
            if (confirm != null)
            {
                confirm();
            }
            Destroy(gameObject);
        }
    }

    private void OnCloseMsgBox(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            if (confirm != null)
            {
                confirm();
            }
            Utility.audioPlayer.PlaySnd("sound/button");
            Destroy(gameObject);
        }

        //按钮下压
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP ||
               ptr.evt == POINTER_INFO.INPUT_EVENT.MOVE ||
               ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
        {
            // TAP, MOVE and PRESS lower the label 1 unit below iniBtnPos, and RELEASE, MOVE_OFF
            // and RELEASE_OFF put it back. Destroy is deferred to the end of the frame, so the TAP
            // shift still runs after the destroy call above.
            btnTxt.transform.localPosition = new Vector3(iniBtnPos.x, iniBtnPos.y - 1f, iniBtnPos.z);
        }
        else if (ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE ||
               ptr.evt == POINTER_INFO.INPUT_EVENT.MOVE_OFF ||
               ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE_OFF)
        {
            btnTxt.transform.localPosition = iniBtnPos;
        }
    }

    public void InitWithFormat(string[] txt, MsgBoxConfirmDelegate callBack = null)
    {
        Utility.LogWarning("ShowMsg");

        SetBackground(MsgBg.Fight);

        SetSpriteTextTxt(contentTxt, txt);

        confirm = callBack;

        okBtn.Text = Data.GetStringName(StringName.OkButton);
    }

    void OnDestroy()
    {
        okBtn.RemoveInputDelegate(OnCloseMsgBox);
        if (UIManager.Exists())
        {
            UIManager.instance.RemoveNonUIHitDelegate(new UIManager.PointerInfoDelegate(OnClose));
        }
    }
}
