/*
 * Lists the kinds of bulletin, with Invalid at 0 and maxId after the last kind.
 */
namespace Fenvorix
{
	public enum BulletinId
	{
		Invalid,

		UpgradeCastle,
		UpgradeRank,

		FullWin3,	// 永不满足
		FullWin4,	// 永不满足

		LuckyGold,
		LuckMoney,
		WinWithFour,
		WinWithStraight,
		GainAward,
		maxId,
	}
}
