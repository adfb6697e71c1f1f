/*
 * Numbers the GM packet kinds from 2000, with Invalid as 2000.
 */
namespace Fenvorix
{
	public enum PacketIdGM
	{
		Invalid = 2000,
		OnlineCount,
		ListAllTable,
		TableList,
	}
}
