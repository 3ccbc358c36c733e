/*
 * Opens a user's feed page for a user id. A factory builds each command, binding the shared broker
 * and navigation service to a presentation bundle chosen by the caller. Execute tracks an
 * analytics event, then rejects non-Guid parameters and overlapping calls by checking a processing
 * flag. It passes navigation to the message broker as a connectivity-aware action, and the flag is
 * cleared when that request completes, whatever its result.
 */
using System;
using PrivoDex.Core.ApiLib.Logging;
using PrivoDex.Core.ApiLib.Utilities;
using PrivoDex.Core.Messaging;
using PrivoDex.Core.Messaging.Messages;
using MvvmCross;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using PrivoDex.Core.ViewModels;
using System.Windows.Input;

namespace PrivoDex.Core.Commands
{
    /// <summary>
    /// Each call to Create returns a new command that carries its own bundle but reuses the broker
    /// and navigation service given to the factory.
    /// </summary>
    public class OpenUserFeedPageCommandFactory
    {
        private readonly IMessageBroker _messageBroker;
        private readonly IMvxNavigationService _navigationService;

        public OpenUserFeedPageCommandFactory(IMessageBroker messageBroker, IMvxNavigationService navigationService)
        {
            _messageBroker = messageBroker;
            _navigationService = navigationService;
        }

        public OpenUserFeedPageCommand Create(MvxBundle presentationBundle)
        {
            return new OpenUserFeedPageCommand(_messageBroker, _navigationService, presentationBundle);
        }
    }

    public class OpenUserFeedPageCommand : ICommand
    {
        private static readonly ILogger Logger = Mvx.IoCProvider.Resolve<ILogManager>().GetLog();

        private readonly IMessageBroker _messageBroker;
        private readonly IMvxNavigationService _navigationService;
        private readonly MvxBundle _presentationBundle;
        /// <summary>
        /// Volatile because a task continuation clears it on another thread. While it is true,
        /// CanExecute rejects every parameter.
        /// </summary>
        private volatile bool _isProcessing;

        public OpenUserFeedPageCommand(IMessageBroker messageBroker, IMvxNavigationService navigationService, MvxBundle presentationBundle)
        {
            _messageBroker = messageBroker;
            _navigationService = navigationService;
            _presentationBundle = presentationBundle;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return parameter is Guid && !_isProcessing;
        }

        public void Execute(object parameter)
        {
            // The event is tracked before the CanExecute check, so rejected calls are counted too.
            Mvx.IoCProvider.Resolve<ITrackEventManager>().TrackContentEvent("Opened Author Feed Page");
            Logger.Debug("Open User feed page.");
            if (!CanExecute(parameter))
            {
                return;
            }

            _isProcessing = true;
            Guid userId = (Guid)parameter;
            // The navigation lambda captures the unboxed userId and the bundle. It is handed to
            // the broker and not run here.
            ConnectivityAwareActionMessage connectivityAwareActionMessage = new ConnectivityAwareActionMessage(() => _navigationService.Navigate<UserFeedViewModel, Guid>(userId, _presentationBundle));
            // The continuation runs on any completion of the request, whether true, false or
            // faulted, so the flag never stays set after the request ends.
            _messageBroker.SendRequest<ConnectivityAwareActionMessage, bool>(connectivityAwareActionMessage).ContinueWith(task => _isProcessing = false);
        }
    }
}
