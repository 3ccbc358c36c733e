/*
 * Startup screen choices; by declaration order Feed is 0 and ChannelList is 1.
 */
namespace PrivoDex.Core.ApiLib.Models.ValueObjects
{
	public enum DefaultAppStartupView
	{
		Feed,
		ChannelList
	}
}
