/*
 * Shows a home reward notice with a gain button. Tapping it runs the confirm callback and closes
 * the box, while tapping a non-UI collider named "MsgBoxbg" closes the box without the callback.
 * InitWithFormat fills the texts and stores the callback. Start hooks both handlers and OnDestroy
 * unhooks them.
 */
using UnityEngine;

public class MsgBox_HomeReceive : MsgBoxBase
{	
	public UIButton okBtn;
	public SpriteText btnTxt;
	public SpriteText[] stContent;
	public SpriteText[] stTitle;
	MsgBoxConfirmDelegate confirm;
	protected override void Awake()
	{
		base.Awake();	
	}
	protected override void SetLayer()
	{
		base.SetLayer();
	}

	// Use this for initialization
	protected override void Start () 
	{	
		base.Start();
		okBtn.AddInputDelegate(OnClickMsgBtn);
		UIManager.instance.AddNonUIHitDelegate(OnCloseMsgBox);
		
        iniBtnPos = btnTxt.transform.localPosition;
	}
	
	public void InitWithFormat(string[] title, string[] content, MsgBoxConfirmDelegate callBack)
	{
        SetBackground(MsgBg.Home);
		SetSpriteTextTxt(stTitle, title);
		SetSpriteTextTxt(stContent, content);
        // Reads stContent[i] for every title field, so stContent needs at least as many entries as
        // stTitle.
        for (int i = 0; i < stTitle.Length;i++ )
        {
            Utility.textMgr.SpriteTextCat(stContent[i], stTitle[i],5,-5);
            
        }
		
		confirm = callBack;
		okBtn.Text = Data.GetStringName(StringName.GainButton, null);
		
	}
	
	void OnClickMsgBtn(ref POINTER_INFO ptr)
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

	void OnCloseMsgBox(POINTER_INFO ptr)
	{
		// Only taps on an object named "MsgBoxbg" close the box; other non-UI hits are ignored.
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP && ptr.hitInfo.collider.gameObject.name == "MsgBoxbg")
		{
			Destroy(gameObject);
		}
	}
	
	void OnDestroy()
	{
		okBtn.RemoveInputDelegate(OnClickMsgBtn);
		// If unhooking from UIManager fails, the error is logged instead of being thrown out of
		// OnDestroy.
		try
		{
			UIManager.instance.RemoveNonUIHitDelegate(OnCloseMsgBox);
		}
		catch (System.Exception ex)
		{
			Utility.Log(ex.Message);
		}
	}
}
