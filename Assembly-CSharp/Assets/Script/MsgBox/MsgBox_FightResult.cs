/*
 * Shows a fight result with go-on and leave buttons, a win or loss animation, and on a win two
 * icons, one of them the item won. InitWithFormat fills the texts and moves a one-line title to
 * the top centre. It also stores the callbacks and picks the visuals from bWin. Start hooks the
 * buttons. Each tap runs its callback and destroys the box, and press and release move the tapped
 * label down one unit and back.
 */
using UnityEngine;

public class MsgBox_FightResult : MsgBoxBase
{
    public SpriteText[] stTitle;
    public SpriteText[] stContent;
    public UIButton cancelBtn;
    public UIButton okBtn;
    public PackedSprite resultPs;

    public SpriteText btnTxt;
    public SpriteText cancenBtnTxt;

    public PackedSprite mojinIcon;
    public PackedSprite itemIcon;

    MsgBoxConfirmDelegate confirm;
    MsgBoxCancelDelegate cancel;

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
        inicanBtnPos = cancenBtnTxt.transform.localPosition;
        okBtn.SetInputDelegate(OnGoOn);
        cancelBtn.SetInputDelegate(OnLeave);
    }

    void OnGoOn(ref POINTER_INFO ptr)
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

    void OnLeave(ref POINTER_INFO ptr)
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
    public void InitWithFormat(string[] title, string[] content, MsgBoxConfirmDelegate okCallBack, MsgBoxCancelDelegate cancelCallBack, bool bWin, int itemType)
    {
        SetBackground(MsgBg.Fight);
        SetSpriteTextTxt(stTitle, title);
        // A title with exactly one line is moved to local (0, 35, -1) and anchored upper centre.
        if (title.Length == 1)
        {
            stTitle[0].transform.localPosition = new Vector3(0,35,-1);
            stTitle[0].Anchor = SpriteText.Anchor_Pos.Upper_Center;
        }
        SetSpriteTextTxt(stContent, content);

        // The loop runs over the title fields but also reads stContent[i], so stContent needs at
        // least as many entries as stTitle.
        for (int i = 0; i < stTitle.Length; i++)
        {
            Utility.textMgr.SpriteTextCat(stContent[i], stTitle[i], 5.0f, -1.0f);
        }

        confirm = okCallBack;
        cancel = cancelCallBack;

        // resultPs plays animation 0 on a win and 1 on a loss. On a win, itemType is used as the
        // item icon's animation index, so it must be a valid index for that sprite.
        if (bWin)
        {
            mojinIcon.gameObject.SetActiveRecursively(true);
            resultPs.PlayAnim(0);
            itemIcon.PlayAnim(itemType);
        }
        else
        {
            // On a loss both icons are deactivated along with all their children.
            mojinIcon.gameObject.SetActiveRecursively(false);
            resultPs.PlayAnim(1);
            itemIcon.gameObject.SetActiveRecursively(false);
        }

        okBtn.Text = Data.GetStringName(StringName.GoOnButton, null);
        cancelBtn.Text = Data.GetStringName(StringName.LeaveButton, null);
    }
}
