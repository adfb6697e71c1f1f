/// <summary>
/// Shared compile-time values: the tutorial stage count, render depth layers, an award display cap
/// and the 640x960 design resolution that other code scales against.
/// </summary>
public class Constant {
	public const int NumberOfSceneTutorial = 3;	

//------------------------- 渲染层次 ---------------------------
	public const int NoticeLayer = -25;
	public const int MaskLayer	 = -20;
	public const int FirstLayer	 = -30;
	
	public const int MaxShowAwardNumber = 7;
	
	public const int ScreenWidth = 640;
	public const int ScreenHeight = 960;	
}
