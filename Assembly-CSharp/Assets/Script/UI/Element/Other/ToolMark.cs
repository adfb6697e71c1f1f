/*
 * Spawns the tool-mark effect prefab at a world position and plays the given animation index on
 * it. Awake runs during Instantiate, so ps is already cached when Show calls PlayAnim.
 */
using UnityEngine;

public class ToolMark : BasePrefab {
    PackedSprite ps;
    void Awake()
    {
        ps = gameObject.GetComponent<PackedSprite>();
    }
    public static GameObject Show(Vector3 pos, int id)
    {
        GameObject toolMarkObj = Instantiate(Resources.Load("prefab/Effect/FightEffect/Card/ToolMark")) as GameObject;
        toolMarkObj.transform.position = pos;
        ToolMark toolMarkCS = toolMarkObj.GetComponent<ToolMark>();
        toolMarkCS.PlayAnim(id);
        return toolMarkObj;
    }


    public void PlayAnim(int animID)
    {
        ps.PlayAnim(animID);
    }
}
