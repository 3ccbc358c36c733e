/*
 * MvvmCross view model contract that exposes the current network status.
 */
using PrivoDex.Core.ApiLib.Network;
using MvvmCross.ViewModels;

namespace PrivoDex.Core.ApiLib.ViewModels
{
    public interface INetworkStatusMonitoringViewModel : IMvxViewModel
    {
        /// <summary>
        /// Only a getter is required, so implementations decide how it updates.
        /// </summary>
        NetworkStatus CurrentNetworkStatus { get; }
    }

}
