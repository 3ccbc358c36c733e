/*
 * Data context for a media block. At construction it points the given video player at the block's
 * media URL. It then asks the parent view model for a tap command bound to that player and keeps
 * it as PlayMediaCommand.
 */
using System.Windows.Input;
using PrivoDex.Core.Controls;
using PrivoDex.Core.Models.ValueObjects;

namespace PrivoDex.Core.ViewModels
{
    public class ChannelFeedItemMediaBlockDataContext:ChannelFeedItemContentBlockDataContext<ChannelFeedItemMediaBlock>
    {
        public ChannelFeedItemMediaBlockDataContext(ChannelFeedItemMediaBlock contentBlock, IChannelFeedItemContentViewModel contentViewModel, IVideoPlayer videoPlayer) 
            : base(contentBlock, contentViewModel)
        {
            // The player has this block's URL before it is handed to GetMediaTappedCommand.
            videoPlayer.ContentUrl=contentBlock.MediaSourceUrl;

            PlayMediaCommand = ContentViewModel.GetMediaTappedCommand(videoPlayer);
        }

        /// <summary>
        /// Fixed at construction with no change notification, unlike the commands the file and
        /// title blocks re-read from the parent.
        /// </summary>
        public ICommand PlayMediaCommand { get; }
    }
}
