/*
 * Opens one message box at a time. Each Show destroys the object named "MsgBox" (or its wrapper),
 * loads the prefab whose path ends with the MsgBoxType name, and renames it "MsgBox" so the next
 * call can find it. It then passes the caller's texts and callbacks to that box type's
 * InitWithFormat. The first overload centres the box inside a resized wrapper and handles every
 * box type; the second places it at a given position without a wrapper and initialises only the
 * two home timer/receive types.
 */
using UnityEngine;
using FenvorixClient;

public class MsgBoxMgr : MonoBehaviour
{
    /// <summary>
    /// Show the Specific Message Box Window.
    /// </summary>
    public static GameObject Show(MsgBoxType type, string[] content1, MsgBoxBase.MsgBoxConfirmDelegate okCallBack = null, string[] content2 = null, MsgBoxBase.MsgBoxCancelDelegate cancelCallBack = null,
        MsgBox_Fight4Choose.MsgBoxChooseItemDelegate chooseCallBack = null, int _timer = 0, int tipsTime = 0, MsgBox_FightChangeCard.MsgBoxTipDelegate tipsCallBack = null
        , bool win = false, string btnTxt = "", int winType = 0)
    {
        // A box from the first overload sits under a wrapper, so the wrapper is destroyed. A box
        // from the second overload has no parent and is destroyed itself.
        GameObject oldMsgBox = GameObject.Find("MsgBox");
        if (oldMsgBox != null)
        {
            Destroy(oldMsgBox.transform.parent != null ? oldMsgBox.transform.parent.gameObject : oldMsgBox);
        }

        // The enum value's name forms the path: MsgBoxType.Home_NormalInfo, for example, loads
        // "prefab/MsgBox/Home_NormalInfo". Each prefab must carry the component its case below
        // asks for.
        GameObject msgBox = Instantiate(Resources.Load("prefab/MsgBox/" + type)) as GameObject;

        msgBox.name = "MsgBox";
        // This is set before parenting. The new wrapper sits at the origin, so the box keeps this
        // offset inside it.
        msgBox.transform.localPosition = new Vector3(0, 0, -15);

        GameObject parent = new GameObject();
        msgBox.transform.parent = parent.transform;

        CommFuc.ReSizeGameObject(parent, false, false);

        // Each case passes only the arguments its box takes, and the remaining parameters are
        // ignored. A type with no case is shown without any initialisation.
        switch (type)
        {
            case MsgBoxType.MsgBox_LoginNone:
                msgBox.GetComponent<MsgBox_None>().InitWithFormat(content1);
                break;
            case MsgBoxType.MsgBox_LoginError:
                msgBox.GetComponent<MsgBox_LoginError>().InitWithFormat(content1, okCallBack);
                break;
            case MsgBoxType.MsgBox_HomeTimer:
                msgBox.GetComponent<MsgBox_HomeTimer>().InitWithFormat(content1, content2, okCallBack);
                break;
            case MsgBoxType.MsgBox_HomeReceive:
                msgBox.GetComponent<MsgBox_HomeReceive>().InitWithFormat(content1, content2, okCallBack);
                break;
            case MsgBoxType.MsgBox_HomeInfo:
                msgBox.GetComponent<MsgBox_HomeInfo>().InitWithFormat(content1, okCallBack, cancelCallBack, btnTxt);
                break;
            case MsgBoxType.MsgBox_Fight4Choose:
                // _timer reaches only the three fight boxes that take it, and tipsCallBack and
                // tipsTime reach only the card-change box.
                msgBox.GetComponent<MsgBox_Fight4Choose>().InitWithFormat(content1, okCallBack, chooseCallBack, _timer);
                break;
            case MsgBoxType.MsgBox_FightFollow:
                msgBox.GetComponent<MsgBox_FightFollow>().InitWithFormat(content1, content2, okCallBack, cancelCallBack, _timer);
                break;
            case MsgBoxType.MsgBox_FightChangeCard:
                msgBox.GetComponent<MsgBox_FightChangeCard>().InitWithFormat(content1, okCallBack, _timer, tipsCallBack, tipsTime);
                break;
            case MsgBoxType.MsgBox_FightResult:
                // win and winType are used only by the fight-result box.
                msgBox.GetComponent<MsgBox_FightResult>().InitWithFormat(content1, content2, okCallBack, cancelCallBack, win, winType);
                break;
            case MsgBoxType.Home_NormalInfo:
                msgBox.GetComponent<Home_NormalInfo>().InitWithFormat(content1, okCallBack);
                break;
            default:
                break;
        }

        return msgBox;
    }

    /// <summary>
    /// Only MsgBox_HomeTimer and MsgBox_HomeReceive are initialised here; any other type is created
    /// and placed but its InitWithFormat is never called.
    /// </summary>
    public static GameObject Show(Vector3 pos, MsgBoxType type, string[] content1, MsgBoxBase.MsgBoxConfirmDelegate okCallBack = null, string[] content2 = null)
    {
        GameObject oldMsgBox = GameObject.Find("MsgBox");
        if (oldMsgBox != null)
        {
            Destroy(oldMsgBox.transform.parent != null ? oldMsgBox.transform.parent.gameObject : oldMsgBox);
        }

        GameObject msgBox = Instantiate(Resources.Load("prefab/MsgBox/" + type)) as GameObject;

        msgBox.name = "MsgBox";
        // There is no wrapper or resize here, so pos is the box's position in scene space, and the
        // next Show destroys this box directly.
        msgBox.transform.localPosition = pos;
        switch (type)
        {
            case MsgBoxType.MsgBox_HomeTimer:
                msgBox.GetComponent<MsgBox_HomeTimer>().InitWithFormat(content1, content2, okCallBack);
                break;
            case MsgBoxType.MsgBox_HomeReceive:
                msgBox.GetComponent<MsgBox_HomeReceive>().InitWithFormat(content1, content2, okCallBack);
                break;
            default:
                break;
        }


        return msgBox;
    }
}
