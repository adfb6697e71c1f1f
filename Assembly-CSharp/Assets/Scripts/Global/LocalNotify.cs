/*
 * On iOS only, schedules a native local notification when the app is paused and cancels it on
 * resume. Both calls use the same tag, so the cancel matches the scheduled one.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class LocalNotify : MonoBehaviour {
	
	private string notifyMsg;
	
	[DllImport("__Internal")] static extern void NotifyDelay(string msg, int seconds, int tag);
	[DllImport("__Internal")] static extern void CancelNotify(int tag); 

	int m_tag = 1;
	// Use this for initialization
	void Start () {
	}

	void OnApplicationPause(bool bPause)
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer){
            if (bPause)
            {
                if (string.IsNullOrEmpty(notifyMsg))
                {
                    // Falls back to a localized string from the data table the first time, and
                    // keeps it for later pauses.
                    notifyMsg = Data.stringName[(int)(StringName.TipRewardWaiting)];
                }
                // Delay is 2 * 24 * 3600 = 172800 seconds, two days after the pause.
                NotifyDelay(notifyMsg, 2 * 24 * 3600, m_tag);
            }
            else
            {
                CancelNotify(m_tag);
            }
		}
	}
}
