/*
 * Shows a fight notice with one confirm button and two countdowns on a shared one-second tick. One
 * countdown confirms the box when it runs out, and the other fires a tips callback once.
 * Confirming, by tap or by timeout, runs the stored callback and destroys the box.
 */
using UnityEngine;

public class MsgBox_FightChangeCard : MsgBoxBase
{
    public delegate void MsgBoxTipDelegate();

    public SpriteText[] stTitle;
    public UIButton okBtn;
    public SpriteText btnTxt;

    MsgBoxConfirmDelegate confirm;
    MsgBoxTipDelegate showTips;

    int iCount;
    int tipCount;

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
        okBtn.SetInputDelegate(OnConfirm);
        iniBtnPos = btnTxt.transform.localPosition;
    }
    public void InitWithFormat(string[] title, MsgBoxConfirmDelegate callBack, int iTimer, MsgBoxTipDelegate tipsCallback,int tipsTime)
    {
        SetBackground(MsgBg.Fight);
        // English devices get tighter letter spacing on the button label.
        if (global.isEngDevice())
        {
            btnTxt.characterSpacing = 0.9f;
        }
        okBtn.Text = Data.GetStringName(StringName.SelectOverButton, null);
        SetSpriteTextTxt(stTitle, title);
        confirm = callBack;
        iCount = iTimer;
        tipCount = tipsTime;
        showTips = tipsCallback;
        // Both countdowns depend on this tick, so with iTimer 0 neither runs and the tips callback
        // never fires.
        if (iTimer != 0)
        {
            InvokeRepeating("RefreshTime", 0.1f, 1);
        }
    }
    void RefreshTime()
    {
        if (iCount != 0)
            iCount--;
        else
            ConfirmDlg();
        // showTips fires on the tick where tipCount is zero, and the counter then goes negative,
        // so it fires once. With tipsTime 2 the ticks go 2→1 and 1→0, and the tips fire on the
        // third tick at 2.1 s.
        if (tipCount == 0)
            showTips();
        tipCount--;
    }
    void OnConfirm(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            Utility.audioPlayer.PlaySnd("sound/button");
            ConfirmDlg();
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
    void ConfirmDlg()
    {
        if (confirm != null)
            confirm();
        if (gameObject != null)
            Destroy(gameObject);
    }

    void OnDestroy()
    {

    }
}
