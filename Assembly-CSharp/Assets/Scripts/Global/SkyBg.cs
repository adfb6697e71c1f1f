/*
 * Scrolls two sky sprites right at 10 units per second; Start places the second one 2047 units
 * left of the first.
 */
using UnityEngine;

public class SkyBg : UIBase {

	public SimpleSprite[] sky;

	private Vector3 space = new Vector3(2047f , 0, 0);

	private float moveSpd = 10f;

	void Start () {
		sky[1].transform.position = sky[0].transform.position - space;
	}

	void MoveSky(float xDelta) {
		for (int i = 0; i < 2; i++) {
			sky[i].transform.position += new Vector3(xDelta, 0, 0);
		}
		// Once the left sprite has moved past x 0, the right one jumps 2047 to its left, so the
		// pair wraps forever.
		if (sky[0].transform.position.x < sky[1].transform.position.x) {
			if (sky[0].transform.position.x > 0) {
				sky[1].transform.position = sky[0].transform.position - space;
			}
		} else {
			if (sky[1].transform.position.x > 0) {
				sky[0].transform.position = sky[1].transform.position - space;
			}
		}
	}

	void Update () {
		MoveSky(Time.deltaTime * moveSpd);
	}
}
