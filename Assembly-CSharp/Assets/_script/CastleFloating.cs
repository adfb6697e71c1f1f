/*
 * Bobs its object vertically at 4.5 units per second, turning down above y -320 and up below -330.
 * It spawns a cloud prefab after a random first delay of 0 to 9 whole seconds, then every 5 to 9
 * whole seconds.
 */
using System;
using UnityEngine;

public class CastleFloating : BaseEffect {
	private int rangeMin = 5;
	private int rangeMax = 10;
	private bool floating = true;
	private int dir = 1;
	private float spd = 4.5f;
	
	void Start () 
	{
		Invoke ("SummonCloud", UnityEngine.Random.Range(0, rangeMax));
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (floating) {
			transform.position += dir * new Vector3(0, spd * Time.deltaTime, 0);
			
			if (dir == 1) {
				if (transform.position.y > -320) {
					dir = -1;
				}
			}else {
				if (transform.position.y < -330) {
					dir = 1;
				}
			}
		}
		
	}
	
	void SummonCloud() {
		InstanceObject("prefab/Object/prefabCloud");
		Invoke ("SummonCloud", UnityEngine.Random.Range(rangeMin, rangeMax));
	}
}
