/*
 * Hidden debug controls. Five quick taps in one corner show Reset and Cancel buttons. Five quick
 * taps in the other corner toggle the static bGodMode flag. While that flag is set, a label shows
 * the fight screen's win-rate text. Reset erases all PlayerPrefs and makes a new device UUID.
 */
using UnityEngine;

public class ResetGameSaveData : MonoBehaviour {
	
    int btnWidth = 100;
    /// <summary>
    /// Static, so the toggle lasts across scenes and instances.
    /// </summary>
    public static bool bGodMode = false;
	float lastMouseDown = 0;
	int clickTimes = 0;
	bool showClearBtn = false;
	Rect rcClick, rcGod;

	// Use this for initialization
	void Start () {
		btnWidth = Screen.width / 8;
		// Input.mousePosition counts from the bottom-left, so rcClick is the bottom-right square
		// and rcGod the top-right, each one eighth of the screen width.
		rcClick = new Rect(Screen.width - btnWidth, 0, btnWidth, btnWidth);
		rcGod = new Rect(Screen.width - btnWidth, Screen.height - btnWidth, btnWidth, btnWidth);
	}
	
	// Update is called once per frame
	void Update () {
		CheckHideButton();
	}
	
	void CheckHideButton()
	{
		lastMouseDown += Time.deltaTime;
		// More than half a second since the last corner tap clears the count, so five taps must
		// each follow the one before within 0.5 s.
		if(lastMouseDown > 0.5f){
			clickTimes = 0;
		}
		if(Input.GetMouseButtonDown(0)){
			if(rcClick.Contains(Input.mousePosition)){
				lastMouseDown = 0;
				clickTimes ++;
				if(clickTimes >= 5){
					showClearBtn = true;
				}
			}
			else if(rcGod.Contains(Input.mousePosition)){
				lastMouseDown = 0;
				clickTimes ++;
				// Both corners share clickTimes, so taps in either corner add to the same count.
				if(clickTimes >= 5){
					bGodMode = !bGodMode;
					clickTimes = 0;
				}
			}else {
				// A tap anywhere else restarts the count.
				clickTimes = 0;
			}
		}
	}
	
	void OnGUI() {
	    if(showClearBtn){
	        // Centers a Reset button two cells wide; Cancel sits one and a half cells below it.
	        int x = (Screen.width - btnWidth * 2) / 2;
	        int y = (Screen.height - btnWidth) / 2;
	        if (GUI.Button(new Rect(x, y, btnWidth * 2, btnWidth), "Reset")){
	    	    showClearBtn = false;
                PlayerPrefs.DeleteAll();
                PlayerPrefs.Save();
                // With a fresh UUID, the next successful version check in UnityGameView registers
                // under the new identity.
                DeviceUUID.NewUUID();
            }
	        if (GUI.Button(new Rect(x, y + btnWidth * 3 / 2 , btnWidth, btnWidth), "Cancel")){
	    	    showClearBtn = false;
	    	}
        }
        if (bGodMode)
        {
            GUI.Label(new Rect(0, Screen.height / 2, 160, 40), UIFight.myWinRateInThisGame);
        }
    }
}
