/*
 * Sets the orthographic camera's half height to half the screen height in pixels, so one world
 * unit covers one pixel.
 */
using UnityEngine;

public class CamSize :UIBase{

	void Awake () {
		transform.gameObject.GetComponent<Camera>().orthographicSize = Screen.height/2;
	}
}
