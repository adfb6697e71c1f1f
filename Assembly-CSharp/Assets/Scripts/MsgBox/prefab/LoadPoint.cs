/*
 * Draws one dot of a 12-dot ring loading indicator. ShowPoint names the dot by its index, places
 * it on a circle of radius 40, and sets its scale to 0.4 + 0.05 × index, so the dots grow in steps
 * around the ring. Action then shrinks each dot by 0.05 every 0.1 s; at 0.4 it snaps back to 1.
 * Stop ends the animation.
 */
using UnityEngine;

public class LoadPoint : BasePrefab {
	
	int r = 40;
	float inter = 17;
	
	public static GameObject ShowPoint(GameObject father, int idx) {
		GameObject go = Instantiate(Resources.Load("prefab/Object/loadPoint")) as GameObject;
		go.transform.parent = father.transform;
		go.name = "LP_" + idx;
		go.transform.localScale = new Vector3(0.4f + 0.05f * idx, 0.4f + 0.05f * idx, 0.4f + 0.05f * idx);
		go.transform.localPosition = go.GetComponent<LoadPoint>().GetPosition(idx);
		return go;
	}
	
	public void Action() {
		InvokeRepeating("UpdateScale", 0f, 0.1f);
	}
	
	public void Stop() {
		CancelInvoke("UpdateScale");
	}
	
	Vector3 GetPosition(int idx) {
		Vector3 pos = Vector3.zero;
		// x comes from steps of 0, 17, 34 and 40, and y is sqrt(r² − x²); for example, index 2
		// gives x 34 and y ≈ 21.1. Indices 4 to 8 take the negative root, so the dots run
		// clockwise: top at index 0, right at 3, bottom at 6 and left at 9.
		switch (idx) {
		case 0:
			pos.x = 0;
			break;
		case 1:
			pos.x = inter;
			break;
		case 2:
			pos.x = 2 * inter;
			break;
		case 3:
			pos.x = r;
			break;
		case 4:
			pos.x = 2 * inter;
			break;
		case 5:
			pos.x = inter;
			break;
		case 6:
			pos.x = 0;
			break;
		case 7:
			pos.x = -inter;
			break;
		case 8:
			pos.x = -2 * inter;
			break;
		case 9:
			pos.x = -r;
			break;
		case 10:
			pos.x = -2 * inter;
			break;
		case 11:
			pos.x = -inter;
			break;
		default:
			break;
		}
		float ry = 0f;
		ry = Mathf.Sqrt(r * r - pos.x * pos.x);
		
		if(idx > 3 && idx < 9) {
			ry = -1 * Mathf.Abs(ry);	
		} else if(idx >= 9) {
			ry = Mathf.Abs(ry);
		}
		pos.y = ry;
		return pos;
	}
	
	void UpdateScale() {
		if(gameObject.transform.localScale == new Vector3(0.4f, 0.4f, 0.4f)) {
			gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
		} else {
			gameObject.transform.localScale -= new Vector3(0.05f, 0.05f, 0.05f);
		}
	}
}
