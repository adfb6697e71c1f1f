/*
 * Reasons a game ends: normally, or by either side giving up.
 */
namespace Fenvorix
{
	public enum GameEndReason
	{
		Normal,
		SelfGiveUp,
		EnemyGiveUp,
	}
}
