/*
 * Shows a floating damage number above a monster. ShowHurtNum creates at most one "HurtEffect"
 * child per parent, 1.5 units above the parent. InitWithFormat puts "-" in front of the text and
 * starts the rise. After a 0.1 s delay, UpFly runs every 0.03 s and lifts and enlarges the number
 * while the parent monster is attacking. Once the monster stops attacking, or after 0.4 s, the
 * object is destroyed.
 */
using UnityEngine;

public class HurtEffect : BasePrefab {
	public SpriteText hurtNum;
	
	void Awake() {
		GameObject cam3D = GameObject.Find("3D_Main Camera");
		if(cam3D != null) {
			Camera cam = cam3D.GetComponent<Camera>();
			hurtNum.renderCamera = cam;
		}
	}
	
	void InitWithFormat(string str) {
		hurtNum.Text = "-"+str;
		InvokeRepeating("UpFly", 0.1f, 0.03f);
		Destroy(gameObject ,0.4f);
	}
	
	void UpFly() {
		// UpFly reads the Moster component of the direct parent, so the effect has to stay
		// parented to a monster.
		if(gameObject.transform.parent.gameObject.GetComponent<Moster>().GetCurrentState() == Moster.MosterState.Attack) {
			gameObject.transform.localPosition += new Vector3(0, 0.05f, 0);
			gameObject.transform.localScale += new Vector3(.02f, .02f, .02f);
		} else {
			CancelInvoke("UpFly");

			Destroy(gameObject);
		}
	}
	
	public static GameObject ShowHurtNum(GameObject father, string str) {
		if(!father.transform.Find("HurtEffect")) {
			GameObject go = Instantiate(Resources.Load("prefab/Effect/FightEffect/Monster/HurtEffect")) as GameObject;
			go.transform.parent = father.transform;
			go.name = "HurtEffect";
			go.transform.position = father.transform.position + new Vector3(0, 1.5f, 0);
			go.GetComponent<HurtEffect>().InitWithFormat(str);
			return go;
		}
		return null;
	}	
}
