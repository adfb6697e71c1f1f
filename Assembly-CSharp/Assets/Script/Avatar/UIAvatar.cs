/*
 * Runs the role-creation screen, where the player picks an avatar icon from a grid and enters or
 * randomly generates a name. Awake sizes the camera and caches GameData. Start lays out the
 * widgets and calls InitBaseContent, which picks the title, registers the tap handlers and starts
 * the CreateAvatarObject coroutine. That coroutine builds one avatar per icon, preselects one at
 * random through SetIconId and fills the name field from the device name. ConfirmAvatar stores the
 * chosen icon and name, then loads the Home scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using FenvorixClient;

public class UIAvatar : BaseScene
{
    public static UIAvatar cs;

    public UIButton okBtn;
    public UITextField txtInput;
    public PackedSprite rand;
    public GameObject selectAni;
    public SimpleSprite bg;
    public SpriteText btnTxt;
    public PackedSprite title;
    public PackedSprite titleRename;
    public UnityEngine.Camera camera;

    private int iconId;
    private GameData gameData;
    private Vector3 iniBtnPos;

    private void Awake()
    {
        // orthographicSize is half the visible height, so Screen.height / 2 shows Screen.height
        // world units vertically, one unit per pixel. Integer division drops the half unit on odd
        // heights, for example 1281 gives 640.
        camera.orthographicSize = Screen.height / 2;
        InitGameObject();
    }

    private void Start()
    {
        CommFuc.ReSizeGameObject(this.gameObject, true, false);
       
        title.gameObject.transform.position = new Vector3(0f * CommFuc.GetCurScreenDelta().x, 450f * CommFuc.GetCurScreenDelta().y, 0);
        txtInput.transform.position = new Vector3(0f * CommFuc.GetCurScreenDelta().x, -330 * CommFuc.GetCurScreenDelta().y, 0);
        // The random-name button sits 165 units right of centre and almost level with the input
        // field at -330, so it appears beside the field.
        rand.gameObject.transform.position = new Vector3(165f * CommFuc.GetCurScreenDelta().x, -326 * CommFuc.GetCurScreenDelta().y, 0);
        okBtn.gameObject.transform.position = new Vector3(0f * CommFuc.GetCurScreenDelta().x, -420 * CommFuc.GetCurScreenDelta().y, 0);
        InitBaseContent();
    }

    //初始化游戏物件
    private void InitGameObject()
    {
        gameData = GameClientSingleton.Instance().FindComponent("GameData") as GameData;
        // cs always points at the instance that woke most recently, and OnDestroy does not clear
        // it.
        cs = this;
    }

    //初始化2D场景
    private void InitBaseContent()
    {
        Utility.textureMgr.ResetSimpleSprite(bg, "bg/sceneCreateRole", true);

        // A value of -1 shows title and hides titleRename; any other value does the reverse. The
        // animation index chooses the frame for the current language.
        if (SaveData.bChangeName == -1)
        {
            title.PlayAnim(@global.GetLangIdx());
            titleRename.gameObject.SetActiveRecursively(false);
        }
        else
        {
            titleRename.PlayAnim(@global.GetLangIdx());
            title.gameObject.SetActiveRecursively(false);
        }
        okBtn.Text = Data.GetStringName(StringName.OkButton);
        // The label's resting position is captured before any press, so OnTapOk can shift the
        // label and later restore it.
        iniBtnPos = btnTxt.transform.localPosition; 

        StartCoroutine("CreateAvatarObject");

        // Taps on colliders outside UI controls are routed here, so OnTapRand must filter by
        // collider name.
        UIManager.instance.AddNonUIHitDelegate(OnTapRand);
        okBtn.AddInputDelegate(OnTapOk);
        btnTxt.characterSpacing = 1.5f; 
    
}
    

    /// <summary>
    /// Icon ids are 1-based, matching InitWithFormat(i + 1). The selection highlight is reparented
    /// under the chosen avatar with a unit local scale and a small z offset, so it follows that
    /// avatar.
    /// </summary>
    public void SetIconId(int id, GameObject father)
    {
        iconId = id;
        selectAni.transform.parent = father.transform;
        selectAni.transform.localPosition = new Vector3(0, 0, -1);
        selectAni.transform.localScale = new Vector3(1, 1, 1);
    }

    /// <summary>
    /// A TAP plays the click sound and confirms. TAP, MOVE and PRESS then drop the label 1 unit to
    /// look pressed, while RELEASE, MOVE_OFF and RELEASE_OFF put it back at iniBtnPos.
    /// </summary>
    private void OnTapOk(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            Utility.audioPlayer.PlaySnd("sound/button");

            ConfirmAvatar();
        }
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP || ptr.evt == POINTER_INFO.INPUT_EVENT.MOVE || ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
        {
            btnTxt.transform.localPosition = new Vector3(iniBtnPos.x , iniBtnPos.y - 1, iniBtnPos.z);
        }
        else if (ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE || ptr.evt == POINTER_INFO.INPUT_EVENT.MOVE_OFF || ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE_OFF)
        {
            btnTxt.transform.localPosition = iniBtnPos;
        }
    }

    /// <summary>
    /// Only a tap on the collider named "rand" plays its animation. The new name is written once
    /// the animation ends, through RandCompelete.
    /// </summary>
    private void OnTapRand(POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            if (ptr.hitInfo.collider.gameObject.name == "rand")
            {
                rand.PlayAnim(0);
                rand.SetAnimCompleteDelegate(RandCompelete);
            }
        }
    }

    /// <summary>
    /// Integer Random.Range excludes its upper bound, so each index stays within Count. Each list
    /// must be non-empty, because Range(0, 0) returns 0 and indexing an empty list throws.
    /// </summary>
    private string GenRandomName()
    {
        if (@global.isCnDevice())
        {
            string first = Data.firstName[UnityEngine.Random.Range(0, Data.firstName.Count)];
            string last = Data.lastName[UnityEngine.Random.Range(0, Data.lastName.Count)];
            return first + last;
        }
        else
        {
            return Data.engName[UnityEngine.Random.Range(0, Data.engName.Count)];
        }
    }

    private void RandCompelete(SpriteBase sprite)
    {
        txtInput.Text = GenRandomName();
    }


    /// <summary>
    /// An empty name only logs a message, so the scene stays open. The stored icon is 0-based: the
    /// third avatar gives iconId 3 and stores 2, which UIArena later loads as "avatar/tx_3".
    /// </summary>
    private void ConfirmAvatar()
    {
        if (txtInput.Text.Length > 0)
        {
            Utility.Log("PlayerName: " + txtInput.Text + ", ChooseIcon: " + iconId);
            gameData.SetRoleInfo(iconId - 1, txtInput.Text);
            SaveData.FinishChangeName();
            LoadScene(Scene.Home);
        }
        else
        {
            Utility.Log("Input Name First!!");
        }
    }

    /// <summary>
    /// randIdx lies in [0, maxIcon), so exactly one avatar in the loop receives the selection
    /// highlight.
    /// </summary>
    IEnumerator CreateAvatarObject()
    {

        int randIdx = Random.Range(0, Fenvorix.Const.maxIcon);
        for (int i = 0; i < Fenvorix.Const.maxIcon; i++)
        {
            Vector3 pos = Utility.objectMgr.GetPosition(PosLayout.Horizontal, new Vector2(-200f * @global.scale.x, 280f * @global.scale.y), i, 3, 200f*@global.scale.x, -200f*@global.scale.y);

            GameObject goAvatar = InstanceObject("prefab/Object/prefabAvatarSelected");
            goAvatar.name = "Avatar" + i;
            goAvatar.transform.localPosition = pos;
            // Setting transform.parent keeps the object's current world position, so pos as
            // applied just before decides where the avatar lands. Scale is then reset to one under
            // the new parent.
            goAvatar.transform.parent = gameObject.transform;
            goAvatar.transform.localScale = Vector3.one;

            prefabAvatarSelected ps = goAvatar.GetComponent<prefabAvatarSelected>();
            ps.InitWithFormat(i + 1);
            ps.avatar.width = 120f;
            ps.avatar.height = 120f;
            ps.avatar.spriteMesh.Init();
            ps.avatar.uvsInitialized = false;
            
        	if (i == randIdx)
        	{ 
        		SetIconId(randIdx+1, goAvatar);
			}
			  
            // Yielding after each avatar spreads the instantiation over frames, one avatar per
            // frame.
            yield return null;

        }
        yield return null;

        // The default name is the device name with straight and curly quote characters removed.
        string defaultName = SystemInfo.deviceName;
        defaultName = defaultName.Replace("\"", string.Empty);
        defaultName = defaultName.Replace("'", string.Empty);
        defaultName = defaultName.Replace("‘", string.Empty);
        defaultName = defaultName.Replace("“", string.Empty);
        defaultName = defaultName.Replace("”", string.Empty);
        // The name is truncated to 12 characters; a 15-character device name keeps its first 12.
        if (defaultName.Length > 12) { defaultName = defaultName.Substring(0,12); }
        txtInput.Text = defaultName;
        yield return null;
    }

    private void OnDestroy()
    {
        iconId = -1;
    }
}
