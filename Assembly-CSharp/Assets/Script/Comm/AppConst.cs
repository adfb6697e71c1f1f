/*
 * Shared enums for camps, monster types, fight states, tutorial stages, message-box kinds and
 * layout modes. Several of them give explicit values, so code that casts these enums to or from
 * int depends on those numbers staying fixed.
 */
using UnityEngine;
using Li.OnlineGame;

public enum MonsterCamp {
	Self		= 0,
	EnemyA		= 1,
}

public enum MosterType {
	Seven		= 0,			 //（三公）
	Eight		= 1,
	Nine		= 2,
	Ten			= 3,
	Eleven		= 4,
	Twelve		= 5,			 //（三公）
	Thirteen	= 6,			//字号牌
	A			= 7,
}

public enum MosterFightState {
	Empty		= 0,
	CheckReady	= 1,
	WaitForFight= 2,
	Ready 		= 3,
	BeginFight	= 4,
	Fighting	= 5,
	ShowWinner	= 6,
	GameOver	= 7,
}

public enum SceneTutorialStage {
	Avatar			= 0,			//头像选择
	BattleButton	= 1,			//点击进入战场按钮
	Fight			= 2,		   //完成新手战斗
}

/// <summary>
/// Only the first member has an explicit value; the rest count up from 0, so inserting a member
/// renumbers every later one.
/// </summary>
public enum MsgBoxType
{
    MsgBox_LoginNone = 0,
    MsgBox_LoginError,
    MsgBox_HomeTimer,
    MsgBox_HomeReceive,
    MsgBox_HomeInfo,
    Home_NormalInfo,
    MsgBox_Fight4Choose,
    MsgBox_FightFollow,
    MsgBox_FightChangeCard,
    MsgBox_FightResult,
}

public enum PosLayout
{
    Horizontal,
    Vertical,
    Center_Horizontal,
    Center_Vertical,
    Round,
    Custom
}
