/*
 * Numbers the server-to-client packet kinds from 1000, with Invalid as 1000 and Version as 1001.
 * This range lies between the client-to-server ids, which start at 100, and the GM ids at 2000.
 */
using System;

namespace Fenvorix
{
	public enum PacketIdS2C
	{
		Invalid = 1000,		// 无效

		Version,
		ChargeRes,
		UserInfo,
		GoldInfo,		// 返回金币
		MoneyInfo,		// 返回钱
		EnemyInfo,
		EnemyMoneyInfo,
		EnemyReady,
		EnemyLeave,
		EnemyGiveUp,
		StateChanged,
		FightBegin,		// 战斗开始， 会发送牌给自己
		CardList,
		EnemyShowCards,
		EnemyChipIn,
		EnemyCards,
		FightResult,
		NoEnoughMoneyForCurRoom,
		CastleProduct,
		Emotion,
		BroadcastInfo,
		Toplist,
		BaseAlms,
		PosInList,
		Bulletin,
		QuestAward,
		QuestState,
		ToolKeekCard,
		ToolChangeCard,
		ToolHideCard,
		GiftReceived,
	}
}
