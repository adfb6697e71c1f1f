/*
 * Base message box that fills its content lines from a string array on the login background. It
 * animates the first line as a loading text by appending up to four dots every half second, then
 * resets it.
 */
using UnityEngine;

public class MsgBox_None : MsgBoxBase
{
    public SpriteText[] content;
    protected override void Awake()
    {
        base.Awake();
    }

    protected override void Start()
    {
        base.Start();
    }
	protected override void SetLayer()
	{
		base.SetLayer();
		
		SetSpriteTextLayer(content);
	}

    protected string initTxt = string.Empty;
    protected int iCount = 0;
    public void InitWithFormat(string[] txt)
    {
        initTxt = txt[0];
		SetSpriteTextTxt(content, txt);
        SetBackground(MsgBg.Login);
        InvokeRepeating("PushPointOnTxt", 0.1f, 0.5f);
    }

    private void PushPointOnTxt()
    {
        // Each cycle takes five calls. Calls one to four add a dot as iCount goes from 0 to 4, and
        // the fifth call restores initTxt and sets iCount back to 0.
        if (iCount != 4)
        {
            content[0].Text += ".";
            iCount++;
        }
        else
        {
            content[0].Text = initTxt;
            iCount = 0;
        }
    }
}
