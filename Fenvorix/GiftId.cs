/*
 * Gift kinds are numbered from 0, maxGift counts them, and Null is -1 for no gift.
 */
namespace Fenvorix
{
	public enum GiftId
	{
		RankAppGift,
		NewYearGift,
		ChargeGift,
		QQGift,
		maxGift,
		Null = -1,	// 没有礼物
	}
}
