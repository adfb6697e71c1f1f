/*
 * Streams gold coins between two points. StartEffect sets the endpoints and coin count, and Update
 * then spawns one coin every 1/spd seconds until that count is reached. Each coin flies with
 * GoldFly and is destroyed after flyTime. A timed GoldReached per coin counts arrivals and sends
 * WinEffectDone once all have arrived. Sounds are throttled by cooldowns set from the value
 * PlaySnd returns.
 */
using System;
using Fenvorix;
using UnityEngine;

public class GoldFlyToWiner : BaseEffect {
	public bool bWin;
	
	private Vector3 posFrom;
	private Vector3 posTo;
	private int maxNum;
	private int summonSpd;
	private int reachedCount;
	private int summonCount;
	private GameObject prefabGold;
	private float curTime;
	private float summonSnd;
	private float receiveSnd;
	
	private float flySpd = 8;
	private float flyTime = 1f;
	
	public void StartEffect(Vector3 posStart, Vector3 posTarget, int num, int spd) {
		posFrom = posStart;
		posTo = posTarget;
		// Coin count scales with both inputs, e.g. num 64 and spd 20 give 64*20/32 = 40 coins; a
		// result below one becomes one.
		maxNum = num * spd / 32;
		if (maxNum < 1) {
			maxNum = 1;
		}
		summonSpd = spd;	
		// Straight-line travel time at flySpd, used both to destroy each coin and to time its
		// arrival.
		flyTime = Vector3.Distance(posFrom, posTo) / flySpd;
		
		reachedCount = 0;
		summonCount = 0;
		prefabGold = Resources.Load("prefab/Object/WinGold") as GameObject;
	}
	
	void Start () {
	}
	
	void SummonGold() 
	{
		GameObject go = GameObject.Instantiate(prefabGold, 
		                                       posFrom + new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f), 0), 
		                                       Quaternion.identity) as GameObject;
		go.transform.localScale = new Vector3(0.05f, 0.05f, 0.05f);
		go.transform.eulerAngles = new Vector3(-90, 0, 0);
		
		GoldFly fly = go.AddComponent("GoldFly") as GoldFly;
		fly.targetPos = posTo;
		fly.midPos = posTo + new Vector3(UnityEngine.Random.Range(-3f, 3f), UnityEngine.Random.Range(-3f, 3f), 0);
		fly.moveSpd = flySpd;	//8
		
		++summonCount;
		Destroy(go, flyTime);
		
		Invoke("GoldReached", flyTime);
	}
	
	// Update is called once per frame
	void Update () 
	{
		summonSnd -= Time.deltaTime;
		receiveSnd -= Time.deltaTime;
		curTime += Time.deltaTime;
		// Until StartEffect sets summonSpd, 1f/0 is infinity, so nothing spawns.
		if (curTime >= 1f / summonSpd) 
		{
			curTime = 0;
			if (summonCount < maxNum) {
				//播放无规则音效
				if (summonSnd <= 0) {
					summonSnd = Utility.audioPlayer.PlaySnd("sound/down");
				}
				SummonGold();
			}
		}		
		
		if (Application.isEditor && Input.GetKeyDown("g")) {
			StartEffect(new Vector3(-2.4f, -16.7f, 20), new Vector3(0.9f, -12f, 20), 64, 20);
		}
	}
	
	void GoldReached() 
	{		
		++reachedCount;
		
		if (receiveSnd <= 0 && bWin) {
			receiveSnd = Utility.audioPlayer.PlaySnd("sound/Dreceive");
		}
		
		if (reachedCount >= maxNum) {
			SendMessage("WinEffectDone", null, SendMessageOptions.DontRequireReceiver);
		}		
	}
}
