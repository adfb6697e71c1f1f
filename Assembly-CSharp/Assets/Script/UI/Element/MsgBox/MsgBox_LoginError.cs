/*
 * Shows a login-error message box with a single retry button. InitWithFormat fills the text,
 * background and button label and stores the callback, and Start records the label's rest position
 * and hooks up the button. A tap runs the callback and destroys the box, while press-type and
 * release-type events move the label down one unit and back.
 */
using UnityEngine;

public class MsgBox_LoginError : MsgBox_None
{	
    public UIButton btnRetry; 
	public SpriteText btnTxt;
	protected MsgBoxConfirmDelegate retry;
	
	// Use this for initialization
	protected override void Awake ()  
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
		btnRetry.SetInputDelegate(OnRetry);
    }
 
	public void InitWithFormat(string[] txt, MsgBoxConfirmDelegate callBack)
	{  		
		SetBackground(MsgBg.Login);
		SetSpriteTextTxt(content, txt);
        retry = callBack;

        btnRetry.Text = Data.GetStringName(StringName.ReTryButton);
	}
	private void OnRetry(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
            // InitWithFormat must have run before the first tap so that retry holds a callback.
            retry();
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
}
