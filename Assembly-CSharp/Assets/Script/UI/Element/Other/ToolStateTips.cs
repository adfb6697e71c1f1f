/*
 * Shows a single tooltip of text lines near a world position. It replaces any earlier one,
 * destroys itself after three seconds, or sooner when the player taps its background outside any
 * UI control. Awake points the arrow sprite at the 2D main camera when that camera is found.
 */
using UnityEngine;

public class ToolStateTips : BasePrefab
{

    public SimpleSprite ssBg;
    public PackedSprite psArrow;
    public SpriteText[] stContents;
    void Awake()
    {
        GameObject mainCamera = GameObject.Find("2D_Main Camera");
        if (mainCamera != null)
        {
            Camera cs = mainCamera.GetComponent<Camera>();
            psArrow.renderCamera = cs;
        }
    }

    public static GameObject Show(Vector3 pos, string[] str)
    {

        // Only one tip exists at a time. The previous one is found by the name "BuffTips" that is
        // assigned below.
        GameObject go = GameObject.Find("BuffTips");
        if (go != null)
        {
            Destroy(go);
        }

        GameObject toolTipsObj = Instantiate(Resources.Load("prefab/MsgBox/other/ToolStateTips")) as GameObject;
        toolTipsObj.name = "BuffTips";
        // z is forced to -40 whatever position the caller passes.
        pos.z = -40;
        toolTipsObj.transform.position = pos;
        ToolStateTips cs = toolTipsObj.GetComponent<ToolStateTips>();
        cs.InitWithStrs(str);
        return toolTipsObj;
    }
    public void InitWithStrs(string[] str)
    {
        Utility.textureMgr.ResetSimpleSprite(ssBg, "bg/buffBg", true);
        // str must not have more entries than stContents, because each string indexes a label.
        for (int i = 0; i < str.Length; i++)
        {
            if (@global.isEngDevice())
            {
                stContents[i].CharacterSpacing = 0.85f;
                stContents[i].lineSpacing = 0.9f;
            }

            stContents[i].Text = str[i];


            if (stContents[i].GetWidth(str[i]) == 0)
                stContents[i].Text = "test";
        }
        // The tip removes itself three seconds after it is shown, unless a tap on the background
        // closes it first.
        Destroy(gameObject, 3.0f);
        UIManager.instance.AddNonUIHitDelegate(OnCloseTips);
    }
    private void OnCloseTips(POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP && ptr.hitInfo.collider.name == ssBg.name)
        {
            Destroy(gameObject);
        }
    }
    void OnDestroy()
    {
        // The delegate is removed on destroy so that UIManager no longer calls into this object.
        // This is skipped when the manager is already gone.
        if (UIManager.Exists())
        {
            UIManager.instance.RemoveNonUIHitDelegate(OnCloseTips);
        }
    }
}
