/*
 * State machine for a coin shower under the object named GoldPlane. Drop spawns coins each frame
 * until num exist, and Delay waits one second. Collect hands coins to GoldFly and destroys each a
 * second later until none remain. Done waits one more second, sends WinEffectDone to UIFight and
 * removes the component.
 */
using System.Collections.Generic;
using UnityEngine;

public class WinEffect : BaseEffect {
	public int num;
	GameObject goldPlane = null;
	private List<GameObject> goldGO = new List<GameObject>();
	private Vector3 goldScale = new Vector3(0.05f, 0.05f, 0.05f);
	enum EffState {
		Drop = 0,
		Delay = 1,		
		Collect = 2,
		Done = 3
	}
	private EffState curState;
	private float stateTime;
	// Use this for initialization
	void Start () {
		goldPlane = GameObject.Find("GoldPlane");
	}
	
	void DropGold() {
		if (goldGO.Count < num) {
		// Up to num/60 coins per frame, at least one, e.g. num 150 spawns 2 per frame. The
		// horizontal spread of ±num*0.03 narrows by 0.03 for each i.
		int summonNum = num / 60;
		if (summonNum < 1) {
			summonNum = 1;
		}
		for (int i = 0; i < summonNum; ++i) {
			GameObject go = InstanceObject("prefab/gold");
			go.name = "Gold";
			go.transform.parent = goldPlane.transform;
			go.transform.localPosition = new Vector3(Random.Range(-num * 0.03f + i * 0.03f, num * 0.03f - i * 0.03f), 7, 0);
			go.transform.localEulerAngles = new Vector3(Random.Range(0, 360), Random.Range(0, 360), Random.Range(0, 360));
			go.transform.localScale = goldScale;
			
			// New coins go to the front, so FlyGold, which takes index 0, sends the newest first.
			goldGO.Insert(0, go);
			
			if (goldGO.Count >= num) {
				break;
			}
		}
		
		Utility.audioPlayer.PlaySnd("sound/down");
			
		}
	}
	
	void FlyGold() {
		// Uses the same per-frame rate as dropping, so collection takes about as many frames as
		// the drop.
		int sendNum = num / 60;
		if (sendNum < 1) {
			sendNum = 1;
		}
		for (int i = 0; i < sendNum; ++i) {
			if (goldGO.Count > 0) {
				GameObject go = goldGO[0];
				goldGO.RemoveAt(0);
				go.AddComponent("GoldFly");
				Destroy(go, 1);
			}
		}
	}
	
	void ChangeStateTo(EffState s) {
		curState = s;
		stateTime = 0;
	}
	
	// Update is called once per frame
	void Update () {
		stateTime += Time.deltaTime;
		
		if (curState == EffState.Drop) 
		{	
			DropGold();
			if (goldGO.Count >= num) {
				ChangeStateTo(EffState.Delay);
			}
			
		} else if (curState == EffState.Delay) 
		{	
			if (stateTime > 1) {
				ChangeStateTo(EffState.Collect);
			}
		} else if (curState == EffState.Collect) {
			
			FlyGold();
			if (goldGO.Count <= 0) {
				Utility.Log("Gold collected.");
				ChangeStateTo(EffState.Done);
			}
			
		} else if (curState == EffState.Done) 
		{
			if (stateTime > 1) {
				Utility.Log("WinEffect Done");
				Utility.SendMsgTo("UIFight", "WinEffectDone");
				Destroy(this);
			}
		}
	}
}
