using System.ComponentModel;

using PrivoDex.Core.Controls;
using PrivoDex.Core.Models.ValueObjects;

using MvvmCross.Commands;
using MvvmCross.ViewModels;

namespace PrivoDex.Core.ViewModels
{
    public interface IChannelFeedItemContentViewModel : INotifyPropertyChanged, INotifyPropertyChanging, IMvxNotifyPropertyChanged
    {
        /// <summary>
        /// Tap action for a content author i.e. the logo / name / description.
        /// </summary>
        IMvxCommand OpenContentAuthorFeedPageCommand
        { get; }

        /// <summary>
        /// Provides tap action handling for a resource preview
        /// </summary>
        IMvxCommand PreviewDocumentCommand
        { get; }

        /// <summary>
        /// Tap action for a content media attachment.
        /// </summary>
        IMvxCommand GetMediaTappedCommand(IVideoPlayer videoPlayer);

        /// <summary>
        /// Provides the action to take for execution of the link in the post card if there is a <see cref="ChannelFeedItemContentBlock"/> defined
        /// </summary>
        IMvxCommand ExecuteButtonActionCommand
        { get; }

        /// <summary>
        /// Provides tap action handling for the favourite item in the content card footer component.
        /// </summary>
        IMvxCommand LikeToggleCommand
        { get; }

        /// <summary>
        /// Provides tap action handling for the favourite item in the content card footer component.
        /// </summary>
        IMvxCommand UnlikeToggleCommand
        { get; }

        /// <summary>
        /// Provides tap action handling for the response item in the content card footer component.
        /// </summary>
        IMvxCommand ViewResponsesCommand
        { get; }
    }
}
