/*
 * Spawns a speech-bubble prefab at a world position, sets its text, toggles its arrow and shows
 * one background chosen by index. Awake points the listed frame sprites at the 2D main camera, and
 * this happens before Show applies the text.
 */
using UnityEngine;

public class BubbleTips : BasePrefab {
	public GameObject goArrow;
	public SpriteText stWord;
	public GameObject[] goBg;	
	public PackedSprite[] psFrameNeed2ChangeCamera;
	
	public static GameObject Show(Vector3 pos, string str, bool showArrow = true, int bgType = 0) {
		GameObject go = GameObject.Instantiate(Resources.Load("prefab/MsgBox/other/BubbleTips")) as GameObject;
		CommFuc.ReSizeGameObject(go, false, false);
		go.name = "bubble";
		go.transform.position = pos;
		
		BubbleTips bt = go.GetComponent<BubbleTips>();
		bt.SetText(str, showArrow, bgType);
		
		return go;
	}
	
	public void SetText(string str, bool showArrow, int bgType) {
		stWord.Text = str;		
		goArrow.gameObject.SetActiveRecursively(showArrow);		
		
		for (int i = 0; i < goBg.Length; ++i) {
			// Only the child at index bgType stays active; an out-of-range bgType hides every
			// background.
			goBg[i].SetActiveRecursively(i == bgType);
		}		
	}
	
	void Awake() 
	{		
		GameObject go = GameObject.Find("2D_Main Camera");
		if (go != null) 
		{
			Camera cam = go.GetComponent<Camera>();
			for (int i = 0; i < psFrameNeed2ChangeCamera.Length; ++i) {
				PackedSprite ps = psFrameNeed2ChangeCamera[i];
				ps.renderCamera = cam;
			}			
		}
	}
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
