/*
 * One row in a gift or quest list. InitGiftItem sets the texts, picks the button label from the
 * quest state, or hides the button, and shows one icon out of psIcons. Start tags the button with
 * the row index. A tap plays a sound and reports the index through the callback, and the label
 * shifts while the button is pressed.
 */
using UnityEngine;

public class PrefabGiftItem : BasePrefab {
    public UIButton btnBuy;
    public SpriteText stTitle;
    public SpriteText stContent;
    public SpriteText stTips;
    public PackedSprite[] psIcons;
    public PackedSprite[] psNeed2ChangeCamera;

    public delegate void OnClickItemDelegate(int idx);
	SpriteText btnTxt;
	Vector3 iniBtnPos;
	OnClickItemDelegate clickItemAt;
	int itemIdx;
    void Awake()
    {
		// The button label's rest position is cached so that press feedback can offset it and then
		// restore it.
		btnTxt = btnBuy.spriteText;
		iniBtnPos = btnTxt.transform.localPosition;
		GameObject mainCamera = GameObject.Find("2D_Main Camera");
		if ( mainCamera != null )
		{
			Camera cs = mainCamera.GetComponent<Camera>();
			for (int i = 0; i < psNeed2ChangeCamera.Length; i++)
			{
				psNeed2ChangeCamera[i].renderCamera = cs;
			}
		}
		
    }
    public void InitGiftItem(int idx,int iconId, string strTitle, string strContent, string strTips, Fenvorix.QuestState btnState, OnClickItemDelegate callBack, bool bLast, string btn)
    {
		itemIdx = idx;
        stTitle.Text = strTitle;
        stContent.Text = strContent;
        stTips.Text = strTips;
		clickItemAt = callBack;
        // An item whose award was received, or the last item, has no button. Finished shows the
        // "Get" text, NotFinished shows the caller's btn text, and any other state keeps the
        // prefab's label.
        if (btnState == Fenvorix.QuestState.AwardReceived || bLast)
        {
            HideObject(btnBuy.gameObject);
        }
        else if (btnState == Fenvorix.QuestState.Finished)
        {
            btnBuy.Text = Data.GetStringName(StringName.Get);
        }
        else if (btnState == Fenvorix.QuestState.NotFinished)
        {
            btnBuy.Text = btn;
        }

        ShowIcon(iconId);
	
	}
	void Start () 
	{
		btnBuy.AddInputDelegate(OnClickItem);
		// Data is set in Start. It carries itemIdx only if InitGiftItem ran before Start, which is
		// the case when InitGiftItem is called right after instantiation.
		btnBuy.Data = itemIdx;
	}
    void OnClickItem(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP || ptr.evt == POINTER_INFO.INPUT_EVENT.MOVE || ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
        {
			// While pressed, the label moves one unit right and one unit down.
			btnTxt.transform.localPosition = new Vector3(iniBtnPos.x + 1, iniBtnPos.y - 1, iniBtnPos.z);
			if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
			{				
				if((int)ptr.targetObj.Data == itemIdx)
				{
					Utility.audioPlayer.PlaySnd("sound/button");						
					clickItemAt(itemIdx);	
				}
			}

        }
        else if (ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE || ptr.evt == POINTER_INFO.INPUT_EVENT.MOVE_OFF || ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE_OFF)
        {
			btnTxt.transform.localPosition = iniBtnPos;  
        }
    }


    private void ShowIcon(int idx)
    {
		// Every icon except the one at idx is hidden. An idx outside the array range hides them
		// all.
		for(int i = 0 ; i < psIcons.Length ; i ++)
		{
			if (i != idx)
			{
				HideObject(psIcons[i].gameObject);
			}
		}
    }
}
