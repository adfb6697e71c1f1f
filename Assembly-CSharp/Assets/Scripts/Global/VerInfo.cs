/*
 * Shows the client version and the stored user id on child GUIText objects. The id label is hidden
 * when no positive id has been saved.
 */
using UnityEngine;
using FenvorixClient;

public class VerInfo : MonoBehaviour {

	void Start () {
		transform.Find("Ver").gameObject.guiText.text = "Ver " + Li.OnlineGame.Comm.version;
		
		// 0 is the default when OnUserInfo has never stored an id.
		int userId = PlayerPrefs.GetInt("UserId", 0);
		if(userId<=0)
		{
		    transform.Find("UserId").gameObject.guiText.enabled = false;
		}else
		{
		    transform.Find("UserId").gameObject.guiText.text = "ID " + userId;
		}
	}
}
