/*
 * Builds a flat, threaded list of comment view models for chat views from the comments model's
 * collection. When remote config enables commenting, the constructor creates a filtered source
 * sorted by creation time, oldest first. SetChatSettings applies a filter and a reply limit,
 * rebuilds the list and subscribes to source changes, so every later change rebuilds it again.
 * ViewDestroy removes that subscription. With commenting disabled the source is null, both methods
 * return early, and nothing here fills Comments. The generic subclass only adds the MvvmCross
 * Prepare hook for a parameter.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using PrivoDex.Core.Collections;
using PrivoDex.Core.Commands;
using PrivoDex.Core.Framework.PresentationBundles;
using PrivoDex.Core.Messaging;
using PrivoDex.Core.Models;
using PrivoDex.Core.Models.ValueObjects;
using PrivoDex.Core.Utilities;
using PrivoDex.Core.ApiLib.Utilities.Platform;
using PrivoDex.Core.ApiLib.Controllers;
using PrivoDex.Core.Extensions;
using PrivoDex.Core.Comparers;

namespace PrivoDex.Core.ViewModels
{
    /// <summary>
    /// Base view model for all views user chat functionality
    /// </summary>
    public abstract class BaseChatViewModel : BaseSocialFooterBarViewModel
    {
        /// <summary>
        /// Null when commenting was disabled at construction. SetChatSettings and ViewDestroy check
        /// it first, and UpdateChatGroups is only reached after such a check.
        /// </summary>
        private readonly SynchronizedFilterAndSortCollection<Comment> _commentsSource;

        /// <summary>
        /// Maximum number of replies shown per thread. Values below 1 show every reply.
        /// </summary>
        private int _showMaxChatReplies;

        public abstract IMvxCommand ShowAllRepliesCommand { get; }

        #region Constructors

        public BaseChatViewModel
        (
            IMessageBroker messageBroker,
            IPlatformServices platformServices,
            ICommentsModel commentsModel,
            ICommentMediaAttachmentsModel commentMediaAttachmentsModel,
            OpenUserFeedPageCommandFactory openUserFeedPageCommandFactory,
            INetworkStatusController networkStatusController
        )
            : base(messageBroker, platformServices, networkStatusController)
        {
            CommentsModel = commentsModel;
            CommentMediaAttachmentsModel = commentMediaAttachmentsModel;
            OpenUserFeedPageCommandFactory = openUserFeedPageCommandFactory;
            // Created whatever the remote flag says, so bindings always get a non-null collection.
            Comments = new SynchronizedObservableCollection<CommentViewModel>();

            // The flag is read once per instance, so a later config change neither creates nor
            // drops the source for an existing view model.
            if (AppConfigManager.Current.RemoteConfig.IsCommentingEnabled)
            {
                // Ascending order means each reply group later comes out oldest first, so its last
                // element is the newest reply.
                _commentsSource = new SynchronizedFilterAndSortCollection<Comment>(commentsModel.Comments)
                {
                    SortDescending = false,
                    IsSorted = true,
                    Comparer = new CommentCreationDateTimeComparer()
                };
            }
        }

        #endregion


        #region Presentation

        /// <summary>
        /// Gets the comment view models grouped in threads
        /// </summary>
        public SynchronizedObservableCollection<CommentViewModel> Comments { get; }

        /// <summary>
        /// Opens a specific user feed view by user id
        /// </summary>
        public IMvxCommand OpenAuthorFeedPageCommand => new MvxCommand<Guid>(OpenUserFeedCommandAction);

        public void SetChatSettings(Func<Comment, bool> commentFilter, int showMaxChatReplies)
        {
            if (_commentsSource == null)
            {
                return;
            }

            // Detaching before the filter change and reattaching after the rebuild keeps
            // notifications caused by the new filter from starting extra rebuilds. The -= first
            // also stops the handler being attached twice when this is called again.
            _commentsSource.CollectionChanged -= Comments_CollectionChanged;
            _commentsSource.Filter = commentFilter;
            _showMaxChatReplies = showMaxChatReplies;
            UpdateChatGroups();
            _commentsSource.CollectionChanged += Comments_CollectionChanged;
        }

        #endregion


        #region MVVM lifecycle

        public override void ViewDestroy(bool viewFinishing = true)
        {
            base.ViewDestroy(viewFinishing);

            if (_commentsSource == null)
            {
                return;
            }

            _commentsSource.CollectionChanged -= Comments_CollectionChanged;
        }


        #endregion

        #region Properties

        protected OpenUserFeedPageCommandFactory OpenUserFeedPageCommandFactory { get; }

        protected ICommentsModel CommentsModel { get; }

        protected ICommentMediaAttachmentsModel CommentMediaAttachmentsModel { get; }

        #endregion

        #region Events

        /// <summary>
        /// Rebuilds Comments as each top-level comment followed by its shown replies. Example:
        /// top-level comments A then B, replies r1, r2, r3 to A (oldest first), and a limit of 2.
        /// The result is A, r2, r3, B. All three replies and A get TotalThreadReplies 3, and only
        /// r3 gets IsLastReply. Replies whose parent is not among the filtered top-level comments
        /// are never added.
        /// </summary>
        void UpdateChatGroups()
        {
            // Wrap comments in CommentViewModel to group them
            var commentViewModels = _commentsSource.Select(comment => new CommentViewModel(comment, CommentMediaAttachmentsModel.GetCommentMediaAttachments(comment), OpenAuthorFeedPageCommand, SelectCommentAsReplyTargetCommand, ShowAllRepliesCommand)).ToList();

            // Build the threaded replies look up and add the top to level replies
            var allReplies = commentViewModels.Where(c => c.Comment.IsCommentReply).GroupBy(cm => cm.Comment.ParentCommentId).Select(
                    g =>
                        {
                            // Number of replies
                            var replyCount = g.Count();
                            // Given the ascending sort this is the newest reply; a single reply is
                            // both first and last.
                            var lastReply = g.LastOrDefault();

                            // Set the properties on the individual elements
                            foreach (var cm in g)
                            {
                                // The count is taken from the whole group before any limit, so it
                                // can exceed the number shown.
                                cm.TotalThreadReplies = replyCount;
                                cm.IsLastReply = ReferenceEquals(cm, lastReply);
                            }

                            // TakeLast keeps the newest replies. A limit of 0 or less shows the
                            // whole group.
                            var showReplies = _showMaxChatReplies >= 1 ? g.TakeLast(_showMaxChatReplies) : g;

                            // Return a tuple with the the parent id and the replies
                            return new { g.Key, showReplies };
                        })
                .ToDictionary(g => g.Key, g => g.showReplies.ToList());

            // Add the replies "under" the equivalent commented with the expander
            var sequence = new List<CommentViewModel>();

            foreach (var comment in commentViewModels.Where(c => !c.Comment.IsCommentReply))
            {
                sequence.Add(comment);

                // Each dictionary entry comes from a non-empty group, and TakeLast with a limit of
                // 1 or more keeps at least one reply, so replies[0] exists.
                if (allReplies.TryGetValue(comment.Comment.Id, out List<CommentViewModel> replies))
                {
                    comment.TotalThreadReplies = replies[0].TotalThreadReplies;
                    sequence.AddRange(replies);
                }
            }

            // guard against adding and removing comments to inflate card
            // and consequently recycler items for performance
            if (Comments.SequenceEqual(sequence, new CommentViewModelSequenceComparer()))
            {
                // The comparer matches on comment Id only. A rebuild that yields the same Ids in
                // the same order therefore leaves the bound collection and its existing view
                // models as they are, avoiding item churn in the view.
                return;
            }

            // Reached only when the Id sequence differs; the whole content is replaced with the
            // newly built view models.
            Comments.ReplaceWith(sequence);
        }

        /// <summary>
        /// Update Chat groups based on new comments
        /// </summary>
        void Comments_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            UpdateChatGroups();
        }

        #endregion


        #region

        void OpenUserFeedCommandAction(Guid userId)
        {
            var presentationBundle = new PopDuplicatesPresentationBundle();
            // The bundle's data maps PresentationAttributeOverride to the
            // ChannelFeedItemDetailViewModel type name. A command is created from the factory with
            // that bundle and run with the author's user id.
            presentationBundle.Data.Add("PresentationAttributeOverride", nameof(ChannelFeedItemDetailViewModel));
            OpenUserFeedPageCommandFactory.Create(presentationBundle).Execute(userId);
        }

        #endregion

        /// <summary>
        /// Equality by Comment Id, used by the sequence check in UpdateChatGroups. SequenceEqual
        /// calls only Equals, so GetHashCode is not consulted there.
        /// </summary>
        class CommentViewModelSequenceComparer : IEqualityComparer<CommentViewModel>
        {
            public bool Equals(CommentViewModel x, CommentViewModel y)
            {
                return x.Comment.Id.Equals(y.Comment.Id);
            }

            public int GetHashCode(CommentViewModel obj)
            {
                return obj.GetHashCode();
            }
        }
    }

    /// <summary>
    /// Base view model for all views user chat functionality
    /// </summary>
    public abstract class BaseChatViewModel<TParameter> : BaseChatViewModel, IMvxViewModel<TParameter>
    {
        #region Constructors

        /// <summary>
        /// Passes every dependency to the base constructor unchanged; the type parameter only adds
        /// Prepare.
        /// </summary>
        public BaseChatViewModel
        (
            IMessageBroker messageBroker,
            IPlatformServices platformServices,
            ICommentsModel commentsModel,
            ICommentMediaAttachmentsModel commentMediaAttachmentsModel,
            OpenUserFeedPageCommandFactory openUserFeedPageCommandFactory,
            INetworkStatusController networkStatusController
        )
            : base(messageBroker, platformServices, commentsModel, commentMediaAttachmentsModel, openUserFeedPageCommandFactory, networkStatusController)
        {
        }

        #endregion


        #region Presentation logic

        /// <summary>
        /// Initialization logic for form should go here for all share to views 
        /// </summary>
        public abstract void Prepare(TParameter parameter);

        #endregion
    }
}
