/*
 * Turns a tap on a document block in a channel feed item into a document preview, plus analytics
 * records. A factory builds one command per feed item and injects the preview controller, the
 * analytics controller and the message broker. Execute checks CanExecute first. It then runs the
 * preview at once when the item is available offline, or otherwise hands it to the broker as a
 * connectivity-aware action. ExecuteActionAsync opens the preview and logs a content event, and it
 * records a ViewDocument activity only when the preview succeeded.
 */
using System;
using System.Threading.Tasks;
using PrivoDex.Core.ApiLib.Utilities;
using PrivoDex.Core.Controllers;
using PrivoDex.Core.Messaging;
using PrivoDex.Core.Messaging.Messages;
using PrivoDex.Core.Models.ValueObjects;
using MvvmCross;
using MvvmCross.Commands;

namespace PrivoDex.Core.Commands
{
    public class DocummentTappedCommand : MvxCommandBase, IMvxCommand
    {
        private readonly IDocumentPreviewController _documentPreviewController;
        private readonly IAnalyticsController _analyticsController;
        private readonly IMessageBroker _messageBroker;
        private readonly ChannelFeedItem _feedItem;

        /// <summary>
        /// Internal, so code in other assemblies gets instances through the factory. No argument is
        /// checked here; a null feed item only makes CanExecute return false.
        /// </summary>
        internal DocummentTappedCommand(
            ChannelFeedItem feedItem,
            IDocumentPreviewController documentPreviewController,
            IAnalyticsController analyticsController, 
            IMessageBroker messageBroker)
        {
            _documentPreviewController = documentPreviewController;
            _analyticsController = analyticsController;
            _messageBroker = messageBroker;
            _feedItem = feedItem;
        }

        /// <summary>
        /// Null never passes the ChannelFeedItemFileBlockSource type test, so this overload always
        /// returns false.
        /// </summary>
        public bool CanExecute()
        {
            return CanExecute(null);
        }

        public bool CanExecute(object parameter)
        {
            // The IsBusy check stops a second tap from starting another preview while one is still
            // under way.
            if (!(parameter is ChannelFeedItemFileBlockSource) ||
                _feedItem == null ||
                _documentPreviewController.IsBusy)
            {
                return false;
            }

            // Items that are downloading or being removed are refused; every other offline state
            // passes.
            return _feedItem.OfflineState != ChannelFeedItemOfflineState.Downloading &&
                   _feedItem.OfflineState != ChannelFeedItemOfflineState.Removing;
        }

        public void Execute()
        {
            Execute(null);
        }

        public void Execute(object parameter)
        {
            if (!CanExecute(parameter))
            {
                return;
            }

            // Offline content needs no network, so the preview runs without the connectivity
            // check.
            if (_feedItem.IsAvailableOffline)
            {
                ExecuteActionAsync((parameter as ChannelFeedItemFileBlockSource));
                return;
            }

            // The preview is wrapped in a delegate, so the responder for
            // ConnectivityAwareActionMessage decides when or whether it runs.
            var connectivityMessage = new ConnectivityAwareActionMessage(() => ExecuteActionAsync((parameter as ChannelFeedItemFileBlockSource)));
            _messageBroker.SendRequest<ConnectivityAwareActionMessage, bool>(connectivityMessage);
        }

        private async Task ExecuteActionAsync(ChannelFeedItemFileBlockSource fileBlockSource)
        {
            var success = await _documentPreviewController.StartDocumentPreview(fileBlockSource.FileSourceTitle, fileBlockSource.FileSourceUrl);
            var trackEventManager = Mvx.IoCProvider.Resolve<ITrackEventManager>();
            // This content event is logged after every preview attempt, whether or not the attempt
            // succeeded.
            trackEventManager.TrackContentEvent("Document Viewed");
            if (!success)
            {
                // A failed preview gets only this debug event and returns before any ViewDocument
                // activity is recorded.
                trackEventManager.TrackDebugEvent($"FileBlockSource Id: {fileBlockSource.Id} preview failed");
                return;
            }

            var parameters = new DocumentEventParams
            {
                FileBlockSourceId = fileBlockSource.FileSourceId,
            };
            // The activity is keyed by the block's Id, while the parameters carry its
            // FileSourceId.
            _analyticsController.RecordActivity(AnalyticsActivityType.ViewDocument, _feedItem, DateTime.UtcNow, fileBlockSource.Id, parameters);
        }
    }
}
