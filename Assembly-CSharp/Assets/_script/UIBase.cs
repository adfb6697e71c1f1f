/*
 * Records the requested scene and loads the level named by that Scene value's text.
 */
using UnityEngine;

public class UIBase : MonoBehaviour 
{
	private static Scene curScene = default(Scene);
	protected bool LoadScene(Scene loadScene) {
		bool ret = false;

		curScene = loadScene;
		Application.LoadLevel(curScene.ToString());
		
		return ret;
	}
}
