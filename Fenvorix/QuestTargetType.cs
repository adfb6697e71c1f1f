namespace Fenvorix
{
	// !!! 类似这样的定义请不要随意改动原有的定义，否则会造成数据存储错误
	public enum QuestTargetType
	{
		Invalid,
		CastleLevel,		// 城堡等级
		Rank,				// 头衔
		WinTimes,			// 牌局胜利多少局
		FinishTutorial,		// 完成新手指导
		Item0,				// 使用查看技能
		Item1,				// 使用藏牌技能
		Item2,				// 使用换牌技能
		Item3,				// 使用改名技能
		InToplist0,			// 在金币列表等级
		InToplist1,			// 在钱列表等级
		Money,				// 拥有钱
		Gold,				// 拥有金币

		WinWithStraightFlush,	// 以同花顺赢
		WinWithFour,			// 以炸弹赢
		WinWithBoat,			// 以葫芦赢
		WinWithFlush,			// 以同花赢
		WinWithStraight,		// 以同顺赢
		WinWithThree,			// 以三张赢
		ComboWin,				// 连续赢
		/// <summary>
		/// maxType is 20, one past ComboWin; add new targets just above it, never between existing
		/// ones.
		/// </summary>
		maxType,
	}
}
