/*
 * Fills one quest entry from a QuestInfo. It sets the icon, the name and the progress text, and
 * chooses the finished graphics for the device language. type 1 shows a donate button that reports
 * the quest id. It then lays out a row of medal slots and shows finished, current or unfinished
 * graphics per slot from iconLevel, totalIcons and the quest state. Awake must run first, because
 * it fetches gameData from the client singleton and points the frame sprites at the 2D main
 * camera. Elements are "hidden" by moving them far along z, not by deactivating them.
 */
using UnityEngine;

public class PrefabQuest : BasePrefab {
	public delegate void OnDonateItem(int id);
	

	public SpriteText stName;
	public SpriteText stTips;
	public SpriteText stIng;
	public PackedSprite psIcon;
	public GameObject goFinish;
	public GameObject goFinishEn;
	public GameObject goIng;
	public UIButton btnDonate;
    public PackedSprite[] psUnFinished;
    public SimpleSprite[] ssFinishTitle;
    public SimpleSprite[] ssFinishBottom;
    public PackedSprite[] psFrameNeed2ChangeCamera;
    public SimpleSprite icon;

	FenvorixClient.GameData gameData;
    int id;
	OnDonateItem donate;


	int fixedIdx;
	public void InitWithInfo(int type,int id, bool finish, Fenvorix.QuestInfo info, OnDonateItem callback)
	{
        this.id = id;
        Debug.Log("info.iconId : " + info.iconId);
        Utility.textureMgr.ResetSimpleSprite(icon, "quest/" + info.iconId.ToString(), true);
        // English devices hide the goFinish graphic and tighten the character spacing. Other
        // devices hide goFinishEn.
        if (@global.isEngDevice())
        {
            HideGameObject(goFinish);
            btnDonate.gameObject.transform.GetChild(0).gameObject.GetComponent<SpriteText>().characterSpacing = 0.8f;
            stIng.characterSpacing = 0.8f;
            stTips.characterSpacing = 0.85f;
        }
        else
        {
            HideGameObject(goFinishEn);
        }
		
		stIng.Text = Data.GetStringName(StringName.Ing);
		btnDonate.Text = Data.GetStringName(StringName.DuiHuanXunZhang);
		
		// iconName and targetDesc are offset by one before they are used as string ids.
		stName.Text = Data.GetStringName(info.iconName - 1);
		
		string str = Data.GetStringName(info.targetDesc - 1,info.targetValue.ToString());
        // The "[I]" placeholder in the target text is replaced with the player's current progress
        // on this quest.
        str = str.Replace("[I]", this.gameData.info.GetQuestProgressValue(info.id).ToString());
		stTips.Text = str;

		if(type == 1)
		{

			HideGameObject(goIng);			
			donate = callback;		
			btnDonate.AddInputDelegate(OnDonate);
		}	
		else
		{
			HideGameObject(btnDonate.gameObject);
		}

        // For a quest whose award was received, the progress text becomes string 133 and the
        // button and "in progress" marker are hidden. Otherwise both finished graphics are hidden.
        if (gameData.info.GetQuestState(info.id) == Fenvorix.QuestState.AwardReceived)
        {
            HideGameObject(goIng);
            stTips.Text = Data.GetStringName(133);
            HideGameObject(btnDonate.gameObject);

        }
        else
        {
            HideGameObject(goFinish);
            HideGameObject(goFinishEn);
        }





        // The first medal's number in the chain. For example, with id 10 and iconLevel 3 this
        // gives 8, so the slots are named miniMedal8, miniMedal9 and so on.
        int iniLocation = info.id - info.iconLevel + 1;

        for (int i = 0; i < ssFinishTitle.Length; i++)
		{
            // Medal slots are spaced 50/0.27 units apart, about 185.2, so slot 1 sits near x
            // -664.8. Unfinished markers are spaced 50 apart from x -230.
            ssFinishTitle[i].transform.localPosition = new Vector3(-850.0f + i * 50 /0.27f, -120, 0.0f);
            ssFinishBottom[i].transform.localPosition = new Vector3(-850.0f + i * 50 / 0.27f, -240, 0.0f);
            psUnFinished[i].transform.localPosition = new Vector3(-230.0f + i * 50, -50.0f, 0.0f);

            (ssFinishBottom[i].collider as BoxCollider).center = Vector3.zero;
            (ssFinishBottom[i].collider as BoxCollider).size = new Vector3(150, 230, 1);
            ssFinishBottom[i].gameObject.name = "miniMedal" + (iniLocation + i);
            // Slots beyond totalIcons are hidden completely. For example, with totalIcons 3, slots
            // 3 and above are hidden.
            if (i + 1 > info.totalIcons)
            {
                HideGameObject(ssFinishBottom[i].gameObject);
                HideGameObject(ssFinishTitle[i].gameObject);
                HideGameObject(psUnFinished[i].gameObject);
			}
			else
			{
                Utility.textureMgr.ResetSimpleSprite(ssFinishTitle[i], "quest/h" + (1 + i), true);
                Utility.textureMgr.ResetSimpleSprite(ssFinishBottom[i], "quest/" + info.iconId, true);
			}

            // Slots below the current level show only the finished medal, and slots above it show
            // only the unfinished marker. The current slot shows the medal if the award was
            // received, and the marker otherwise.
            if (i + 1 < info.iconLevel)
            {
                HideGameObject(psUnFinished[i].gameObject);
            }
            else if (i + 1 == info.iconLevel)
            {
                if (gameData.info.GetQuestState(info.id) == Fenvorix.QuestState.AwardReceived)
                    HideGameObject(psUnFinished[i].gameObject);
                else
                {
                    HideGameObject(ssFinishBottom[i].gameObject);
                    HideGameObject(ssFinishTitle[i].gameObject);
                }
            }
            else if (i + 1 > info.iconLevel)
            {
                HideGameObject(ssFinishBottom[i].gameObject);
                HideGameObject(ssFinishTitle[i].gameObject);
            }


			
		}


		
	}
	void OnDonate(ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			if(donate != null)
			{
				Utility.audioPlayer.PlaySnd("sound/button");	
				donate(id);			
			}
			
		}
		
	}
    void Awake()
    {
        gameData = FenvorixClient.GameClientSingleton.Instance().dataComponent as FenvorixClient.GameData;
        GameObject mainCamera = GameObject.Find("2D_Main Camera");
        if (mainCamera != null)
        {
            Camera cs = mainCamera.GetComponent<Camera>();
            for (int i = 0; i < psFrameNeed2ChangeCamera.Length; i++)
            {
                psFrameNeed2ChangeCamera[i].renderCamera = cs;
            }
        }
    }
    void HideGameObject(GameObject go)
    {
        // Each call adds another -100000 on z, so hiding the same object twice moves it further
        // away again.
        go.transform.localPosition += new Vector3(0.0f, 0.0f, -100000.0f);
    }
	void Update()
	{
		if (gameObject.active == true)
		{
			
		}
	}
	
}
