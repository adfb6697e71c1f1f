/*
 * One selectable avatar tile. It shows the avatar texture for its id, and a tap on its image
 * outside UI controls passes the id and this object to UIAvatar.cs.SetIconId.
 */
using UnityEngine;

public class prefabAvatarSelected : BasePrefab
{
    public SimpleSprite avatar;
    void Start()
    {
        UIManager.instance.AddNonUIHitDelegate(OnTapTexture);
    }
    protected int index;
    public  void InitWithFormat(int id)
    {
        index = id;
        Utility.textureMgr.ResetSimpleSprite(avatar, "avatar/tx_" + id, false);
    }
    void OnTapTexture(POINTER_INFO ptr)
    {
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP && ptr.hitInfo.collider.gameObject == avatar.gameObject)
        {
            SelectAvatar();
        }
    }
    void SelectAvatar()
    {
        UIAvatar.cs.SetIconId(index, gameObject);
    }
}
