using UnityEngine;

public class AfficheDlg : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	public static void Show() 
	{
		// Hide first so repeated Show calls leave only one object named Affiche.
		Hide();
		GameObject go = GameObject.Instantiate(Resources.Load("SystemInfo/Affiche")) as GameObject;
		go.name = "Affiche";
	}
	
	public static void Hide() 
	{
		GameObject go = GameObject.Find("Affiche");
		if (go != null) 
		{
			Destroy(go);
		}
	}
}
