/*
 * Exposes the current network status and raises an event carrying the old and new values.
 */
using System;
using PrivoDex.Core.ApiLib.Events;
using PrivoDex.Core.ApiLib.Network;

namespace PrivoDex.Core.ApiLib.Controllers
{
    public interface INetworkStatusController
    {
        event EventHandler<NetworkStatusEventArgs> NetworkStatusChanged;

        NetworkStatus CurrentStatus { get; }
    }
}
