/*
 * Opens home-scene forms (castle, gold shop, money shop, quest) and hides the banner. The Delay
 * variants call these by name through Invoke after 0.5 or 1 second.
 */
using UnityEngine;

//场景管理
public class SceneMgr : BaseScene
{
	
	//实时加载城堡，延迟1秒以达到模拟加载界面的正确显示
	private void LoadCastleDelay()
	{
		Invoke("LoadCastle",1.0f);
	}
	
	//实时加载城堡
	private void LoadCastle()
	{
		HomeForms.LoadForm(HomeForm.Castle);
		UIHome.instance.ShowBanner(false);
	}
	

	private void LoadGoldShopDelay()
	{
		Invoke("LoadGoldShop", 0.5f);
	}
	
	private void LoadMoneyShopDelay()
	{
		Invoke("LoadMoneyShop", 0.5f);
	}
	
	
	private void LoadGoldShop()
	{
		LoadShop(0);
	}
	
	
	private void LoadMoneyShop()
	{
		LoadShop(1);
	}
	
	//实时加载商店
	private void LoadShop(int shopId)
	{
		// The page is set before the form loads. Callers pass 0 for gold and 1 for money.
		UIShop.curPage = shopId;
		HomeForms.LoadForm(HomeForm.Shop);
		UIHome.instance.ShowBanner(false);
	
	}
	
	private void LoadQuestDelay()
	{
		Invoke("LoadQuest", 1.0f);
	}
	
	//实时加载任务界面
	private void LoadQuest()
	{
		HomeForms.LoadForm(HomeForm.Quest);
		UIHome.instance.ShowBanner(false);
	}

}
