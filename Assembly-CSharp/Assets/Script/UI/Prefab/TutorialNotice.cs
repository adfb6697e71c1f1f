/*
 * Shows a single tutorial notice wrapped in a new parent object that CommFuc.ReSizeGameObject
 * scales. Awake adds a screen-sized box collider to the background and brings the panel in. When a
 * callback is given, a tap on that background outside UI controls invokes it. The notice itself is
 * left in place; it is replaced by the next Show, which destroys the old wrapper parent.
 */
using UnityEngine;

public class TutorialNotice : BasePrefab {
    public delegate void OnTutorialNoticeCloseDelegate();
	public SimpleSprite ssBg;
    public PackedSprite psNext;
    public SpriteText stContent;
    public SpriteText stTips;

	UnityEngine.BoxCollider m_Collider;
    UIPanel panel;
    OnTutorialNoticeCloseDelegate tutorialClose;

    public static GameObject Show(Vector3 pos, string strContent,string strTips,bool bShowBtn = false, OnTutorialNoticeCloseDelegate callback = null)
    {
        GameObject go = GameObject.Find("tutorial");
        if (go != null)
        {
            // The parent is destroyed, not the notice alone, because Show always creates a wrapper
            // parent around each notice.
            Destroy(go.transform.parent.gameObject);
        }
        GameObject tutorialObj = Instantiate(Resources.Load("prefab/Object/tutorialNotice")) as GameObject;
        tutorialObj.name = "tutorial";
        tutorialObj.transform.localPosition = pos;
        GameObject parentGo = new GameObject();
        tutorialObj.transform.parent = parentGo.transform;
		CommFuc.ReSizeGameObject(parentGo,true);
        TutorialNotice cs = tutorialObj.GetComponent<TutorialNotice>();
        cs.SetTutorialNotice(strContent, bShowBtn, callback,strTips);
        return tutorialObj;
    }
    public void SetTutorialNotice(string strContent, bool bShowBtn, OnTutorialNoticeCloseDelegate callBack,string strTips)
    {
		Utility.textureMgr.ResetSimpleSprite( ssBg, "bg/tutorial",false);
		stContent.Text = strContent;
		stTips.Text = strTips;
        psNext.gameObject.SetActiveRecursively(bShowBtn);
        // The tap handler is registered only when a callback exists, so a notice without one
        // ignores taps.
        if (callBack != null)
        {
            UIManager.instance.AddNonUIHitDelegate(OnTapTutorial);
            tutorialClose = callBack;
        }
		// The collider center is moved by the negated world x and y of the notice. For example, a
		// notice at (100, -50) gets the center (-100, 50).
		m_Collider.center = new Vector3(0 - gameObject.transform.position.x ,0 - gameObject.transform.position.y,0.0f); 
    }

    void Awake()
    {
		// The collider is created in Awake, which runs inside Instantiate, so it exists before
		// SetTutorialNotice sets its center.
		m_Collider = ssBg.gameObject.AddComponent<UnityEngine.BoxCollider>();
		m_Collider.size = new Vector3(Screen.width,Screen.height,1);
        panel = gameObject.GetComponent<UIPanel>();
        panel.BringIn();

        GameObject mainCamera = GameObject.Find("2D_Main Camera");
        if (mainCamera != null)
        {
            Camera cs = mainCamera.GetComponent<Camera>();
            psNext.renderCamera = cs;
        }
    }
    private void OnTapTutorial(POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP && ptr.hitInfo.collider.name == ssBg.name && tutorialClose != null)
        {
            tutorialClose();
        }

    }
    void OnDestroy()
    {
        if (UIManager.Exists())
        {
            UIManager.instance.RemoveNonUIHitDelegate(OnTapTutorial);
        }
    }
}
