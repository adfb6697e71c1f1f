/*
 * One leaderboard row. It sets up to as many text cells as itemInfo holds, arranges cells 2 and 3
 * by row type, and marks the player's own row through the radio-button background. ShowCrown
 * either plays a crown animation frame or moves the crown out of view.
 */
using UnityEngine;

public class PrefabRankItem : BasePrefab {
    public SpriteText[] itemInfo;
    public PackedSprite icon;
    public UIRadioBtn bg;
    void Awake()
    {
        GameObject mainCamera = GameObject.Find("2D_Main Camera");
        if (mainCamera != null)
        {
            Camera cs = mainCamera.GetComponent<Camera>();
            icon.renderCamera = cs;
        }
    }
    public void InitWithString(int type,string[] strItemInfo)
	{
		for(int i = 0 ; i < strItemInfo.Length ; i++)
		{
			itemInfo[i].Text = strItemInfo[i];
		}
		// In type 0 the fourth cell is pushed to z -1000 and the third moves to x 180. In other
		// types the third cell sits at x 90.
		if(type == 0)
		{
			itemInfo[3].transform.localPosition = new Vector3(0.0f,0.0f,-1000.0f);
			itemInfo[2].transform.localPosition = new Vector3(180.0f,0.0f,-1.0f);
		}
		else
		{
			itemInfo[2].transform.localPosition = new Vector3(90.0f,0.0f,-1.0f);
		}
	}
	public void SetBgState(bool bSelf)
	{		
		// Only the player's own row keeps its control enabled and is set as selected. Other rows
		// are disabled but their value is left as it is.
		bg.controlIsEnabled = bSelf;
		if(bSelf)
		{
			bg.Value = true;			
		}	
		
	}
    public void ShowCrown(bool flag, int i)
    {
        if (flag)
            icon.PlayAnim(i);
        else
        {
            icon.gameObject.transform.localPosition = new Vector3(0.0f, 0.0f, -1000.0f);
        }
    }
}
