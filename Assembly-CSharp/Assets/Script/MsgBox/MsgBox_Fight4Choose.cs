/*
 * Shows a fight prompt with multiplier buttons labelled x1, x2, x4 and x8 and a give-up button,
 * and each reports back through a callback before the box destroys itself. Start wires the
 * handlers and labels the buttons. InitWithFormat stores the callbacks, titles and countdown, and
 * RefreshTime then ticks once a second. A tapped multiplier passes its index to the choose
 * callback, while give-up and timeout take the give-up path unless the static timeoutCallback is
 * set. Press and release move the matching label down one unit and back.
 */
using UnityEngine;

public class MsgBox_Fight4Choose : MsgBoxBase
{
    public delegate void MsgBoxChooseItemDelegate(int i);

    public UIButton[] btn;
    public SpriteText[] stTitle;
    public UIButton giveUpButton;
    public SpriteText btnTxt;
    public SpriteText[] cBtnTxt;
    MsgBoxChooseItemDelegate choose;
    MsgBoxConfirmDelegate doGiveUp;
    int timeCount;

    /// <summary>
    /// Start reads iCombo[i] and pos[i] for each button, so btn may hold at most four entries, and
    /// cBtnTxt needs at least as many entries as btn.
    /// </summary>
    int[] iCombo = { 1, 2, 4, 8 };
    Vector3 [] pos = new Vector3[4];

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
        for (int i = 0; i < btn.Length; i++)
        {
            btn[i].AddInputDelegate(OnChoose);
            // OnChoose passes this index to the choose callback and also uses it to find the label
            // to move. For example, the x4 button passes 2.
            btn[i].Data = i;
            btn[i].Text = "x" + iCombo[i];
            // Every label is forced to the same local spot, and pos keeps that spot as the rest
            // position for the press offset.
            cBtnTxt[i].transform.localPosition = new Vector3(-2f,10f,-1f);
            pos[i] = cBtnTxt[i].transform.localPosition;
        }
        giveUpButton.SetInputDelegate(OnGiveUp);
    }
    public static MsgBoxConfirmDelegate timeoutCallback = null;
    public void InitWithFormat(string[] title, MsgBoxConfirmDelegate giveUpCallBack, MsgBoxChooseItemDelegate chooseCallBack, int iTime)
    {
        SetBackground(MsgBg.Fight);

        choose = chooseCallBack;
        doGiveUp = giveUpCallBack;

        SetSpriteTextTxt(stTitle, title);
        timeCount = iTime;

        giveUpButton.Text = Data.GetStringName(StringName.GiveUpButton, null);

        // Zero disables the countdown. Otherwise iTime 3 gives ticks at 0.1, 1.1 and 2.1 s that
        // count down to zero, and the timeout comes at 3.1 s.
        if(iTime != 0)
        {
            InvokeRepeating("RefreshTime", 0.1f, 1);
        }
    }
    void OnChoose(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            Utility.audioPlayer.PlaySnd("sound/button");
            choose((int)ptr.targetObj.Data);
            Destroy(gameObject);
        }
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP || ptr.evt == POINTER_INFO.INPUT_EVENT.MOVE || ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
        {
            for (int i = 0; i < btn.Length; i++)
            {
                if ((int)ptr.targetObj.Data == i)
                {

                    cBtnTxt[i].transform.localPosition = new Vector3(pos[i].x,pos[i].y-1,pos[i].z);
                }
            }
        }
        else if (ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE || ptr.evt == POINTER_INFO.INPUT_EVENT.MOVE_OFF || ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE_OFF)
        {
            for (int i = 0; i < btn.Length; i++)
            {
                if ((int)ptr.targetObj.Data == i)
                {
                    cBtnTxt[i].transform.localPosition = pos[i];
                }
            }
        }
    }
    void OnGiveUp(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP || ptr.evt == POINTER_INFO.INPUT_EVENT.MOVE || ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
        {
            btnTxt.transform.localPosition = new Vector3(iniBtnPos.x, iniBtnPos.y - 1, iniBtnPos.z);
        }
        else if(ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE || ptr.evt == POINTER_INFO.INPUT_EVENT.MOVE_OFF || ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE_OFF)
        {
            btnTxt.transform.localPosition = iniBtnPos;
        }
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            // Taps on give-up are ignored while the box's x scale is below 0.9.
            if (gameObject.transform.localScale.x < 0.9f)
            { 
                return; 
            }
            Utility.audioPlayer.PlaySnd("sound/button");
            GiveUp();
        }
    }

    void RefreshTime()
    {
        if (timeCount != 0)
            timeCount--;
        else
        {
            // When the static callback is set, it replaces the give-up callback on timeout, and it
            // is shared by every box of this type.
            if (timeoutCallback != null)
            {
                timeoutCallback();
                Destroy(gameObject);
            }
            else
            {
                GiveUp();
            }

        }
    }
    void GiveUp()
    {
        doGiveUp();
        Destroy(gameObject);
    }

    void OnDestroy()
    {
        // Stops the countdown and unhooks every handler added in Start.
        CancelInvoke("RefreshTime");
        for (int i = 0; i < btn.Length; i++)
        {
            btn[i].RemoveInputDelegate(OnChoose);
        }
        giveUpButton.RemoveInputDelegate(OnGiveUp);
    }
}
