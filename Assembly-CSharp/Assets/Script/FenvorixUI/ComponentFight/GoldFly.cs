/*
 * Flies a coin in two legs while it tumbles. It heads for midPos until half the estimated time has
 * passed, then for targetPos, at moveSpd units per second. halfTime comes from the straight
 * distance to the target at Start.
 */
using UnityEngine;

public class GoldFly : BasePrefab {
	
	public Vector3	targetPos = new Vector3(-4.25f,-2,0);
	public Vector3 	midPos;
	
	public float 	moveSpd = 80;
	float		   	halfTime;
	float		   	curTime;
	
	Vector3		   	rotSpd;
	
	// Use this for initialization
	void Start () {
		halfTime = Vector3.Distance(targetPos,transform.localPosition)/moveSpd/2;
		// The integer Range excludes its maximum, so spin about y, for example, runs at 180 to 358
		// degrees per second.
		rotSpd = 2*new Vector3(Random.Range(90,180),Random.Range(30,60),Random.Range(60,90));
	}
	
	// Update is called once per frame
	void Update () {
		curTime += Time.deltaTime;
		gameObject.transform.localPosition =  Vector3.MoveTowards(gameObject.transform.localPosition,curTime > halfTime ? targetPos : midPos,moveSpd*Time.deltaTime);
		
		transform.Rotate(Vector3.up,Time.deltaTime*rotSpd.x);
		transform.Rotate(Vector3.right,Time.deltaTime*rotSpd.y);
		transform.Rotate(Vector3.forward,Time.deltaTime*rotSpd.z);
	}
}
