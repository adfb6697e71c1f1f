/// <summary>
/// Gives every text string an integer key, covering errors, buttons, tutorial steps, tasks,
/// achievements, shop items and magic. Most members take the previous member's value plus one.
/// Explicit assignments restart the count at fixed points, so each block begins at a known number.
/// The trailing comments give the text, or the range of keys, that a member stands for.
/// </summary>
public enum StringName
{
    /// <summary>
    /// ConnectFail is the first member with no explicit value, so it is 0. CantFindNet_CheckConfig
    /// is then 1 and Login is 2.
    /// </summary>
    ConnectFail,  // "  链接失败，请重启游戏" },
    CantFindNet_CheckConfig,
    Login,
    /// <summary>
    /// The explicit 5 skips 3 and 4, which have no member. EnemyRelease becomes 6, and
    /// UCanUpgradeByMoney ends this block at 10.
    /// </summary>
    URelease = 5,
    EnemyRelease,
    The_Out_of_Castle_is_Full,
    UHaveAGift_CheckIt,
    CommitFor500Diamond,
	UCanUpgradeByMoney,

    /// <summary>
    /// Counting restarts at 24. Going one per member, Roland is 52, CancelButton is 111 and
    /// ComToThisArena is 143.
    /// </summary>
    CastleLev = 24,
    CastleProduct,// "城堡等级%d      总产出:% d" },
    CurrentTotalProduct,// "总产出:%d" },
    NextOutProduct,//"下次产出:%d" },

    MoJin,//魔晶
    YueShi,//月石
	Miyin,//秘银
	Hongyu,//红玉
    Aojin,//奥金
    EnemyLeave,
    ExploreArena,
    Kninght,
    Nanjue,
	Zijue,
	Bojue,
	Houjue,
	Gongjue,
	Dagong,
    Qingwang,
    ProductPerDay,
    CanEnterArena,

    Gelandiya,
    Saerwa,
    Cadinuo,
    Weijiasi,
	Natasi,
	Shengguang,
	Evil,
	Roland,

    GetDiamondAfterBought,//刚刚购买结束还有10%返利
    MoZuan, //魔钻
    Fight, //战力

    Current, //当前
    Charge, //充能
    Get, //获得

    Welcome2FenvoRix,
	SceneTutorial1,
	SceneTutorial2 ,
	SceneTutorial2_Tips ,
	SceneTutorial3 ,
	SceneTutorial3_Tips ,
	SceneTutorial4 ,
	SceneTutorial4_Tips ,
	FightTutorial1,
	FightTutorial2,
	FightTutorial3,
	FightTurorial3_Tips,
	FightTutorial4,
	FightTurorial4_Tips,
	FightTutorial5,
	FightTutorial6,
	FightTutorial7,
    MoneyOff,//减免

	FightTutorial8,
	FightTutorial9,
	FightTutorial9_Tips,

	MoBaoLev,

	_Mojin,//&魔晶&
	_MoZuan,// & 魔钻 &
	JueWei,//爵位

	FightTimes,//纸牌/对战次数
	WinRate,//胜率
	YouDiamondRate,//胜场/钻石率
	EnemyDiamondRate,//负场/钻石率
	IsFollow,//是否跟牌
    NeedReChooseMonster,
    ClickDownCard,

	ChooseMonsterWhichEnmeyCanC,
	KeepWalking,
	
	YourResourcesIsNotEngouth,
	UpGradeWithMozuan,
	UShouldUpgradeUrRank2EnterArena,
	NotEnoughtDiamond2ExploreArena ,
	UNeedDiamond2Support,
	ComingSoon,
	

	SetButton,
	ReTryButton ,
	OkButton ,
	UpGradeButton,
	BuyButton ,
	GiveUpButton ,
	SelectOverButton,
	GoOnButton,
	LeaveButton,
	FollowButton,
	GainButton,
	UpgradeRankButton,
	CancelButton,
	GoldIsNotEnought,//"金币不足"
	
