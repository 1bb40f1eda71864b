/*
 * Four connection states, with reconnecting kept apart from first connecting.
 */
namespace TaldaTix.Tools.MCPConnector.Models
{
	public enum ConnectionState
	{
		Disconnected,
		Connecting,
		Connected,
		Reconnecting
	}
}
