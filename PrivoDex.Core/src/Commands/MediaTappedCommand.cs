/*
 * Turns a tap on a media block into full-screen video playback, with analytics records when
 * playback starts and stops. Execute logs a content event and checks CanExecute. It then plays at
 * once for offline items, or passes the action to the message broker as a connectivity-aware
 * request. ExecuteAction records StartPlayingMedia with time zero and starts the player. It gives
 * the player a callback that records StopPlayingMedia with the playback time the player reports on
 * leaving full screen.
 */
using System;
using PrivoDex.Core.ApiLib.Utilities;
using PrivoDex.Core.Controllers;
using PrivoDex.Core.Controls;
using PrivoDex.Core.Messaging;
using PrivoDex.Core.Messaging.Messages;
using PrivoDex.Core.Models.ValueObjects;
using MvvmCross;
using MvvmCross.Commands;

namespace PrivoDex.Core.Commands
{
    public class MediaTappedCommand : MvxCommandBase, IMvxCommand
    {
        private readonly IVideoPlayer _videoPlayer;
        private readonly ChannelFeedItem _feedItem;
        private readonly IAnalyticsController _analyticsController;
        private readonly IMessageBroker _messageBroker;

        /// <summary>
        /// The video player is passed in per command rather than held by the factory, so each
        /// command drives the player given to its Create call.
        /// </summary>
        internal MediaTappedCommand(IVideoPlayer videoPlayer, ChannelFeedItem feedItem, IAnalyticsController analyticsController, IMessageBroker messageBroker)
        {
            _videoPlayer = videoPlayer;
            _feedItem = feedItem;
            _analyticsController = analyticsController;
            _messageBroker = messageBroker;
        }

        /// <summary>
        /// Null never matches ChannelFeedItemMediaBlock, so this overload always returns false, and
        /// the parameterless Execute never plays anything.
        /// </summary>
        public bool CanExecute()
        {
            return CanExecute(null);
        }

        public bool CanExecute(object parameter)
        {
            if (!(parameter is ChannelFeedItemMediaBlock) ||
                _videoPlayer == null ||
                _feedItem == null)
            {
                return false;
            }

            // Same offline-state rule as document taps: items that are downloading or being
            // removed cannot be played.
            return _feedItem.OfflineState != ChannelFeedItemOfflineState.Downloading &&
                   _feedItem.OfflineState != ChannelFeedItemOfflineState.Removing;
        }

        public void Execute()
        {
            Execute(null);
        }

        public void Execute(object parameter)
        {
            // This runs before the CanExecute check, so the event is logged for every tap,
            // including taps that are then refused.
            Mvx.IoCProvider.Resolve<ITrackEventManager>().TrackContentEvent("Video Viewed");
            if (!CanExecute(parameter))
            {
                return;
            }

            if (_feedItem.IsAvailableOffline)
            {
                ExecuteAction(parameter as ChannelFeedItemMediaBlock);
                return;
            }

            // Without offline content, the broker's responder for ConnectivityAwareActionMessage
            // receives the playback delegate and decides whether it runs.
            var connectivityMessage = new ConnectivityAwareActionMessage(() => ExecuteAction(parameter as ChannelFeedItemMediaBlock));
            _messageBroker.SendRequest<ConnectivityAwareActionMessage, bool>(connectivityMessage);
        }

        /// <summary>
        /// The callback lambda captures mediaBlock. This lets the exit handler report which block
        /// stopped, together with the position value the player passes back.
        /// </summary>
        private void ExecuteAction(ChannelFeedItemMediaBlock mediaBlock)
        {
            // (2) Log action (start playing)
            var parameters = new MediaEventParams
            {
                MediaSourceId = mediaBlock.MediaSourceId,
                LastPlaybackTime = 0
            };
            _analyticsController.RecordActivity(AnalyticsActivityType.StartPlayingMedia, _feedItem, DateTime.UtcNow, mediaBlock.Id, parameters);

            // (1) Start playback (full screen)
            _videoPlayer.StartFullScreenPlayback(
                currentPlaybackTime => VideoPlayerExistFullScreenHandler(mediaBlock, currentPlaybackTime));
        }

        /// <summary>
        /// The player calls this when it leaves full screen. Whatever position value the player
        /// reports is stored unchanged as LastPlaybackTime.
        /// </summary>
        private void VideoPlayerExistFullScreenHandler(ChannelFeedItemMediaBlock mediaBlock, long currentPlaybackTime)
        {
            // (3) Log action (stop playing)
            var parameters = new MediaEventParams
            {
                MediaSourceId = mediaBlock.MediaSourceId,
                LastPlaybackTime = currentPlaybackTime
            };
            _analyticsController.RecordActivity(AnalyticsActivityType.StopPlayingMedia, _feedItem, DateTime.UtcNow, mediaBlock.Id, parameters);
        }
    }
}
