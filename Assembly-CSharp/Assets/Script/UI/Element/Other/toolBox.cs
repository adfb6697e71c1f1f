/*
 * Pop-up for buying a tool, shown one at a time and named "ToolBox". Show positions it at z -40
 * and InitWithInfo fills the icon, the texts and two buttons. Buy passes the stored index to the
 * callback and closes the box, Cancel only closes it, and a tap on the background outside UI
 * controls also closes it.
 */
using UnityEngine;

public class ToolBox : MonoBehaviour {
	public SimpleSprite ssBg;
	public UIButton[] btnChoose;
	public PackedSprite psIcon;
	public SpriteText[] stContent;

	public delegate void OnConfirmDelegate(int id);
	OnConfirmDelegate confirm;
	UIPanel panel;
	int idx;

	public static GameObject Show(Vector3 pos,int idx, string[] strs, OnConfirmDelegate callback)
	{	
		GameObject go = GameObject.Find("ToolBox");
		if(go != null)
		{
			Destroy(go);
		}
		
		GameObject toolBoxObj = Instantiate(Resources.Load("prefab/MsgBox/other/ToolBox")) as GameObject;
		toolBoxObj.name = "ToolBox";
		pos.z = -40;
		toolBoxObj.transform.position = pos;
		ToolBox cs = toolBoxObj.GetComponent<ToolBox>();
		cs.InitWithInfo(idx,strs, callback);
		
		return toolBoxObj;
	}
	public void InitWithInfo(int idx, string[] strs, OnConfirmDelegate callBack)
	{
		this.idx = idx;
		Utility.textureMgr.ResetSimpleSprite(ssBg, "bg/toolMsg", true);
		confirm = callBack;
		btnChoose[0].Text = Data.GetStringName(StringName.BuyButton);
		btnChoose[1].Text = Data.GetStringName(StringName.CancelButton);
		for (int i = 0; i < btnChoose.Length; i++)
		{
			btnChoose[i].AddInputDelegate(OnClick);
			// The button's index becomes its Data, which OnClick reads: 0 means buy and 1 means
			// cancel.
			btnChoose[i].Data = i;
		}

		// idx picks both the icon animation frame and the value that is later handed to confirm.
		psIcon.PlayAnim(idx);

		// strs must not have more entries than stContent.
		for (int i = 0; i < strs.Length; i++)
		{
			stContent[i].Text = strs[i];
		}

		UIManager.instance.AddNonUIHitDelegate(OnCloseToolBox);
	}
	private void OnCloseToolBox(POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP && ptr.hitInfo.collider.name == ssBg.name)
		{
			Destroy(gameObject);
		}
		
	}
	private void OnClick(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			if ((int)ptr.targetObj.Data == 0)
			{
				confirm(idx);
				Destroy(gameObject);
			}
			else if ((int)ptr.targetObj.Data == 1)
			{
				Destroy(gameObject);	
			}	
		}
	}
	private void Awake()
	{
		// Awake runs inside Instantiate, so the panel is brought in before Show calls
		// InitWithInfo.
		panel = gameObject.GetComponent<UIPanel>();
		panel.BringIn();
	}
	private void OnDestroy()
	{
		if (UIManager.Exists())
		{
			UIManager.instance.RemoveNonUIHitDelegate(OnCloseToolBox);
			// On teardown the click handler is detached from each button.
			for (int i = 0; i < btnChoose.Length; i++)
			{
				btnChoose[i].RemoveInputDelegate(OnClick);
				btnChoose[i].Data = i;
			}
		}
	}
}
