/*
 * Where a feed item's local copy stands: online, downloading, offline, removing or unknown.
 */
namespace PrivoDex.Core.Models.ValueObjects
{
    public enum ChannelFeedItemOfflineState
    {
        Online,
        Downloading,
        Offline,
        Removing,
        Unknown
    }
}
