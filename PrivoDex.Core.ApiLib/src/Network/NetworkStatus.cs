/*
 * Connection quality in rising order: offline, slow or fast.
 */
namespace PrivoDex.Core.ApiLib.Network
{
    public enum NetworkStatus
    {
        Offline,
        Slow,
        Fast,
        Unavailable = Offline,
        Online = Fast
    }
}
