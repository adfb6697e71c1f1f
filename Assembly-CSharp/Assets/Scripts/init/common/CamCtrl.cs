/*
 * Makes one orthographic world unit equal one screen pixel by setting the main camera's size to
 * half the screen height. When the screen is larger than Constant.ScreenWidth or ScreenHeight, it
 * adds persistent black bars covering the excess. The size is set again on every level load.
 */
using UnityEngine;

public class CamCtrl : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
		// Integer division; e.g. height 768 gives size 384.
		Camera.main.orthographicSize = Screen.height / 2;

		int widthMax = Constant.ScreenWidth;
		int heightMax = Constant.ScreenHeight;
		//横屏状态-调整camera
		if (Screen.width > widthMax)
		{
			//加入两块长块-围住摄像机看到界面
			//横屏状态-左侧长块
			GameObject template = Resources.Load("prefab/blackFrame") as GameObject;
			GUITexture t = template.GetComponent<GUITexture>();
			// This sets the texture on the loaded template, so each instance made from it shows
			// the black texture.
			t.texture = Resources.Load("black") as Texture;
			GameObject left = Instantiate(template, new Vector3(0,0,0), transform.rotation) as GameObject;
			DontDestroyOnLoad(left);
			// Each bar is half the excess; e.g. width 1280 with a 1024 limit gives 128-pixel bars.
			left.guiTexture.pixelInset = new Rect(0f, 0f, (Screen.width-widthMax)/2, Screen.height);
			//横屏状态-右侧长块
			GameObject right = Instantiate(template, new Vector3(1,0,0), transform.rotation) as GameObject;
			DontDestroyOnLoad(right);
			// The right bar sits at viewport x 1, so a negative inset pulls it back onto the
			// screen.
			right.guiTexture.pixelInset = new Rect(-(Screen.width-widthMax)/2, 0f, (Screen.width-widthMax)/2, Screen.height);
		}
		//竖屏
		if (Screen.height > heightMax)
		{
			//加入两块长块-围住摄像机看到界面
			GameObject template = Resources.Load("prefab/blackFrame") as GameObject;
			GUITexture t = template.GetComponent<GUITexture>();
			t.texture = Resources.Load("black") as Texture;
			//竖屏状态-上侧长块
			GameObject top = Instantiate(template, new Vector3(0,0,0), transform.rotation) as GameObject;
			top.guiTexture.pixelInset = new Rect(0f, 0, Screen.width, (Screen.height-heightMax)/2);
			DontDestroyOnLoad(top);
			//竖屏状态-下侧长块
			GameObject bottom = Instantiate(template, new Vector3(0,1,0), transform.rotation) as GameObject;
			bottom.guiTexture.pixelInset = new Rect(0f, -(Screen.height-heightMax)/2, Screen.width, (Screen.height-heightMax)/2);
			DontDestroyOnLoad(bottom);
		}
	}

	/// <summary>
	/// The bars survive scene changes, but the newly loaded scene's camera needs its size set
	/// again.
	/// </summary>
	void OnLevelWasLoaded(int lv)
	{
		Utility.Log("Screen.height = "+Screen.height);
		Camera.main.orthographicSize = Screen.height / 2;
	}
}
