/*
 * Popup emotion picker. Awake builds 16 face sprites named "face" plus their index, and Start
 * places the panel and registers a tap handler. A tap on the background closes it. A tap on a face
 * reads the index from its name, sends it through FightComponent, shows it locally at the lower
 * seat and closes the picker. OnDestroy unregisters the handler.
 */
using UnityEngine;
using Li.OnlineGame;
using Fenvorix;
using FenvorixClient;

public class FaceFrame : BasePrefab{
	FenvorixClient.FightComponent fc;
	
	PackedSprite[] face = new PackedSprite[16];
	
	// Use this for initialization
	void Awake () {
		fc = GameClientSingleton.Instance().FindComponent("FightComponent") as FightComponent;
		gameObject.GetComponent<UIPanel>().BringIn();
		
		for(int i = 0 ;i < face.Length;i++){
			GameObject go = GameObject.Instantiate(Resources.Load("prefab/Object/face")) as GameObject;				
			face[i] = go.GetComponent<PackedSprite>();
			face[i].gameObject.transform.parent = gameObject.transform;
			face[i].gameObject.name = "face" + i;		
			// Frame 0 of animation i, paused, so each cell shows a still image of face i.
			face[i].PlayAnim(i,0);
			face[i].PauseAnim();
			// Lays cell i out in a grid anchored at (-105,125,-1).
			face[i].transform.localPosition = Utility.objectMgr.GetPosition(PosLayout.Horizontal,new Vector3(-105,125,-1),i,4,70,-65);
		}
	}
	
	// Use this for initialization
	void Start () {
		CommFuc.ReSizeGameObject(gameObject);
		gameObject.transform.position = new Vector3(165*CommFuc.GetCurScreenDelta().x, -100*CommFuc.GetCurScreenDelta().y,-40);
		UIManager.instance.AddNonUIHitDelegate(new UIManager.PointerInfoDelegate(OnCloseFaceFrame));
	}

	void OnCloseFaceFrame(POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			// A background tap closes the picker without sending anything.
			if(ptr.hitInfo.collider.gameObject.name == "frameFaceBg"){
				Destroy(gameObject);
			}
			else if(ptr.hitInfo.collider.gameObject.name.Contains("face")){
				// Example: a hit on "face12" becomes index 12.
				int faceIndex = System.Convert.ToInt32(ptr.hitInfo.collider.gameObject.name.Replace("face", string.Empty));
				fc.SendEmotion(faceIndex);
                FaceEffect.Show(faceIndex, true);
				Destroy(gameObject);	
			}
		}
	}
	
	void OnDestroy()
	{
		// The manager may already be gone during shutdown.
		if(UIManager.instance)
		UIManager.instance.RemoveNonUIHitDelegate(new UIManager.PointerInfoDelegate(OnCloseFaceFrame));
	}
	
	public static void Show(){
		Object.Instantiate(Resources.Load("prefab/Object/faceframe"));
	}
}
