namespace Fenvorix
{
	// 游戏状态
	public enum GameState
	{
		/// <summary>
		/// Begin is 0, so an unset state reads as Begin.
		/// </summary>
		Begin,			// 等待对方加入
		Deal1,		// 第一轮chip in，第二个人可以follow
		Follow1,	// follow之后进入下一轮
		ChangeCard,	// 换牌
		ShowCard,	// 开牌
		Deal2,		// 最后一轮chip in，第二个人可以follow
		Follow2,	// follow之后比牌
		ShowResult,	// 显示结果
		Over,	// 游戏结束
	}
}
