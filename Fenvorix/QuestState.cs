namespace Fenvorix
{
	public enum QuestState
	{
		/// <summary>
		/// NotFinished is 0, so an unset state reads as not finished.
		/// </summary>
		NotFinished,		// 未完成
		Finished,			// 已经完成，但是没有领取奖励
		AwardReceived,		// 已经领取奖励
	}
}
