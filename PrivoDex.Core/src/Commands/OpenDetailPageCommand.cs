/*
 * Opens the detail page for a channel feed item, with a processing flag that blocks repeat calls
 * until the open finishes. Items available offline open straight away. Other items are sent to the
 * message broker as a connectivity-aware action, and the boolean result of that request decides
 * whether the flag is cleared here.
 */
using System;
using System.Collections.Concurrent;
using System.Windows.Input;
using PrivoDex.Core.ApiLib.Logging;
using MvvmCross.Navigation;
using MvvmCross;
using PrivoDex.Core.Annotations;
using PrivoDex.Core.Framework.PresentationBundles;
using PrivoDex.Core.Messaging;
using PrivoDex.Core.Messaging.Messages;
using PrivoDex.Core.Models.ValueObjects;
using PrivoDex.Core.ViewModels;

namespace PrivoDex.Core.Commands
{
    [UsedImplicitly]
    public class OpenDetailPageCommand : ICommand
    {
        private static readonly ILogger Logger = Mvx.IoCProvider.Resolve<ILogManager>().GetLog();

        private readonly IMessageBroker _messageBroker;
        private readonly IMvxNavigationService _navigationService;
        /// <summary>
        /// Volatile because task continuations clear it on other threads. While it is true,
        /// CanExecute rejects every parameter.
        /// </summary>
        private volatile bool _isProcessing;

        public OpenDetailPageCommand(IMessageBroker messageBroker, IMvxNavigationService navigationService)
        {
            _messageBroker = messageBroker;
            _navigationService = navigationService;
        }

        public bool CanExecute(object parameter)
        {
            return parameter is ChannelFeedItem && !_isProcessing;
        }

        public void Execute(object parameter)
        {
            Logger.Debug("Open a detail page.");
            if (!CanExecute(parameter))
            {
                return;
            }
            
            _isProcessing = true;
            ChannelFeedItem item = (ChannelFeedItem)parameter;
            // Clears any content held on the item before the load message is published for it.
            item.Content = null;

            if (item.IsAvailableOffline)
            {
                OpenPageAction(item);
                return;
            }

            ConnectivityAwareActionMessage connectivityAwareActionMessage = new ConnectivityAwareActionMessage(() => OpenPageAction(item));
            // A false result clears the flag here. On true, the flag is left set for
            // OpenPageAction to clear once navigation completes.
            _messageBroker.SendRequest<ConnectivityAwareActionMessage, bool>(connectivityAwareActionMessage).ContinueWith(task =>
            {
                if (task.IsFaulted || task.IsCanceled || !task.Result)
                {
                    _isProcessing = false;
                }
            });
        }

        /// <summary>
        /// This method is async void, so callers cannot await it. The flag is cleared only after
        /// Navigate has completed.
        /// </summary>
        private async void OpenPageAction(ChannelFeedItem item)
        {
            _messageBroker.Publish(new LoadChannelFeedItemContentMessage(item));
            await _navigationService.Navigate<ChannelFeedItemDetailViewModel, ChannelFeedItem>(item, new PopDuplicatesPresentationBundle());
            _isProcessing = false;
        }

        public event EventHandler CanExecuteChanged;
    }
}