	NineDicount,
	HalfEightDicount,
	EightDicount,
	SevenDicount,
	SixDicount,
	Get10DimondAfterBought,
	BuyDiamond,
	NotEnoughtInThisArena,//"等级不够无法进入该房间"
	ArenaIsAvaiableToU,//"等级足够，可以进入该房间"
	ToFight,//前往决斗
	GiveUp,//放弃挑战
	BottomDiamond,//底钻
	
	JinYin ,//金银铜
	ShiShi,
	XunZhang ,//勋章
	MoreXunZhang ,//更多勋章
	DuiHuanXunZhang ,//兑换勋章
	UGainMoney ,//可以获得
	Output ,//产量
	AreUReadyToBeginTutorial,

	FinishAllTarget,

	Rank, //"段位"
	NickName, //"昵称"
	Win, //"胜场"
	WinRate2, //"胜率"
	
	Ing, //进行中
	HaveFinished, //已完成
	UHaveNewMedalToExchange, //"您有新的勋章可以兑换"
	UrCastleCanBeUpgrade, //"您的城堡可以升级了"
    UcanUpgradeRank,//你可以升级段位进入舞曲房间了

    ComToThisArena,



    /// <summary>
    /// ComToThisArena is 143, so 144 and 145 are free. Adding three members above this line would
    /// make ComToThisArena 146, the same as SystemSend20Diamond. C# allows duplicate enum values
    /// without error, so two names would then share one key.
    /// </summary>
    SystemSend20Diamond = 146,
    LuckGet10000DiamondByBoughtDiamond,
    WinAllGameGetDiamon,//一直赢将获得丰厚奖励
    WinDiamondAgain,//"是否兑换%d个魔钻"
    LevelUpTo,//升级至
    CastleUpTo,//城堡升级至
    CallFor4,//召唤失败,或召唤的魔物不足4只,将会卡住无法继续对战，请双击屏幕重新召唤，不算恶意召唤哦~
    WinDiamondAfterTongHua,


    /// <summary>
    /// The block before this one ends with WinDiamondAfterTongHua at 153, and 154 to 159 have no
    /// member. From 160, the numbering runs without a gap to ZhanZhengJiQi3 at 237, which sits
    /// directly below GreatBegin.
    /// </summary>
    MoJin2 =160,
    MoZuan2,

    //任务
    Time3ToGetYiDui ,
    Time5ToGetYiDui ,
    Times3ToGetLiangdui ,
    Times5ToGetLiangdui ,
    Time3ToGetSanTiao ,
    Time5ToGetSanTiao ,
    Time3ToGetShunZi ,
    Time5ToGetShunZi ,

    MoBao1 ,
    MoBao2 ,
    MoBao3 ,
    MoBao4 ,
    MoBao5 ,
    MoBao6 ,
    MoBao7 ,
    MoBao8 ,

    NanJueXunZhang ,
    ZiJueXunZhang ,
    BoJueXunZhang ,
    HouJueXunZhang ,
    GongJueXunZhang ,

    BaQiCeLou1 ,
    BaQiCeLou2 ,
    BaQiCeLou3,
    BaQiCeLou4,
    BaQiCeLou5 ,
    BaQiCeLou6 ,
    BaQiCeLou7 ,

    ZhiZun1,
    ZhiZun2 ,
    ZhiZun3 ,

    ZhaDan1 ,
    ZhaDan2 ,
    ZhaDan3 ,

    HuLu1 ,
    HuLu2 ,
    HuLu3 ,

    TongHua1,
    TongHua2 ,
    TongHua3 ,

    Shun1 ,
    Shun2 ,
    Shun3 ,

    P31,
    P32 ,
    P33 ,

    RenXin1 ,
    RenXin2 ,
    RenXin3 ,

    YinJian1 ,
    YinJian2 ,
    YinJian3 ,

