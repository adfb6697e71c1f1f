/*
 * Full-screen white overlay whose alpha moves linearly from startAlpha to stopAlpha over
 * changeTime. FadeIn and FadeOut spawn and configure it, and it destroys itself at the end when
 * destroyFinished is set.
 */
using UnityEngine;

public class SpotLight : MonoBehaviour 
{
	void Start () 
	{
		transform.localScale = new Vector3(Screen.width / 4f, Screen.height / 4f, 0);		
		SetColor();
	}
	
	private void SetColor() 
	{
		// E.g. FadeOut with fadeTime 0.4 at curTime 0.1 gives 1 + 0.25*(0-1) = 0.75.
		float a = startAlpha + curTime / changeTime * (stopAlpha - startAlpha);
		renderer.material.color = new Color(1, 1, 1, a);		
	}
	
	private float startAlpha;
	private float stopAlpha = 1;
	private float changeTime = 0.2f;
	private bool destroyFinished = false;
	private float curTime;
	void Update () 
	{
		curTime += Time.deltaTime;
		if (curTime > changeTime) {
			curTime = changeTime;
		}
		
		SetColor();
		
		if (curTime >= changeTime) {
			if (destroyFinished) {
				Destroy(gameObject);
			}
		}
	}
	
	public static void FadeIn(float fadeTime, bool autoDestroy) 
	{
		GameObject go = GameObject.Instantiate(Resources.Load("prefab/Effect/SpotLight")) as GameObject;
		SpotLight light = go.GetComponent<SpotLight>();
		light.startAlpha = 0;
		light.stopAlpha = 1;
		light.changeTime = fadeTime;
		// Without autoDestroy the overlay stays at full alpha after fading in.
		light.destroyFinished = autoDestroy;
	}
	
	public static void FadeOut(float fadeTime) 
	{
		GameObject go = GameObject.Instantiate(Resources.Load("prefab/Effect/SpotLight")) as GameObject;
		SpotLight light = go.GetComponent<SpotLight>();
		light.startAlpha = 1;
		light.stopAlpha = 0;
		light.changeTime = fadeTime;
		light.destroyFinished = true;
	}
}
