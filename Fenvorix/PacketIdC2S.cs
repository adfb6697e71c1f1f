/*
 * Numbers the client-to-server packet kinds from 100, with Invalid as 100. SetRoleInfo is 101, and
 * each later entry rises by one.
 */
namespace Fenvorix
{
	public enum PacketIdC2S
	{
		Invalid = 100,
		SetRoleInfo,
		Charge,
		ChipIn,
		Follow,
		GiveUp,
		ChangeCards,
		ShowCards,
		ShowResultFinished,
		GetCastleProduct,
		UpgradeCastle,
		BuyTool,
		UseTool,
		UpgradeRank,	// 连续赢牌升级
		Gold2Money,
		Emotion,
		TopList,
		GetBaseAlms,
		GetSelfPos,
		RankThisApp,
		GetQuestAward,
		FinishTutorial,
		GetGift,
	}
}
