using System.ComponentModel;

using PrivoDex.Core.Models.ValueObjects;

using MvvmCross.Commands;
using MvvmCross.ViewModels;

namespace PrivoDex.Core.ViewModels
{
    public interface ISocialFooterBarViewModel : IMvxViewModel, IMvxNotifyPropertyChanged, INotifyPropertyChanged, INotifyPropertyChanging
    {
        /// <summary>
        /// Gets the user entered text for a new comment / comment reply.
        /// </summary>
        string CommentText
        { get; set; }

        /// <summary>
        /// Gets the state of the comment editor
        /// </summary>
        CommentEditorStates CommentEditorState
        { get; }

        /// <summary>
        /// Gets a value indicating whether this content is still on the clients device
        /// </summary>
        ChannelFeedItemOfflineState OfflineState
        { get; }

        /// <summary>
        /// Gets a value indicating whether this content is saved for later reference.   
        /// </summary>
        bool IsBookmarked
        { get; }

        /// <summary>
        /// Gets a value indicating whether this content is available on the clients device
        /// </summary>
        bool IsAvailableOffline
        { get; }

        /// <summary>
        /// Gets a value indicating whether this content can be liked
        /// </summary>
        bool IsLikeEnabled
        { get; }

        /// <summary>
        /// Gets a value indicating whether the user is busy saving the current bookmark state
        /// </summary>
        bool IsSavingBookmark
        { get; }

        /// <summary>
        /// Gets a value indicating whether the user is replying to a comment (as opposed to the channel feed item)
        /// </summary>
        bool IsReplyingToComment
        { get; }

        /// <summary>
        /// Gets the currently selected reply target for the comment editor (if non-null indicates that the user is
        /// replying to a comment thread).
        /// </summary>
        Comment SelectedReplyTargetComment
        { get; }

        /// <summary>
        /// Provides a observable collection of <see cref="IMediaAttachment"/> capturing all attachments related to the 
        /// comment entry in the footer UI
        /// </summary>
        MvxObservableCollection<IMediaAttachment> CommentAttachments
        { get; }

        /// <summary>
        /// Gets a value indicating whether there are attachments awaiting upload
        /// </summary>
        bool HasCommentAttachments
        { get; }

        /// <summary>
        /// Gets the command to publish a comment against this content
        /// </summary>
        IMvxCommand PublishCommentCommand
        { get; }

        /// <summary>
        /// Gets the command to select a comment as a reply target
        /// </summary>
        IMvxCommand SelectCommentAsReplyTargetCommand
        { get; }

        /// <summary>
        /// Gets the command to cancel the selection of a comment to reply to
        /// </summary>
        IMvxCommand CancelReplyToCommentCommand
        { get; }

        /// <summary>
        /// Gets the command to toggle content availability offline
        /// </summary>
        IMvxCommand OfflineStateToggleCommand
        { get; }

        /// <summary>
        /// Gets the command to toggle the bookmarked state for this content
        /// </summary>
        IMvxCommand BookmarkToggleCommand
        { get; }

        /// <summary>
        /// Gets the command to add a new comment attachment
        /// </summary>
        IMvxCommand AddCommentAttachmentCommand
        { get; }

        /// <summary>
        /// Occurs when a new comment has been published for the owning channel feed item.
        /// </summary>
        event System.EventHandler<Comment> NewCommentPublished;
    }
}