    BuChaQian1 ,
    BuChaQian2 ,
    BuChaQian3 ,
    BuChaQian4 ,
    BuChaQian5 ,
    BuChaQian6 ,
    BuChaQian7,
    BuChaQian8 ,
    BuChaQian9 ,

    CiShanJia1 ,
    CiShanJia2 ,
    CiShanJia3 ,
    CiShanJia4 ,
    CiShanJia5 ,
    CiShanJia6 ,
    CiShanJia7 ,
    CiShanJia8 ,
    CiShanJia9 ,

    FuBoSi1 ,
    FuBoSi2 ,
    FuBoSi3 ,

    ZhanZhengJiQi1 ,
    ZhanZhengJiQi2 ,
    ZhanZhengJiQi3 ,


    /// <summary>
    /// CastleLevTo1 is 239, and the count runs to JuanXianMoZuan9 at 300, one below
    /// BeforeGoldRank1. Any member added in this block would therefore collide with 301.
    /// </summary>
    GreatBegin = 238,
    
    CastleLevTo1 ,
    CastleLevTo2 ,
    CastleLevTo3 ,
    CastleLevTo4 ,
    CastleLevTo5 ,
    CastleLevTo6 ,
    CastleLevTo7 ,
    CastleLevTo8 ,

    GainNanJueJueWei ,
    GainZiJueJueWei ,
    GainBoJueJueWei ,
    GainHouJueJueWei ,
    GainGongJueJueWei ,

    WinVictory1 ,
    WinVictory2 ,
    WinVictory3 ,
    WinVictory4 ,
    WinVictory5 ,
    WinVictory6 ,
    WinVictory7 ,

    GainTongHuaShun1 ,
    GainTongHuaShun2 ,
    GainTongHuaShun3 ,

    GainSiTiao1 ,
    GainSiTiao2 ,
    GainSiTiao3 ,

    GainHuLu1 ,
    GainHuLu2 ,
    GainHuLu3 ,

    GainTongHua1 ,
    GainTongHua2 ,
    GainTongHua3 ,

    GainShunZi1 ,
    GainShunZi2 ,
    GainShunZi3 ,

    GainSanTiao1 ,
    GainSanTiao2 ,
    GainSanTiao3 ,

    JuanXianYaoShi1 ,
    JuanXianYaoShi2 ,
    JuanXianYaoShi3 ,

    JuanXianMiYin1 ,
    JuanXianMiYin2 ,
    JuanXianMiYin3 ,

    JuanXianMoJin1 ,
    JuanXianMoJin2 ,
    JuanXianMoJin3 ,
    JuanXianMoJin4 ,
    JuanXianMoJin5 ,
    JuanXianMoJin6 ,
    JuanXianMoJin7 ,
    JuanXianMoJin8 ,
    JuanXianMoJin9 ,

    JuanXianMoZuan1 ,
    JuanXianMoZuan2 ,
    JuanXianMoZuan3 ,
    JuanXianMoZuan4 ,
    JuanXianMoZuan5 ,
    JuanXianMoZuan6 ,
    JuanXianMoZuan7 ,
    JuanXianMoZuan8 ,
    JuanXianMoZuan9 ,


    //成就和奖励
    BeforeGoldRank1 = 301, //恭喜您从
    BeforeGoldRank2, //不可思议的点击速度成就获得了排行榜第1名
    GainGoldRankNo, //奖励金币，可人工创建条目。
    BeforeFightRank1, //恭喜您从
    BeforeFightRank2, //不可思议的战力成就获得了排行榜第1名
    GainFightRankNo,  //解锁第1层无限获取魔钻的奖励，可人工创建条目。

