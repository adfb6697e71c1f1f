/*
 * Shows a home notice with a countdown to the next full hour after the box opened, and then
 * reveals a gain button. Tapping that button runs the confirm callback and closes the box.
 * InitWithFormat records the open time and starts a one-second RefreshTime tick. A tap on the
 * non-UI collider "MsgBoxbg" closes the box without the callback.
 */
using UnityEngine;
using System;
public class MsgBox_HomeTimer : MsgBoxBase
{
	public UIButton receiveBtn;
	public SpriteText btnTxt;
	public SpriteText[] stTitle;
	public SpriteText[] stContent;
	public SpriteText timer;
	
	MsgBoxConfirmDelegate confirm;
	DateTime openTime;

	protected override void Awake()
	{
		base.Awake();	
	}

	// Use this for initialization
	protected override void Start () 
	{	
		base.Start();	
		
		UIManager.instance.AddNonUIHitDelegate(OnCloseMsgBox);
		
		receiveBtn.AddInputDelegate(OnClickMsgBtn);
        iniBtnPos = btnTxt.transform.localPosition;
	}
	protected override void SetLayer()
	{
		base.SetLayer();
		// Besides the base layer setup, the button, the text fields and the timer are all put on
		// layer 8.
		receiveBtn.gameObject.layer = 8;
		SetSpriteTextLayer(stTitle);
		SetSpriteTextLayer(stContent);
		timer.gameObject.layer = 8;
	}
	
	public void InitWithFormat(string[] title, string[] content, MsgBoxConfirmDelegate callBack)
	{
        SetBackground(MsgBg.Home);
		SetSpriteTextTxt(stTitle, title);
		SetSpriteTextTxt(stContent, content);
		
        // The loop runs over content.Length, so both stContent and stTitle need at least that many
        // entries.
        for (int i = 0; i < content.Length; i++)
        {
            Utility.textMgr.SpriteTextCat(stContent[i],stTitle[i], 5, -5);            
        }
		confirm = callBack;
		receiveBtn.Text = Data.GetStringName(StringName.GainButton, null);
		
		openTime = System.DateTime.Now;
		InvokeRepeating("RefreshTime", 0.1f, 1);
	}
	
	void RefreshTime()
	{
		// The target is the start of the hour after openTime; for example, opened at 14:25:30.5,
		// the target is 15:00:00.0.
		DateTime now = openTime;
		now = now.AddHours(1);
        now = now.AddMinutes(-now.Minute);
        now = now.AddSeconds(-now.Second);
        now = now.AddMilliseconds(-now.Millisecond);
		TimeSpan span = now-System.DateTime.Now;

        // At 14:40:10 the span is 0:19:50, shown as "00:19:50", with each part padded to two
        // digits.
        if (span > TimeSpan.Zero)
        {
            string hour = span.Hours >= 10 ? span.Hours.ToString() : "0" + span.Hours.ToString();
            string min = span.Minutes >= 10 ? span.Minutes.ToString() : "0" + span.Minutes.ToString();
            string sec = span.Seconds >= 10 ? span.Seconds.ToString() : "0" + span.Seconds.ToString();

            timer.Text = hour + ":" + min + ":" + sec;
        }
        else 
        {
            // Once the hour is reached, the timer hides and the gain button shows, and this
            // repeats on every later tick.
            timer.Hide(true);
            receiveBtn.Hide(false);

        }
		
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
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP && ptr.hitInfo.collider.gameObject.name == "MsgBoxbg")
		{
			Destroy(gameObject);
		}
	}
	
	void OnDestroy()
	{
		CancelInvoke("RefreshTime");
		receiveBtn.RemoveInputDelegate(OnClickMsgBtn);
		
		// Unhooks only while UIManager.instance still exists.
		if(UIManager.instance)
		{
			UIManager.instance.RemoveNonUIHitDelegate(OnCloseMsgBox);
		}
	}
}
