/*
 * Tutorial hand that shows how to drag a tool. ShowFigerTo creates a "figer" object only if none
 * exists, and places it 50 units below the given child. InitWithInfo reparents the child under the
 * hand so the two move together toward the target. On each arrival the child goes back to its
 * original parent at dragBtnPos[toolID], and the hand and child restart from the start point.
 * After five passes it destroys itself. A press on its screen-wide collider ends it early, and
 * DestroySelf puts the child back.
 */
using UnityEngine;
using Fenvorix;

public class FigerHelp : BasePrefab {
	
	PackedSprite ps;
	int toolID;
	GameObject child;
	
	GameObject childInitFather;
	Vector3 childInitLoPos;
	Vector3 target;
	int count;
	
	public static GameObject ShowFigerTo(int toolID, GameObject child, Vector3 target){
		// Returns null and does nothing when a hand already exists.
		if(null == GameObject.Find("figer")){
			GameObject go = GameObject.Instantiate(Resources.Load("prefab/Object/figer")) as GameObject;
			go.name = "figer";
			Vector3 pos = child.transform.position - new Vector3(0,50,0);
			pos.z = -40;
			go.transform.position = pos;
			go.GetComponent<FigerHelp>().InitWithInfo(toolID, child,target);
			return go;
		}
		return null;
	}
	
	public void InitWithInfo(int toolID, GameObject child, Vector3 pos){
		this.toolID = toolID;
		this.child = child;
		this.target = pos ;
		ps = gameObject.GetComponent<PackedSprite>();
		// Saves the original parent and local position so the child can be restored.
		childInitLoPos = child.transform.localPosition;
		childInitFather = child.transform.parent.gameObject;
		child.transform.parent = gameObject.transform;
		
		
		Vector3 chPos = child.transform.localPosition;
		// Sets the child to local z 1 so it sits on a separate layer from the hand sprite.
		chPos.z = 1;
		child.transform.localPosition = chPos;
		
		Invoke("PlayClick",0.5f);
		InvokeRepeating("MoveToTarget",0.5f,0.03f);
		
		// A 3000x3000 collider at z -10 catches a press almost anywhere on screen.
		BoxCollider bc = gameObject.AddComponent<BoxCollider>();
		bc.center = new Vector3(0,0,-10);
		bc.size = new Vector3(3000,3000,0);
		UIManager.instance.AddNonUIHitDelegate(new UIManager.PointerInfoDelegate(OnCloseFigerHelp));
	}
	
	void OnCloseFigerHelp(POINTER_INFO ptr){
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
		{
			if(ptr.hitInfo.collider.name == gameObject.name )
			{
				DestroySelf();
			}	
		}
	}
	
	void PlayClick(){
		ps.PlayAnim(1);
	}
	
	void MoveToTarget(){
		if(gameObject.transform.position != target){
			// Moves 20 units per 0.03 s tick.
			gameObject.transform.position = Vector3.MoveTowards(gameObject.transform.position,target,20);
		}else{
			count ++;
			CancelInvoke("MoveToTarget");
			ps.PlayAnim(0);
			// count reaches 5 on the fifth arrival, which ends the demo.
			if(count < 5){
				Invoke("PlayClick",0.5f);
				RefreshChildPos();
				// Restarts 50 units below the child's original spot, rebuilt from the saved parent
				// and local position.
				Vector3 pos = childInitFather.transform.position + childInitLoPos - new Vector3(0,50,0);
				pos.z = -40;
				gameObject.transform.position = pos;
				child.transform.parent = gameObject.transform;
				
				
				Vector3 chPos = child.transform.localPosition;
				chPos.z = 1;
				child.transform.localPosition = chPos;
				
				InvokeRepeating("MoveToTarget",0.5f,0.03f);
			}else{
				Invoke("DestroySelf",0.5f);
			}
		}
	}
	
	void DestroySelf(){
		CancelInvoke("MoveToTarget");
		RefreshChildPos();
		Destroy(gameObject);
	}
	
	void RefreshChildPos(){
		child.transform.parent = childInitFather.transform;
		// The child goes to the tool's button slot, not to its saved local position.
		child.transform.position = UIFight.instance.dragBtnPos[toolID];
	}
	
	void OnDestroy(){
		if(UIManager.Exists())
			UIManager.instance.RemoveNonUIHitDelegate(new UIManager.PointerInfoDelegate(OnCloseFigerHelp));
	}
}
