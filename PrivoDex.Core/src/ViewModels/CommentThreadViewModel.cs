/*
 * Shows one comment thread: a top-level comment and the comments whose parent is that comment,
 * built on the shared chat view model base. Prepare takes the feed item and the thread comment
 * from CommentThreadViewModelParams, then sets a chat filter that matches them. New comments are
 * published with the thread comment attached to the message. The comment editor is shown or hidden
 * from remote config, read once at construction.
 */
using System.Linq;
using PrivoDex.Core.ApiLib.Controllers;
using PrivoDex.Core.ApiLib.Utilities.Platform;
using PrivoDex.Core.Commands;
using PrivoDex.Core.Messaging;
using PrivoDex.Core.Messaging.Messages;
using PrivoDex.Core.Models;
using PrivoDex.Core.Models.ValueObjects;
using PrivoDex.Core.Utilities;
using MvvmCross.Commands;
using MvvmCross.Navigation;

namespace PrivoDex.Core.ViewModels
{
    public class CommentThreadViewModel : BaseChatViewModel<CommentThreadViewModelParams>
    {
        private readonly IMvxNavigationService _navigationService;

        private Comment _selectedThreadComment;

        public CommentThreadViewModel(IMessageBroker messageBroker, IPlatformServices platformServices,
            ICommentsModel commentsModel, ICommentMediaAttachmentsModel commentMediaAttachmentsModel,
            OpenUserFeedPageCommandFactory openUserFeedPageCommandFactory, IMvxNavigationService navigationService, INetworkStatusController networkStatusController)
            : base(messageBroker, platformServices, commentsModel, commentMediaAttachmentsModel,
                openUserFeedPageCommandFactory, networkStatusController)
        {
            _navigationService = navigationService;

            // Remote config is read once here, so a later change does not affect an open thread.
            CommentEditorState = AppConfigManager.Current.RemoteConfig.IsCommentingEnabled
                                 ? CommentEditorStates.Visible
                                 : CommentEditorStates.Hidden;
        }

        public override IMvxCommand ShowAllRepliesCommand { get; }

        public IMvxCommand CloseCommand => new MvxCommand(() => { _navigationService.Close(this); });

        public override void Prepare(CommentThreadViewModelParams parameter)
        {
            // The filter's lambda below reads _selectedThreadComment each time it runs. With a
            // thread comment whose Id is 5, it keeps comment 5 and every comment whose
            // ParentCommentId is 5.
            SelectedFeedItem = parameter.Content;

            _selectedThreadComment = parameter.Comment;

            SetChatSettings(
                comment => comment.Id == _selectedThreadComment.Id || comment.ParentCommentId == _selectedThreadComment.Id,
                0);
        }

        protected override PublishCommentMessage CreatePublishCommentMessage()
        {
            // The attachments are copied into a list at publish time, with the thread comment
            // passed alongside the feed item and the text.
            return new PublishCommentMessage(SelectedFeedItem, _selectedThreadComment, CommentText,
                CommentAttachments.ToList<IMediaAttachment>());
        }
    }

    /// <summary>
    /// The constructor checks guarantee that a thread always has content, and that its root is a
    /// top-level comment, never a reply.
    /// </summary>
    public class CommentThreadViewModelParams
    {
        public CommentThreadViewModelParams(ChannelFeedItem content, Comment comment)
        {
            if (content == null)
            {
                throw new System.Exception("Conten cannot be null");
            }

            if (comment == null)
            {
                throw new System.Exception("Comment cannot be null");
            }

            if (comment.IsCommentReply)
            {
                throw new System.Exception("Comment reply cannot be set as thread parent comment");
            }

            Content = content;
            Comment = comment;
        }

        public ChannelFeedItem Content { get; }

        public Comment Comment { get; }
    }
}
