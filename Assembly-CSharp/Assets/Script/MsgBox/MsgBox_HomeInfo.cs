/*
 * Shows a home prompt with content text, an action button that may carry a gold icon, and a cancel
 * button. InitWithFormat and InitWithFormat2 configure an instance. The static Show replaces any
 * existing box with a new instance and sets it up through InitWithFormat2. A tap on the action
 * button runs the confirm callback and a tap on cancel runs the optional cancel callback; either
 * one destroys the box. Press and release move the tapped label down one unit and back.
 */
using UnityEngine;

public class MsgBox_HomeInfo : MsgBoxBase
{
	public UIButton okBtn;
	public UIButton cancelBtn;
	public SpriteText[] stContent;
    public SpriteText btnTxt;
    public SpriteText cancenBtnTxt;
    public PackedSprite goldIcon;
	protected MsgBoxConfirmDelegate confirm;
	protected MsgBoxCancelDelegate cancel;
	
	protected override void Awake()
	{
		base.Awake();
		
		// The gold icon renders through the camera object named "2D_Main Camera" when one is
		// found; otherwise its render camera stays as it is.
		GameObject temp = GameObject.Find("2D_Main Camera");
		if (temp != null)
		{
			Camera camera = temp.GetComponent<Camera>();
			goldIcon.renderCamera = camera;
		}
	}
	protected override void SetLayer()
	{
		base.SetLayer();
	}
	
	// Use this for initialization
	protected override void Start () 
	{
		base.Start();	
        iniBtnPos = btnTxt.transform.localPosition;
        inicanBtnPos = cancenBtnTxt.transform.localPosition;
		cancelBtn.SetInputDelegate(OnCloseMsgBox);
        okBtn.SetInputDelegate(OnGo2Shop);
	}

    void OnGo2Shop(ref POINTER_INFO ptr)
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

	void OnCloseMsgBox(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			Utility.audioPlayer.PlaySnd("sound/button");
			// The cancel callback is optional and may be null.
			if (cancel != null)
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
	
	public void InitWithFormat(string[] content, MsgBoxConfirmDelegate okCallBack, MsgBoxCancelDelegate cancelCallBack = null, string btnTxt = "")
	{
        SetBackground(MsgBg.Fight);
		SetSpriteTextTxt(stContent, content);
        // An empty btnTxt uses the localized buy label and leaves the gold icon as the prefab has
        // it. Any other text replaces the label and hides the icon.
        if (btnTxt == "")
        {
            okBtn.Text = Data.GetStringName(StringName.BuyButton, null);
        }
        else
        {
            goldIcon.gameObject.SetActiveRecursively(false);
            okBtn.Text = btnTxt;
        }
		cancelBtn.Text = Data.GetStringName(StringName.CancelButton, null);
				
		confirm = okCallBack;
		cancel = cancelCallBack;
	}
	//为用户提供的显示方法
	private static GameObject boxParent;
    public void InitWithFormat2(string[] content, MsgBoxConfirmDelegate okCallBack, MsgBoxCancelDelegate cancelCallBack, string btnTxt, bool showGoldIcon)
    {
        SetBackground(MsgBg.Fight);
        SetSpriteTextTxt(stContent, content);
        Utility.Log("btnText=" + btnTxt);
        // Unlike InitWithFormat, this sets the icon's visibility directly from the caller's flag.
        goldIcon.gameObject.SetActiveRecursively(showGoldIcon);
        okBtn.Text = btnTxt;

        cancelBtn.Text = Data.GetStringName(StringName.CancelButton, null);

        confirm = okCallBack;
        cancel = cancelCallBack;
    }
	
	public static void Show(string[] content, MsgBoxConfirmDelegate okCallBack, MsgBoxCancelDelegate cancelCallBack,string btnTxt, bool showGoldIcon)
	{
		// Boxes made by Show replace each other. The previous parent is destroyed, along with any
		// active object named "MsgBox".
		if (boxParent != null)
		{
			Destroy(boxParent);
		}
		boxParent = new GameObject();
		
		GameObject oldBox = UnityEngine.GameObject.Find("MsgBox");
		if (oldBox != null)
		{
			Destroy (oldBox);
		}
		
		// The prefab path is built from the enum member's name, so the asset must carry that name.
		GameObject obj = Instantiate(Resources.Load("prefab/MsgBox/" + MsgBoxType.MsgBox_HomeInfo.ToString())) as GameObject;
		
		// Naming the object "MsgBox" is what lets the next Show call find and remove it.
		obj.name = "MsgBox";
		obj.transform.localPosition = new Vector3(0, 0, -25);
		// The box goes under a fresh parent, and CommFuc.ReSizeGameObject then resizes that
		// parent.
		obj.transform.parent = boxParent.transform;
		CommFuc.ReSizeGameObject(boxParent, true, false);
		MsgBox_HomeInfo box = obj.GetComponent<MsgBox_HomeInfo>();
        box.InitWithFormat2(content, okCallBack, cancelCallBack,btnTxt,showGoldIcon);
	}
}
