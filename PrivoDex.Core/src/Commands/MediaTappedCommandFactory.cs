/*
 * Keeps the analytics controller and message broker shared across media tap commands. Each Create
 * call supplies the video player and feed item that the new command will use.
 */
using PrivoDex.Core.Controllers;
using PrivoDex.Core.Controls;
using PrivoDex.Core.Messaging;
using PrivoDex.Core.Models.ValueObjects;

namespace PrivoDex.Core.Commands
{
    public sealed class MediaTappedCommandFactory
    {
        private readonly IAnalyticsController _analyticsController;
        private readonly IMessageBroker _messageBroker;

        public MediaTappedCommandFactory(IAnalyticsController analyticsController, IMessageBroker messageBroker)
        {
            _analyticsController = analyticsController;
            _messageBroker = messageBroker;
        }
        /// <summary>
        /// No argument is checked; a null player or feed item just makes the command's CanExecute
        /// return false.
        /// </summary>
        public MediaTappedCommand Create(IVideoPlayer videoPlayer, ChannelFeedItem feedItem)
        {
            return new MediaTappedCommand(videoPlayer, feedItem, _analyticsController, _messageBroker);
        }
    }
}
