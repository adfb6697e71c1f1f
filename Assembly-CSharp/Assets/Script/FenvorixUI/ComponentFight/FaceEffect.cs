/*
 * Shows a short-lived emotion bubble for one of two seats. Show replaces any bubble that seat
 * already has, puts a new face prefab at the lower left (down) or upper right, plays the chosen
 * animation and destroys it after 3 seconds. For the upper seat, ChangeFrame2Up turns the frame
 * around.
 */
using UnityEngine;

public class FaceEffect : BasePrefab{
	public PackedSprite frame;
	
	// Use this for initialization
	void Awake () {
		// The frame stays hidden until ChangeFrame2Up shows it.
		frame.gameObject.SetActiveRecursively(false);
	}
	
	public static void Show(int idx, bool down = true){
			
		// The seat-specific name lets a later call find and replace this bubble.
		string goName = down ? "Emotion1" : "Emotion2";
		GameObject go = GameObject.Find(goName);
		if(go != null)
			Destroy(go);
		
		go = GameObject.Instantiate(Resources.Load("prefab/Object/face")) as GameObject;		
		CommFuc.ReSizeGameObject(go);
		float z = down ? -1 : 1;
		go.transform.position = new Vector3(z*190*CommFuc.GetCurScreenDelta().x,z*110*CommFuc.GetCurScreenDelta().y, -35);
		go.GetComponent<FaceEffect>().ChangeFrame2Up(down);
		go.name = goName;
		PackedSprite ps = go.GetComponent<PackedSprite>();
		ps.PlayAnim(idx);
		
		Destroy(go,3);
	}
	
	private void ChangeFrame2Up(bool down){
		frame.gameObject.SetActiveRecursively(true);
		if(!down) {
			frame.transform.localEulerAngles = new Vector3(0,0,180);
			frame.transform.localPosition += new Vector3(60,70,0);
		}
	}
}
