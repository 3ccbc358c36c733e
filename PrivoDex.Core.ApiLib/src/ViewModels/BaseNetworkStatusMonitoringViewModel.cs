/*
 * MvvmCross view model bases that expose the controller's current network status and raise
 * PropertyChanged for it whenever the controller reports a change. The handler is attached in the
 * constructor, then detached when the view is destroyed with viewFinishing true, or in the
 * finalizer. The generic variants add the Prepare and CloseCompletionSource members that MvvmCross
 * navigation uses to pass a parameter in and a result back.
 */
using PrivoDex.Core.ApiLib.Controllers;
using PrivoDex.Core.ApiLib.Events;
using PrivoDex.Core.ApiLib.Network;
using MvvmCross.ViewModels;

namespace PrivoDex.Core.ApiLib.ViewModels
{
    public abstract class BaseNetworkStatusMonitoringViewModel : MvxViewModel, INetworkStatusMonitoringViewModel
    {
        public BaseNetworkStatusMonitoringViewModel(INetworkStatusController networkStatusController)
        {
            NetworkStatusController = networkStatusController;
            NetworkStatusController.NetworkStatusChanged += NetworkStatusController_NetworkStatusChanged;    
        }

        ~BaseNetworkStatusMonitoringViewModel()
        {
            NetworkStatusController.NetworkStatusChanged -= NetworkStatusController_NetworkStatusChanged;
        }

        public override void ViewDestroy(bool viewFinishing = true)
        {
            // A destroy without finishing keeps the subscription, so a view model that outlives
            // its view still gets updates.
            if (viewFinishing)
                NetworkStatusController.NetworkStatusChanged -= NetworkStatusController_NetworkStatusChanged;
            base.ViewDestroy(viewFinishing);
        }
		
        public NetworkStatus CurrentNetworkStatus
        {
            // Read live from the controller on every get; the raised notification only tells
            // bindings to read it again.
            get { return NetworkStatusController.CurrentStatus; }
        }
        
        protected INetworkStatusController NetworkStatusController { get; }
        
        protected virtual void NetworkStatusController_NetworkStatusChanged(object sender, NetworkStatusEventArgs e)
        {
            RaisePropertyChanged(nameof(CurrentNetworkStatus));
        } 
    }
    
    public abstract class BaseNetworkStatusMonitoringViewModel<TParameter> : BaseNetworkStatusMonitoringViewModel, IMvxViewModel<TParameter>
    {
        public BaseNetworkStatusMonitoringViewModel(INetworkStatusController networkStatusController)
            : base(networkStatusController)
        {
        }
        
        public abstract void Prepare(TParameter parameter);
    }
    
    public abstract class BaseNetworkStatusMonitoringViewModel <TParameter, TResult> : BaseNetworkStatusMonitoringViewModel, IMvxViewModel<TParameter, TResult>
    {
        public BaseNetworkStatusMonitoringViewModel(INetworkStatusController networkStatusController)
            : base(networkStatusController)
        {
        }

        public abstract void Prepare(TParameter parameter);
        
        public System.Threading.Tasks.TaskCompletionSource<object> CloseCompletionSource { get; set; }
    }
}
