/*
 * Countdown display for the player or the enemy, one of each at a time, placed at opposite screen
 * offsets scaled by the current screen delta. A repeating call once a second shows the remaining
 * seconds and, at zero, runs the callback and destroys the timer.
 */
using UnityEngine;

public class Timer : BasePrefab {

	public delegate void TimeOverDelegate();
	public SpriteText timeTxt;
	int curTime = 15;
	TimeOverDelegate timeOverDo;

	private static Vector3 pos;
	private static int tempHigh;
    /// <summary>
    /// 生成计时器prefab
    /// </summary>
    /// <param name="time">总时间</param>
    /// <param name="self">是为1p生成的时间</param>
    /// <param name="callBack">超时的回调函数</param>
	public static GameObject BeginTimer(int time,bool self = true, TimeOverDelegate callBack = null)
	{		
		// The name keeps one timer per side, and any existing timer for that side is destroyed.
		string name = self ? "timerSelf" : "timerEnemy";
		GameObject goTimer = GameObject.Find(name);
		if(goTimer != null)
		{
			Destroy(goTimer);
		}
		
		GameObject timerObj = Instantiate(Resources.Load("prefab/Object/Timer")) as GameObject;
		timerObj.name = name;
		
		int iDirection = self ? -1 : 1;
		if (iDirection == -1)
		{
            // Screens exactly 800 pixels high use slightly smaller vertical offsets.
            tempHigh = Screen.height == 800 ? -150 : -170;
            pos = new Vector3(iDirection * 270 * CommFuc.GetCurScreenDelta().x, tempHigh * CommFuc.GetCurScreenDelta().y, 0);
		}
		else
		{
            tempHigh = Screen.height == 800 ? 160 : 180;
            pos = new Vector3(iDirection * 270 * CommFuc.GetCurScreenDelta().x, tempHigh * CommFuc.GetCurScreenDelta().y, 0);
		}
		timerObj.transform.localPosition = pos;
		
		Timer timer = timerObj.GetComponent<Timer>();
		timer.timeOverDo = callBack;
		timer.curTime = time;
		timer.InvokeRepeating("UpdateTimer", 0.1f, 1f);
		return timerObj;
	}

	
	void UpdateTimer()
	{
		// With time 3, ticks at about 0.1 s, 1.1 s and 2.1 s show 3, 2 and 1. The tick at about
		// 3.1 s fires the callback and destroys the timer.
		if(curTime != 0)
		{
			timeTxt.Text = curTime.ToString();
			curTime --;
		}
		else
		{
			if(timeOverDo != null)
			{
				timeOverDo();
			}
			Destroy(gameObject);
			CancelInvoke("UpdateTimer");
		}

	}
}
