/*
 * ScaleFlash attaches this component to play a one-shot pulse. State 1 grows local scale from its
 * original value to maxScale over halfTime, state 2 holds for stopTime, and state 3 shrinks back
 * over halfTime. Scale is then forced to one and the component removes itself.
 */
using UnityEngine;

public class FlashChipIn : BaseEffect {
	private int curState = 0;
	private float halfTime = 0.1f;
	private float stopTime = 0.2f;
	
	private Vector3 oriScale;
	private Vector3 targetScale = new Vector3(3, 3, 1);
	private float curTime;
	
	void Start () 
	{

	}
	
	public static void ScaleFlash(GameObject go, float maxScale, float halfTime, float stopTime) 
	{
    	FlashChipIn flash = go.AddComponent("FlashChipIn") as FlashChipIn;
		flash.halfTime = halfTime;
		flash.stopTime = stopTime;
		flash.oriScale = go.transform.localScale;
		flash.targetScale = new Vector3(maxScale, maxScale, 1);
		flash.curState = 1;
		flash.curTime = 0;
	}
	
	void Update () 
	{
		curTime += Time.deltaTime;
		
		if (curState == 1) {
			
			if (curTime > halfTime) {
				// Clamping makes the last frame land exactly on t = 1, e.g. halfTime 0.1 and
				// curTime 0.12 lerp with 1, not 1.2.
				curTime = halfTime;
			}
			
			transform.localScale = Vector3.Lerp(oriScale, targetScale, curTime / halfTime);
			
			if (curTime >= halfTime) {
				curTime = 0;
				++curState;
			}
			
		} else if (curState == 2) {
			
			if (curTime >= stopTime) {
				++curState;
				curTime = 0;			
			}
			
		} else if (curState == 3) {
			//暂时不要回旧缩放
			if (curTime > halfTime) {
				curTime = halfTime;
			}
			
			transform.localScale = Vector3.Lerp(targetScale, oriScale, curTime / halfTime);
			
			if (curTime >= halfTime) {
				curTime = 0;
				
				curState = 0;			
				gameObject.transform.localScale = Vector3.one;
				
				Destroy(this);
			}
			
		}
	}
}