    FinishTutorial, //完成新手任务获得
    /// <summary>
    /// Its value is 308: BeforeGoldRank1 is 301, and this member is seven steps after it. That
    /// agrees with the trailing note.
    /// </summary>
    ServerInMaintenance,//308
    GameVerUpdateTip,
    TipRewardWaiting,
    StrDiamond,
    StrBird,
    /// <summary>
    /// Item0Name is 313, and the explicit 318 on the next member leaves 314 to 317 for the other
    /// four item names. No member names those four values, so they can only be reached by casting,
    /// for example (StringName)(313 + 2) gives 315.
    /// </summary>
    Item0Name,//313-317：商店中5种道具的名称
    Item0Info = 318,//318-322：道具说明
    /// <summary>
    /// ToolName is pinned at 323. The two further tool names are 324 and 325, which are also
    /// reachable only by offset.
    /// </summary>
    ToolName = 323,//323-325：窥视、隐藏、换牌
    ToolDesc = 326,//326-328
    /// <summary>
    /// CanUseInCheatTime covers 329 to 331. Values 332 to 339 have no member.
    /// </summary>
    CanUseInCheatTime = 329,//329-331
    /// <summary>
    /// This block restarts at 340 and counts one per member: UrDiamondIsNotEnough is 346 and
    /// WeekUseIntro is 347.
    /// </summary>
    EnemyUseWeek = 340,//对手使用了魔法削弱
    EnemyUseHide, //对手使用了魔法隐蔽
    EnemyUseChange, //对手使用了魔法变更
    OnlyUseOnceSameMagic, //同一场战斗中，同样魔法只能用一次
    InLastStateCanSeeEnemyCard, //在最后一场战斗胜负判断时对手使用魔法隐蔽无效
    HideCardBeforeShow, //对手翻牌前牌将被使用魔法隐蔽
    UrDiamondIsNotEnough, //您的钻石数量不够


    WeekUseIntro , //削弱魔法可以在战斗前本方选定4只魔物后按钮上使用，对敌方手中的4只魔物造成削弱效果，使其每只魔物的破坏力下降135
    HideUseIntro , //隐蔽魔法可以在战斗前本方选定3只魔物后按钮上使用，隐蔽本方手中的3只魔物
    ChangeUseIntro , //变更魔法可以在战斗前本方选定1只魔物后按钮上使用，变更选中的1只魔物改变其破坏力
    TimeInfo , //计时魔法可以在战斗时本方取得先手时，于行动计时变动按钮上使用，变更本回合行动计时长度
    Guard, //防护魔法在战斗时对方的削弱、隐蔽、变更魔术中的任何一种或两种及以上的魔术对本方三个魔术均无效化
    WeekNum, //悉数消耗5点
    HideNum, //悉数消耗10点
    ChangeNum, //悉数消耗15点
    ChangeFace,//计时变更随机为5-10秒计时
    TimeNum, //悉数消耗20点


    /// <summary>
    /// GuardIntro is 357, directly after TimeNum at 356.
    /// </summary>
    GuardIntro, //防护魔法注入固定的25典，作用于整个战斗过程
    WeekHelp,  //削弱： 消耗5点，使对手4只魔物均减少135破坏力
    HideHelp,  //隐蔽： 消耗10点，隐匿己方3只魔物
    ChangeHelp, //变更： 消耗15点，增加己方1只魔物215破坏力
    ChangeIntro, //变更改变选定的1只魔物（不仅限于前四）的破坏力
    TimeHelp, //计时： 消耗20点，将本回合行动时限变更为5-10秒（随机）


    /// <summary>
    /// Day is 363, Hour is 364 and Minute is 365.
    /// </summary>
    Day,
    Hour,
    Minute,
    WeekUse, //对敌方手中的四只魔物施加削弱效果
    HideUse, //隐蔽本方手中的三只魔物
    ChangeUse, //变更选中的一只魔物的破坏力
    CanNotUse, //技能冷却中，无法使用
    BuffTips, //使用魔法

    /// <summary>
    /// DragMagicAsFollow is 371, the highest value in the enum.
    /// </summary>
    DragMagicAsFollow, //双击我，可以当跟！
}
