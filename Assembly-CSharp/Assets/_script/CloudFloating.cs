/*
 * Drifts a cloud with a random animation from past the left screen edge to the right at 25 units
 * per second, at a random height within the middle two thirds, and destroys it once it is past the
 * right edge.
 */
using System;
using UnityEngine;

public class CloudFloating : BaseEffect {
	
	void Start () 
	{
		PackedSprite ps = GetComponent<PackedSprite>();
		ps.RenderCamera = GameObject.Find("2D_Main Camera").camera;
		ps.PlayAnim(UnityEngine.Random.Range(0, 5));
		
		transform.localPosition = new Vector3(-(Screen.width + 512) / 2, UnityEngine.Random.Range(-Screen.height / 3, Screen.height / 3), 3);
	}
	
	float moveSpd = 25;
	void Update () 
	{
		transform.localPosition += new Vector3(moveSpd * Time.deltaTime, 0, 0);
		if (transform.localPosition.x > (Screen.width + 512) / 2) {
			Destroy(gameObject);
		}
	}
}
