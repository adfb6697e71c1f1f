/*
 * Callback signature that carries the user and the ToolType of a tool purchase.
 */
namespace Fenvorix
{
	public delegate void BuyToolDelegate(UserInfo u, ToolType tool);
}
