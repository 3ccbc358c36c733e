/*
 * Answers ConnectivityAwareActionMessage requests by running the message's action when the device
 * is not offline. When offline, or when the action throws while the network is offline, it asks
 * the user whether to retry and loops until the action runs or the user declines. The bool reply
 * tells the sender whether the action ran.
 */
using PrivoDex.Core.ApiLib.Controllers;
using PrivoDex.Core.ApiLib.Localization;
using PrivoDex.Core.ApiLib.Utilities.Platform;
using PrivoDex.Core.Messaging;
using PrivoDex.Core.Messaging.Messages;
using System;
using System.Threading.Tasks;

namespace PrivoDex.Core.Controllers
{
    public class ConnectivityAwareActionController
    {
        private readonly INetworkStatusController _networkStatusController;
        private readonly IPlatformServices _platformServices;

        public ConnectivityAwareActionController(IMessageBroker messageBroker, INetworkStatusController networkStatusController, IPlatformServices platformServices)
        {
            _networkStatusController = networkStatusController;
            _platformServices = platformServices;
            // Registered once in the constructor; the broker then routes every
            // ConnectivityAwareActionMessage to this instance.
            messageBroker.RegisterResponder<ConnectivityAwareActionMessage, bool>(new Responder<ConnectivityAwareActionMessage, bool>(ConnectivityAwareActionMessageHandler));
        }

        private Task<bool> ConnectivityAwareActionMessageHandler(ConnectivityAwareActionMessage message)
        {
            return RetryExecuteAction(message);
        }

        private Task<bool> AskUserRetry(ConnectivityAwareActionMessage message)
        {
            // With CanRetry false, only a cancel button is shown, so the dialog's answer is
            // expected to end the loop.
            return message.CanRetry ?
                _platformServices.DialogProvider.DisplayAlert(message.MessageTitle, message.MessageBody ?? LocalizationResources.NetworkStatusOfflineTitleText, LocalizationResources.DialogButtonRetry, LocalizationResources.DialogButtonCancel) :
                _platformServices.DialogProvider.DisplayAlert(message.MessageTitle, message.MessageBody ?? LocalizationResources.NetworkStatusOfflineTitleText, LocalizationResources.DialogButtonCancel);
        }

        private async Task<bool> RetryExecuteAction(ConnectivityAwareActionMessage message)
        {
            try
            {
                // A null ExecuteAction still counts as success and returns true.
                if (_networkStatusController.CurrentStatus != ApiLib.Network.NetworkStatus.Offline)
                {
                    message.ExecuteAction?.Invoke();
                    return true;
                }
            }
            catch when (_networkStatusController.CurrentStatus == ApiLib.Network.NetworkStatus.Offline) { }

            // The exception filter rethrows action failures that happen while online; failures
            // that happen offline fall through to the retry prompt. The && short-circuits, so
            // declining returns false without recursing, and each accepted retry adds one level of
            // recursion.
            return await AskUserRetry(message) && await RetryExecuteAction(message);
        }
    }
}
