/*
 * Carries both the previous and the new network status, so a handler can react to a transition
 * such as Offline to Fast.
 */
using System;
using PrivoDex.Core.ApiLib.Network;

namespace PrivoDex.Core.ApiLib.Events
{
    public class NetworkStatusEventArgs : EventArgs
    {
        public NetworkStatusEventArgs(NetworkStatus oldStatus, NetworkStatus newStatus)
        {
            OldStatus = oldStatus;
            NewStatus = newStatus;
        }

        public NetworkStatus OldStatus { get; }

        public NetworkStatus NewStatus { get; }
    }
}
