/*
 * Static player settings mirrored into PlayerPrefs. Each setter updates its field and writes its
 * key, and LoadData reads the keys back with defaults.
 */
using UnityEngine;

public class SaveData
{
	public static bool isSoundOn = true;
	public static bool bGetFirstPresent = false;

	public static int bChangeName = -1;
	
	public static void SetSound(bool flag) {
		isSoundOn = flag;
		PlayerPrefs.SetInt("Sound", flag ? 1 : 0);
	}

	public static int sceneTutorialStage = -1;	
	
	public static bool bNewFight = true;
	public static bool bNewHelp = true;
	
	public static void EnterNewFight() {
		bNewFight = false;
		PlayerPrefs.SetInt("NewFight", bNewFight ? 1 : 0);
	}
	
	public static bool Go2NextSceneTutorialStage() {
		bool newStage = false;
		// Stages run -1 (off), then 0, 1, 2. Advancing returns true, e.g. -1→0 or 1→2, while a
		// call at stage 2 resets to -1 and returns false.
		if (sceneTutorialStage < Constant.NumberOfSceneTutorial - 1 || sceneTutorialStage == -1) {
			++sceneTutorialStage;
			newStage = true;
		} else if (sceneTutorialStage == Constant.NumberOfSceneTutorial - 1) {
			sceneTutorialStage = -1;
		}
		
		PlayerPrefs.SetInt("sceneTutorialStage", sceneTutorialStage);
		return newStage;
	}
	
	public static void ChangeName() {
		bChangeName = 1;
		PlayerPrefs.SetInt("InChangeName", bChangeName);
	}
	public static void FinishChangeName() {
		bChangeName = -1;
		PlayerPrefs.SetInt("InChangeName", bChangeName);
	}
	
	public static void LoadData() 
	{
		// The present counts as received only when stored as 0; the default 1 means not yet.
		bGetFirstPresent = (PlayerPrefs.GetInt("GetFirstPresent", 1) == 0);
		isSoundOn = PlayerPrefs.GetInt("Sound", 1) == 1;
		
		sceneTutorialStage = PlayerPrefs.GetInt("sceneTutorialStage", -1);
		bNewFight = PlayerPrefs.GetInt("NewFight", 1) == 1;
		
		bChangeName = PlayerPrefs.GetInt("InChangeName", -1);
	}
}
