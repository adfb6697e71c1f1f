/*
 * Holds shared manager instances and static helpers for quests, messages to named objects,
 * editor-only logging and memory release.
 */
using UnityEngine;
using System;
using Fenvorix;
public class Utility : ScriptableObject {

	public static SoundMgr audioPlayer = new SoundMgr();
	public static TextureMgr textureMgr = new TextureMgr();
	public static TextMgr textMgr = new TextMgr();
	public static ObjectMgr objectMgr = new ObjectMgr();

	//普通引导Id转换任务Id
	public static QuestInfo GetQuestWithId(int id) {
		// Reads keys 1 to Count in order, so it expects dictQuest keys to run contiguously from 1;
		// it returns null when no quest has the id.
		for (int i = 0; i < StaticData.dictQuest.Count; i++) {
			QuestInfo qi = StaticData.dictQuest[i + 1];
			if (qi.id == id) {
				return StaticData.dictQuest[i + 1];
			}
		}
		return null;
	}
	
	//sendMsgTo方法
	public static bool SendMsgTo(string goName, string msg) {
		return SendMsgTo(goName, msg, null);
	}
	/// <summary>
	/// Returns true whenever the named object exists, even if no component handles msg, because the
	/// send does not require a receiver.
	/// </summary>
	public static bool SendMsgTo(string goName, string msg, System.Object param) {
		GameObject go = GameObject.Find(goName);
		if (go != null) {
			go.SendMessage(msg, param, SendMessageOptions.DontRequireReceiver);
			return true;
		}

		return false;
	}
	
	public static void Log(string message) {
		// Log, LogWarning and LogError only print when running in the Windows editor.
		if (Application.platform == RuntimePlatform.WindowsEditor) {
			Debug.Log(message);
		}
	}
	
	public static void LogWarning(string message) {
		if (Application.platform == RuntimePlatform.WindowsEditor) {
			Debug.LogWarning(message);
		}
	}
	
	public static void LogError(string message) {
		if (Application.platform == RuntimePlatform.WindowsEditor) {
			Debug.LogError(message);
		}
	}
	
	public static void ReleaseMemory() {
		Resources.UnloadUnusedAssets ();
		GC.Collect ();
	}
	
}
