/*
 * Backs the detail page of one channel feed item. Prepare stores the item, and every command then
 * reads it through SelectedFeedItem, so Prepare must run before any of them is used. Likes,
 * unlikes, reports and unposts go out as message-broker requests wrapped in a
 * ConnectivityAwareActionMessage and sent from a background thread. The IsSavingLike and
 * IsSavingUnlike flags disable both like commands while either request is in flight. The first
 * OnContentRenderingCompleted records the start of a viewing activity and ViewDestroy records its
 * stop, so each page instance produces one start/stop pair.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PrivoDex.Core.ApiLib.Localization;
using PrivoDex.Core.ApiLib.Models.ValueObjects;
using PrivoDex.Core.ApiLib.Utilities;
using PrivoDex.Core.ApiLib.Utilities.Platform;
using PrivoDex.Core.Commands;
using PrivoDex.Core.Constants;
using PrivoDex.Core.Controllers;
using PrivoDex.Core.Controls;
using PrivoDex.Core.Messaging;
using PrivoDex.Core.Messaging.Messages;
using PrivoDex.Core.Models;
using PrivoDex.Core.Models.ValueObjects;
using PrivoDex.Core.ApiLib.Controllers;
using PrivoDex.Core.Utilities;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;

namespace PrivoDex.Core.ViewModels
{
    /// <summary>
    /// The block data contexts read their commands from this class through
    /// IChannelFeedItemContentViewModel and listen to its property changes.
    /// </summary>
    public class ChannelFeedItemDetailViewModel : BaseChatViewModel<ChannelFeedItem>, IChannelFeedItemContentViewModel
    {
        #region Fields

        private readonly IMvxNavigationService _navigationService;
        private readonly IAnalyticsController _analyticsController;
        private readonly MediaTappedCommandFactory _mediaTappedCommandFactory;
        private readonly DocummentTappedCommandFactory _docummentTappedCommandFactory;
        private readonly ITrackEventManager _trackEventManager;

        /// <summary>
        /// Set from the report request's result. It is only read when the action sheet is built,
        /// where it swaps the report entry's title to the "reported" one. That title matches none
        /// of the selection branches.
        /// </summary>
        private bool _isContentReported;
        /// <summary>
        /// Backs IsSavingLike. LikeToggleAction sets it to true, and the continuation of the like
        /// request clears it.
        /// </summary>
        private bool _isSavingLike;
        private bool _isSavingUnlike;
        private readonly IUserModel _userModel;


        #endregion

        // Helpers
        private IAppColorTheme Colors => Mvx.IoCProvider.Resolve<IAppConfigManager>().RemoteConfig.Colors;

        #region Constrctor

        public ChannelFeedItemDetailViewModel(ICommentsModel commentsModel,
            ICommentMediaAttachmentsModel commentMediaAttachmentsModel,
            IMessageBroker messageBroker, IMvxNavigationService navigationService,
            IAnalyticsController analyticsController, MediaTappedCommandFactory mediaTappedCommandFactory,
            DocummentTappedCommandFactory docummentTappedCommandFactory,
            OpenUserFeedPageCommandFactory openUserFeedPageCommandFactory,
            IPlatformServices platformServices,
            ITrackEventManager trackEventManager, INetworkStatusController networkStatusController,
            IUserModel userModel) :
            base(messageBroker, platformServices, commentsModel, commentMediaAttachmentsModel,
                openUserFeedPageCommandFactory, networkStatusController)
        {
            _navigationService = navigationService;
            _analyticsController = analyticsController;
            _mediaTappedCommandFactory = mediaTappedCommandFactory;
            _docummentTappedCommandFactory = docummentTappedCommandFactory;
            _trackEventManager = trackEventManager;

            _userModel = userModel;



        }

        #endregion

        #region Properties

        public bool IsContentInitialised { get; private set; }

        /// <summary>
        /// The comment filter keeps only comments whose ChannelFeedItemId equals this item's Id.
        /// The lambda reads SelectedFeedItem each time it runs, so it follows the assignment made
        /// just above it. The 2 is handed to the base as it stands.
        /// </summary>
        public override void Prepare(ChannelFeedItem parameter)
        {

            SelectedFeedItem = parameter;
            SetChatSettings((comment) => comment.ChannelFeedItemId == SelectedFeedItem.Id, 2);

        }

        /// <summary>
        /// Returns a value indicating whether the app is currently trying to create a like for the represented content.
        /// </summary>
        public bool IsSavingLike
        {
            get => _isSavingLike;
            // The equality check means bindings and can-execute checks are only notified on a real
            // change.
            private set
            {
                if (_isSavingLike == value)
                    return;

                _isSavingLike = value;
                RaisePropertyChanged(() => IsSavingLike);
            }
        }

        /// <summary>
        /// Returns a value indicating whether the app is currently trying to create a unlike for the represented content.
        /// </summary>
        public bool IsSavingUnlike
        {
            get => _isSavingUnlike;
            // Same pattern as IsSavingLike, for the unlike request.
            private set
            {
                if (_isSavingUnlike == value)
                    return;

                _isSavingUnlike = value;
                RaisePropertyChanged(() => IsSavingUnlike);
            }
        }

        public override void ViewAppearing()
        {
            base.ViewAppearing();

            // Runs on every appearance. It is fire-and-forget, so the page does not wait for the
            // current user to be refreshed.
            InvocationHelper.InvokeOnBackgroundThreadAsync(() =>
            {
                MessageBroker.SendRequest<RefreshCurrentUserMessage, bool>(new RefreshCurrentUserMessage(false));
            });
        }

        public IMvxCommand PreviewDocumentCommand
        {
            get
            {
                // Each read builds a new command from the factory. The file block data context
                // exposes whatever this returns.
                return _docummentTappedCommandFactory.Create(SelectedFeedItem);
            }
        }

        public IMvxCommand ExecuteButtonActionCommand
        {
            get
            {
                // A new command is built on every read. The tapped block's ActionUrl is opened
                // with default BrowserOptions after the tap is tracked.
                return new MvxCommand<ChannelFeedItemButtonBlock>((block) =>
                {
                    _trackEventManager.TrackContentEvent("Execute button block action");
                    PlatformServices.OpenLink(block.ActionUrl, new BrowserOptions());
                });
            }
        }

        public void OnContentRenderingCompleted()
        {
            // Only the first rendering starts the viewing session. The page renders again when the
            // content arrives again or is edited, and ViewDestroy ends the one session.
            var isFirstRendering = !IsContentInitialised;
            IsContentInitialised = true;
            RaisePropertyChanged(() => IsContentInitialised);
            // Re-evaluated on every rendering, so the comment editor follows the current remote
            // config value each time the content renders.
            CommentEditorState= AppConfigManager.Current.RemoteConfig.IsCommentingEnabled? CommentEditorStates.VisibleEnabled : CommentEditorStates.Hidden;
            if (isFirstRendering)
                _analyticsController.RecordActivity(AnalyticsActivityType.StartViewingContent, SelectedFeedItem, DateTime.UtcNow);
        }

        public IMvxAsyncCommand OpenChannelFeedItemActionsCommand
        {
            get
            {
                // MvvmCross does not start a second run of this command while one is still
                // awaiting, because allowConcurrentExecutions is false.
                return new MvxAsyncCommand(async () =>
                {
                    _trackEventManager.TrackContentEvent("Opened Content Actions");

                    List<string> actionsToShow = new List<string>();



                    // Signed-out users and non-admins see the report entry. Admins never see it.
                    if (_userModel.CurrentUser == null || _userModel.CurrentUser.IsAdmin == false)
                    {
                        actionsToShow.Add(_isContentReported ? LocalizationResources.ReportedFeedItemButtonTitle : LocalizationResources.ReportFeedItemButtonTitle);
                    }

                    if (CheckCanCurrentUserEdit())
                    {
                        actionsToShow.Add(LocalizationResources.StartEditContentButtonTitle);
                    }

                    // Unpost is passed as the destructive button only when
                    // CheckCanCurrentUserUnpost allows it. Otherwise null is passed so that no
                    // such button is shown. For example, a signed-in author who is not an admin
                    // sees Report, Edit and Unpost.
                    var selectedOption = await PlatformServices.DialogProvider.DisplayActionSheet(LocalizationResources.ContentPageManagementOptionsTitle,
                        LocalizationResources.DialogCancelButtonText,
                        CheckCanCurrentUserUnpost() ? LocalizationResources.UnpostFromFeedButtonTitle :null,
                        actionsToShow.ToArray());

                    // The chosen entry is identified by comparing it with the same localized
                    // titles used to build the sheet. Cancel, or any title not listed below, does
                    // nothing.
                    if (selectedOption.Equals(LocalizationResources.UnpostFromFeedButtonTitle))
                    {
                        _trackEventManager.TrackContentEvent("Selected Unpublish Content");
                        await UnpublishChannelFeedItemAction();

                    }
                    else if (selectedOption.Equals(LocalizationResources.ReportFeedItemButtonTitle))
                    {
                        _trackEventManager.TrackContentEvent("Selected Report Content");
                        await ReportChannelFeedItemAction();
                    }
                    else if (selectedOption.Equals(LocalizationResources.StartEditContentButtonTitle))
                    {

                        _trackEventManager.TrackContentEvent("Selected Edit Content");
                        // Items marked as available offline cannot be edited: an alert is shown
                        // and the editor is never opened.
                        if (SelectedFeedItem.IsAvailableOffline)
                        {
                            await PlatformServices.DialogProvider.DisplayAlert(LocalizationResources.UnableStartEditContentOfflineErrorTitle, LocalizationResources.UnableStartEditContentOfflineErrorMessage, LocalizationResources.DialogButtonOk);
                            return;
                        }

                        await EditChannelFeedItemAction();

                    }
                }, null, false);
            }
        }

        /// <summary>
        /// Only admins see this button, which is narrower than the action sheet's edit entry. That
        /// entry also appears for the item's author.
        /// </summary>
        public bool IsEditButtonVisible=> _userModel.IsCurrentUserAdmin;

        public IMvxCommand OpenContentAuthorFeedPageCommand
        {
            get
            {
                return new MvxCommand(() =>
                {
                    // Forwards the author's user id to the inherited command that opens a user's
                    // feed page.
                    OpenAuthorFeedPageCommand.Execute(SelectedFeedItem.AuthorUserId);
                });
            }
        }

        public override IMvxCommand ShowAllRepliesCommand
        {
            get
            {
                return new MvxCommand<Comment>(comment =>
                {
                    _trackEventManager.TrackContentEvent("Opened Show All Replies");

                    // A reply opens its parent's thread, so the thread always starts at a
                    // top-level comment. For example, a reply whose ParentCommentId is 7 opens the
                    // thread of comment 7, and comment 7 itself opens the same thread.
                    var showCommentsThreadforCommentId=comment.IsCommentReply ? comment.ParentCommentId : comment.Id;

                    var selectedComment = CommentsModel.GetComment(showCommentsThreadforCommentId);

                    var viewModelParams = new CommentThreadViewModelParams(SelectedFeedItem, selectedComment);
                    // Any pending reply target on this page is cleared before the thread page
                    // takes over.
                    CancelReplyToCommentCommand.Execute();
                    _navigationService.Navigate<CommentThreadViewModel, CommentThreadViewModelParams>(viewModelParams);
                });
            }
        }

        public IMvxCommand GetMediaTappedCommand(IVideoPlayer videoPlayer)
        {
            // Called once per media block with that block's player, so each block gets its own
            // command.
            return _mediaTappedCommandFactory.Create(videoPlayer,SelectedFeedItem);
        }

        public override void ViewDestroy(bool viewFinishing = true)
        {
            base.ViewDestroy(viewFinishing);
            // Pairs with the start activity recorded on the first rendering.
            _analyticsController.RecordActivity(AnalyticsActivityType.StopViewingContent, SelectedFeedItem, DateTime.UtcNow);

        }

        public IMvxCommand LikeToggleCommand
        {
            get
            {
                // OpenAccessAwareCommand shows the sign-in message to users without access. The
                // last argument disables the command while either a like or an unlike is being
                // saved.
                return new OpenAccessAwareCommand(LocalizationResources.SignInToLikeContentDialogMessage,
                    () =>
                    {
                        // A like and an unlike are mutually exclusive. An existing unlike must be
                        // removed before liking, and this path stops without sending anything.
                        if (SelectedFeedItem.IsUnliked)
                        {
                            // The alert is not awaited; the handler returns immediately.
                            PlatformServices.DialogProvider.DisplayAlert("", "Please remove your 👎 first.", LocalizationResources.DialogButtonOk);
                            return;
                        }
                        // LikeToggleAction only runs through the connectivity-aware request, and
                        // the boolean is passed as it stands.
                        var networkAwareMessage = new ConnectivityAwareActionMessage(LikeToggleAction, true, null, null);
                        MessageBroker.SendRequest<ConnectivityAwareActionMessage, bool>(networkAwareMessage);
                        
                    }, null, () => IsSavingLike == false && IsSavingUnlike == false);
            }
        }

        public IMvxCommand UnlikeToggleCommand
        {
            get
            {
                return new OpenAccessAwareCommand(LocalizationResources.SignInToLikeContentDialogMessage,
                    () =>
                    {
                        // Mirror of the like check: an existing like blocks an unlike.
                        if (SelectedFeedItem.IsLiked)
                        {
                            PlatformServices.DialogProvider.DisplayAlert("", "Please remove your 👍 first.", LocalizationResources.DialogButtonOk);
                            return;
                        }
                        var networkAwareMessage = new ConnectivityAwareActionMessage(UnlikeToggleAction, true, null, null);
                        MessageBroker.SendRequest<ConnectivityAwareActionMessage, bool>(networkAwareMessage);
                    }, null, () => IsSavingLike==false && IsSavingUnlike==false);
            }
        }

        public IMvxCommand ViewResponsesCommand
        {
            get
            {
                // Reuses the like sign-in message as the prompt for users without access.
                return new OpenAccessAwareCommand(LocalizationResources.SignInToLikeContentDialogMessage, () =>
                {
                    // Both response lists are taken from the item as they are at the moment of the
                    // tap.
                    var parameter = new AvailabilityResponseViewModelParameter(SelectedFeedItem.LikeUsers, SelectedFeedItem.UnlikeUsers);
                    _navigationService.Navigate<AvailabilityResponseViewModel, AvailabilityResponseViewModelParameter>(parameter);
                }, null);
            }
        }

        #endregion


        #region Methods

        /// <summary>
        /// ToList passes the message a separate list, so later changes to CommentAttachments do not
        /// alter a message already created.
        /// </summary>
        protected override PublishCommentMessage CreatePublishCommentMessage() => new PublishCommentMessage(SelectedFeedItem, SelectedReplyTargetComment, CommentText, CommentAttachments.ToList());

        #endregion

        #region Private Methods

        private async Task UnpublishChannelFeedItemAction()
        {
            // The user must confirm; declining ends here with nothing sent.
            var isActionConfirmed = await PlatformServices.DialogProvider.DisplayAlert(LocalizationResources.UnpostContentDialogTitle, null, LocalizationResources.ContinueButton, LocalizationResources.DialogButtonCancel);

            if (isActionConfirmed == false) return;

            // The page closes before the request is sent, so the result alert is shown over
            // whatever page comes next.
            _navigationService.Close(this);

            InvocationHelper.InvokeOnBackgroundThreadAsync(() =>
            {
                var networkAwareMessage = new ConnectivityAwareActionMessage(async () => {

                    var message = new UnpublishChannelFeedItemMessage(SelectedFeedItem);

                    var result = await MessageBroker.SendRequest<UnpublishChannelFeedItemMessage, bool>(message);

                    // On success the alert's title is the item's title and its message is the
                    // success text. On failure both the issue title and the issue message are
                    // used.
                    var title = result ? SelectedFeedItem.Title : LocalizationResources.UnpostFeedItemIssueTitle;
                    var msg = result ? LocalizationResources.UnpostFeedItemSuccessTitle : LocalizationResources.UnpostFeedItemIssueMessage;
                    await PlatformServices.DialogProvider.DisplayAlert(title, msg, LocalizationResources.DialogButtonOk);
                }, true, null, null);
                MessageBroker.SendRequest<ConnectivityAwareActionMessage, bool>(networkAwareMessage);
            });

        }

        /// <summary>
        /// Admins may unpost any item, signed-in users only their own items (matched by user Id
        /// against AuthorUserId), and signed-out users none.
        /// </summary>
        private bool CheckCanCurrentUserUnpost()
        {
            if (_userModel.CurrentUser != null)
            {
                if (_userModel.CurrentUser.IsAdmin)
                {
                    return true;
                }

                return _userModel.CurrentUser.Id.Equals(SelectedFeedItem.AuthorUserId);
            }

            return false;
        }

        /// <summary>
        /// Asks for confirmation, then sends the report request through the connectivity-aware
        /// wrapper without waiting for it. The request's boolean result becomes _isContentReported.
        /// </summary>
        private async Task ReportChannelFeedItemAction()
        {
            var isActionConfirmed = await PlatformServices.DialogProvider.DisplayAlert(LocalizationResources.ReportContentDialogTitle, null, LocalizationResources.DialogButtonYes, LocalizationResources.DialogButtonNo);

            if (isActionConfirmed == false)
                return;

            InvocationHelper.InvokeOnBackgroundThreadAsync(() =>
            {
                var networkAwareMessage = new ConnectivityAwareActionMessage(async () => {
                    var message = new ReportInappropriateChannelFeedItemMessage(SelectedFeedItem);
                    _isContentReported = await MessageBroker.SendRequest<ReportInappropriateChannelFeedItemMessage, bool>(message);
                }, true, null, null);
                MessageBroker.SendRequest<ConnectivityAwareActionMessage, bool>(networkAwareMessage);
            });

        }

        /// <summary>
        /// Uses the same rule as CheckCanCurrentUserUnpost: admin, or the item's author, and never
        /// a signed-out user.
        /// </summary>
        private bool CheckCanCurrentUserEdit()
        {
            if (_userModel.CurrentUser != null)
            {
                if (_userModel.CurrentUser.IsAdmin)
                {
                    return true;
                }

                return _userModel.CurrentUser.Id.Equals(SelectedFeedItem.AuthorUserId);
            }

            return false;
        }

        private Task EditChannelFeedItemAction()
        {
            // The returned task completes with the background invocation, which the action sheet
            // command awaits before it finishes.
            return InvocationHelper.InvokeOnBackgroundThreadAsync(() =>
            {
                _navigationService.Navigate<ChannelFeedItemEditorViewModel, ChannelFeedItem>(SelectedFeedItem);
            });
        }

        private void LikeToggleAction()
        {
            // The flag is set before the request starts, so both like commands are disabled right
            // away.
            IsSavingLike = true;
            InvocationHelper.InvokeOnBackgroundThreadAsync(() =>
            {
                var message = new LikeMessage(SelectedFeedItem);
                // ContinueWith runs whether the request succeeds, returns false or faults, so the
                // flag is always cleared once the request ends.
                MessageBroker.SendRequest<LikeMessage, bool>(message).ContinueWith(task =>
                {
                    IsSavingLike = false;
                });
            });
            
        }

        private void UnlikeToggleAction()
        {
            // Same flow as LikeToggleAction, using UnlikeMessage and the IsSavingUnlike flag.
            IsSavingUnlike = true;
            InvocationHelper.InvokeOnBackgroundThreadAsync(() =>
            {
                var message = new UnlikeMessage(SelectedFeedItem);
                MessageBroker.SendRequest<UnlikeMessage, bool>(message).ContinueWith(task =>
                {
                    IsSavingUnlike = false;
                });
            });
           
        }
        #endregion

    }
}
