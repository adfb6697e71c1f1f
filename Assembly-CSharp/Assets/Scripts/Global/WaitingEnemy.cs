/*
 * Keeps its renderer hidden at first, then from 2.5 s on checks every 0.1 s and shows it only
 * while no MsgBox object exists and the game state is not ShowResult.
 */
using UnityEngine;
using FenvorixClient;
using Fenvorix;

public class WaitingEnemy : UIBase {

	private GameData gameData;
	
	void Start () {
		gameData = GameClientSingleton.Instance().FindComponent("GameData") as GameData;
		InvokeRepeating("CheckVisible", 2.5f, 0.1f);
		GetComponent<Renderer>().enabled = false;
	}

	void CheckVisible() {
		if (GameObject.Find("MsgBox") == null) {
			if (gameData.curState != GameState.ShowResult) {
				GetComponent<Renderer>().enabled = true;
			}else{
				GetComponent<Renderer>().enabled = false;
			}
		}else{
			GetComponent<Renderer>().enabled = false;
		}
	}
}
