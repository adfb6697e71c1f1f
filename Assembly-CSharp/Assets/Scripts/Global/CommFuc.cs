/*
 * Converts the current screen size into scale factors against the reference size in Constant and
 * applies them to a GameObject's local scale. Example: a 1280x720 screen against a 640x480
 * reference gives (2, 1.5).
 */
using UnityEngine;

public class CommFuc 
{
	public static Vector2 GetCurScreenDelta()
	{
		// Multiplying by k and dividing by it again leaves the ratio unchanged apart from float
		// rounding.
		float k=10000;
        Vector2 delta;
        delta.x = Screen.width * k / Constant.ScreenWidth;
        delta.x = delta.x / k ;
		delta.y = Screen.height * k/ Constant.ScreenHeight;
		delta.y = delta.y / k ;		
        return delta;
	}
	/// <summary>
	/// Uniform mode uses the mean of both ratios (2 and 1.5 give 1.75). The second flag applies x
	/// and y separately. Otherwise the x ratio is used on both axes. z is always 1.
	/// </summary>
	public static void ReSizeGameObject(GameObject go,bool scaleUniform=true,bool otherscaleUniform=false)
	{
		if(scaleUniform)
		{
			float deltaxandy = (CommFuc.GetCurScreenDelta().x + CommFuc.GetCurScreenDelta().y)/2;
        	go.transform.localScale = new Vector3(deltaxandy,deltaxandy,1);
        }
		else 
		if(otherscaleUniform)//同一单独的缩放策略
		{
			go.transform.localScale = new Vector3(CommFuc.GetCurScreenDelta().x, CommFuc.GetCurScreenDelta().y, 1);
		}
		else
		{
			go.transform.localScale = new Vector3(CommFuc.GetCurScreenDelta().x, CommFuc.GetCurScreenDelta().x, 1);
		}	
	}
}
