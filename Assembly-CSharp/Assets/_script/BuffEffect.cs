/*
 * Pulses its object by toggling local scale between 1.1 and 1 every 0.2 seconds, starting 0.1
 * seconds after Start.
 */
using UnityEngine;

public class BuffEffect : BasePrefab {
	bool bScale = false;
	// Use this for initialization
	void Start () 
	{		
		InvokeRepeating("Scale", 0.1f, 0.2f);
	}
	
	void Scale() 
	{
		bScale = !bScale;
		
		if (bScale) {
			gameObject.transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
		} else {
			gameObject.transform.localScale = Vector3.one;
		}
	}
}
