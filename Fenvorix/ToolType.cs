/*
 * Tool kinds are numbered from 0. Max comes after the last tool and equals their count, 6.
 */
namespace Fenvorix
{
	public enum ToolType
	{
		KeekCard,
		HideCard,
		ChangeCard,
		ChangeName,
		Amulet,
		SkipFight,
		Max,
	}
}
