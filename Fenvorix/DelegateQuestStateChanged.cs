/*
 * Callback signature that carries the QuestInfo of a quest whose state changed.
 */
namespace Fenvorix
{
	public delegate void DelegateQuestStateChanged(QuestInfo info);
}
