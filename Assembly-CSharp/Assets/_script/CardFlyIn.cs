using UnityEngine;

public class CardFlyIn : BaseEffect {
	public Vector3 targetPos;
	private float spd = 2400;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		transform.localPosition = Vector3.MoveTowards(transform.localPosition, targetPos, Time.deltaTime * spd);
		// Moves at 2400 units/s; arrival removes only this component, not the object.
		if (transform.localPosition == targetPos)
			Destroy(this);
	}
}
