/*
 * Shows a fight question with content text, a confirm button and a give-up button, plus a
 * countdown that ends the box through the static timeoutCallback. InitWithFormat fills the texts
 * and labels, stores both callbacks and always starts the one-second tick. Start hooks the buttons
 * and records where both labels rest. Each tap runs its callback and destroys the box, and press
 * and release move the tapped label down one unit and back.
 */
using UnityEngine;

public class MsgBox_FightFollow : MsgBoxBase
{
    public SpriteText[] stTitle;
    public SpriteText[] stContent;
    public UIButton okBtn;
    public UIButton cancelBtn;
    public SpriteText btnTxt;
    public SpriteText cancenBtnTxt;
    /// <summary>
    /// Static and shared by every box of this type; on timeout RefreshTime calls it instead of the
    /// instance's cancel callback.
    /// </summary>
    public static MsgBoxCancelDelegate timeoutCallback;

    MsgBoxConfirmDelegate confirm;
    MsgBoxCancelDelegate cancel;

    int curTime;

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
        iniBtnPos = btnTxt.transform.localPosition;
        // Rest position of the give-up label, restored by OnCancel on release.
        inicanBtnPos = cancenBtnTxt.transform.localPosition;
        okBtn.SetInputDelegate(OnConfirm);
        cancelBtn.SetInputDelegate(OnCancel);
    }
    public void InitWithFormat(string[] title, string[] content, MsgBoxConfirmDelegate okCallBack, MsgBoxCancelDelegate cancenCallBack, int iTimer)
    {
        SetBackground(MsgBg.Fight);
        SetSpriteTextTxt(stTitle, title);
        SetSpriteTextTxt(stContent, content);

        okBtn.Text = Data.GetStringName(StringName.OkButton, null);
        cancelBtn.Text = Data.GetStringName(StringName.GiveUpButton, null);

        confirm = okCallBack;
        cancel = cancenCallBack;
        curTime = iTimer;

        // There is no zero check here, so iTimer 0 times out on the first tick, 0.1 s after init.
        InvokeRepeating("RefreshTime", 0.1f, 1);
    }
    void OnConfirm(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            Utility.audioPlayer.PlaySnd("sound/button");
            confirm();
            Destroy(gameObject);
        }
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP || ptr.evt == POINTER_INFO.INPUT_EVENT.MOVE || ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
        {
            btnTxt.transform.localPosition = new Vector3(iniBtnPos.x, iniBtnPos.y - 1, iniBtnPos.z);
        }
        else if (ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE || ptr.evt == POINTER_INFO.INPUT_EVENT.MOVE_OFF || ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE_OFF)
        {
            btnTxt.transform.localPosition = iniBtnPos;
        }
    }
    void OnCancel(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            Utility.audioPlayer.PlaySnd("sound/button");
            cancel();
            Destroy(gameObject);
        }
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP || ptr.evt == POINTER_INFO.INPUT_EVENT.MOVE || ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
        {
            cancenBtnTxt.transform.localPosition = new Vector3(inicanBtnPos.x, inicanBtnPos.y - 1, inicanBtnPos.z);
        }
        else if (ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE || ptr.evt == POINTER_INFO.INPUT_EVENT.MOVE_OFF || ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE_OFF)
        {
            cancenBtnTxt.transform.localPosition = inicanBtnPos;
        }
    }

    void RefreshTime()
    {
        // With iTimer 2, the ticks at 0.1 and 1.1 s count down to zero and the tick at 2.1 s times
        // out.
        if (curTime != 0)
            curTime--;
        else
        {
            timeoutCallback();
            Destroy(gameObject);
        }
    }
    void OnDestroy()
    {

    }
}
