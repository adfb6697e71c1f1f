namespace Fenvorix
{
	public enum GiftId
	{
		RankAppGift,
		NewYearGift,
		ChargeGift,
		QQGift,
		maxGift,
	}
}
