/*
 * Base for home-screen forms, with at most one form tracked at a time in the static curForm.
 * LoadForm creates the prefab named after the enum value under a new wrapper object, resizes it
 * and sets up its panel. It returns false if that form is already current. DestroyForm dismisses
 * the panel, destroys the wrapper after 0.5 s, clears curForm and shows the banner again.
 */
using UnityEngine;

public class HomeForms : BasePrefab {
	
	protected static HomeForm curForm = HomeForm.Null;
	protected UIPanel formPanel;
	
	public void InitPanel()
	{
		formPanel = gameObject.GetComponent<UIPanel>();
	}
	
	public static HomeForm GetCurForm()
	{
		return curForm;
	}
	
	public static bool LoadForm(HomeForm loadForm)
	{
		bool bFlag = false;
		if(loadForm!=curForm)
		{	
			curForm = loadForm;
			GameObject obj = GameObject.Instantiate(Resources.Load("prefab/forms/"+curForm.ToString())) as GameObject;
			obj.transform.localPosition = 10*Vector3.back;
			// This wrapper is the transform.parent that DestroyForm destroys.
			GameObject parent = new GameObject();
			obj.transform.parent = parent.transform;
			
			CommFuc.ReSizeGameObject(parent);
			obj.GetComponent<HomeForms>().InitPanel();
			
			obj.name = loadForm.ToString();
			bFlag = true;
		}
		return bFlag;
	}
	
	protected void DestroyForm()
	{
		formPanel.Dismiss();
		GameObject.Destroy(transform.parent.gameObject,0.5f);
		// Cleared right away, so another form can load before the old one is gone.
		curForm = HomeForm.Null;
		UIHome.instance.ShowBanner(true);
	}
}
