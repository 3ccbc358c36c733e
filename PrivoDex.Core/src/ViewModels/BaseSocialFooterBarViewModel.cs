/*
 * Drives the social footer bar shown under a channel feed item. It handles comment writing with an
 * optional reply target and media attachments, and it toggles bookmarks and offline availability.
 * User actions are wrapped in `OpenAccessAwareCommand` for the sign-in gate and in
 * `ConnectivityAwareActionMessage` requests. These are sent through `MessageBroker`, which also
 * carries the publish, bookmark, download, media picker and upload messages. Subclasses set
 * `SelectedFeedItem` and build the `PublishCommentMessage`. Changes on the selected item are
 * re-raised as this view model's own properties. `ViewDestroy` cancels unfinished uploads and
 * detaches the attachment collection handler.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;

using PrivoDex.Core.ApiLib.Controllers;
using PrivoDex.Core.ApiLib.Localization;
using PrivoDex.Core.ApiLib.ViewModels;
using PrivoDex.Core.Commands;
using PrivoDex.Core.Messaging;
using PrivoDex.Core.Messaging.Messages;
using PrivoDex.Core.Models.ValueObjects;
using PrivoDex.Core.Utilities;

using MvvmCross.Commands;
using MvvmCross.ViewModels;

using Xamarin.Essentials;

using PrivoDex.Core.ApiLib.Models.ValueObjects;
using PrivoDex.Core.ApiLib.Utilities.Platform;
using MediaPickerOptions = PrivoDex.Core.ApiLib.Models.ValueObjects.MediaPickerOptions;

namespace PrivoDex.Core.ViewModels
{
    public abstract class BaseSocialFooterBarViewModel : BaseNetworkStatusMonitoringViewModel, ISocialFooterBarViewModel
    {
        CommentEditorStates _commentEditorState;
        ChannelFeedItem _selectedfeedItem;
        Comment _selectedReplyTargetComment;
        string _commentText;
        bool _isSavingBookmark;

        /// <summary>
        /// Subclasses build the publish request from the current comment state.
        /// `PublishCommentAction` reads the returned message's `CommentAttachments` to decide
        /// whether uploads are still pending.
        /// </summary>
        protected abstract PublishCommentMessage CreatePublishCommentMessage();

        public BaseSocialFooterBarViewModel(IMessageBroker messageBroker, IPlatformServices platformServices, INetworkStatusController networkStatusController) : base(networkStatusController)
        {
            MessageBroker = messageBroker;
            PlatformServices = platformServices;

            // The editor state is read from remote config once, at construction. If commenting is
            // switched off, it starts as `Disabled`.
            CommentEditorState = AppConfigManager.Current.RemoteConfig.IsCommentingEnabled ? CommentEditorStates.Ready : CommentEditorStates.Disabled;

            CommentAttachments = new MvxObservableCollection<IMediaAttachment>();
            // Keeps `HasCommentAttachments` notifications in step with the collection.
            // `ViewDestroy` removes this handler.
            CommentAttachments.CollectionChanged += CommentAttachments_CollectionChanged;
        }

        public ChannelFeedItem SelectedFeedItem
        {
            get
            {
                return _selectedfeedItem;
            }

            // Moves the `PropertyChanged` subscription from the old item to the new one, so
            // forwarded notifications only come from the current item. Assigning the same instance
            // returns early and does not subscribe twice.
            protected set
            {
                if (_selectedfeedItem == value)
                {
                    return;
                }

                if (_selectedfeedItem != null)
                {
                    _selectedfeedItem.PropertyChanged -= SelectedfeedItem_PropertyChanged;
                }

                _selectedfeedItem = value;

                if (_selectedfeedItem != null)
                {
                    _selectedfeedItem.PropertyChanged += SelectedfeedItem_PropertyChanged;
                }

                RaisePropertyChanged(nameof(SelectedFeedItem));
            }
        }

        #region Events

        public event EventHandler<Comment> NewCommentPublished;

        #endregion

        #region Properties.Model.Public

        public CommentEditorStates CommentEditorState
        {
            get
            {
                return _commentEditorState;
            }

            protected set
            {
                if (_commentEditorState == value)
                {
                    return;
                }

                _commentEditorState = value;

                RaisePropertyChanged(nameof(CommentEditorState));
            }
        }

        public string CommentText
        {
            get
            {
                return _commentText;
            }

            set
            {
                if (_commentText == value)
                {
                    return;
                }

                _commentText = value;

                RaisePropertyChanged(nameof(CommentText));

                // Any non-empty text starts the sign-in check in `CommentInteraction`. The
                // returned task is not awaited, so the setter returns at once. Clearing the text
                // to null or empty skips the check.
                if (!string.IsNullOrEmpty(value))
                {
                    CommentInteraction();
                }
            }
        }

        /// <summary>
        /// Reads straight through to `SelectedFeedItem`, so that item must be set before a binding
        /// reads this. The same holds for `OfflineState` and `IsAvailableOffline`.
        /// </summary>
        public bool IsBookmarked
        {
            get
            {
                return SelectedFeedItem.IsBookmarked;
            }
        }

        public ChannelFeedItemOfflineState OfflineState
        {
            get
            {
                return SelectedFeedItem.OfflineState;
            }
        }

        public bool IsAvailableOffline
        {
            get
            {
                return SelectedFeedItem.IsAvailableOffline;
            }
        }

        public bool IsSavingBookmark
        {
            get
            {
                return _isSavingBookmark;
            }

            private set
            {
                if (_isSavingBookmark == value)
                {
                    return;
                }

                _isSavingBookmark = value;

                RaisePropertyChanged(nameof(IsSavingBookmark));
            }
        }

        /// <summary>
        /// Read from remote config on every get. No change notification is ever raised for it.
        /// </summary>
        public bool IsLikeEnabled
        {
            get
            {
                return AppConfigManager.Current.RemoteConfig.IsLikeEnabled;
            }
        }

        #endregion

        #region Properties.Model.Commenting

        public bool IsReplyingToComment
        {
            get
            {
                return SelectedReplyTargetComment != null;
            }
        }

        public Comment SelectedReplyTargetComment
        {
            get
            {
                return _selectedReplyTargetComment;
            }

            // Only set through `SelectCommentAsReplyTargetCommand`, `CancelReplyToCommentCommand`
            // and a successful publish. The previous target's selection flag is cleared before the
            // new target is flagged.
            private set
            {
                if (value == _selectedReplyTargetComment)
                {
                    return;
                }

                if (_selectedReplyTargetComment != null)
                {
                    _selectedReplyTargetComment.IsSelectedAsReplyTarget = false;
                }

                _selectedReplyTargetComment = value;

                // Prepopulate the comment with "@FullName " when @-ing a comment
                if (_selectedReplyTargetComment != null)
                {
                    _selectedReplyTargetComment.IsSelectedAsReplyTarget = true;

                    // This goes through the `CommentText` setter. For an author named "Ana Lee"
                    // the text becomes "@Ana Lee ", which is non-empty and so also starts the
                    // sign-in check.
                    CommentText = "@" + _selectedReplyTargetComment.AuthorFullName + " ";
                }
                else
                {
                    // Dropping the reply target also discards any typed text.
                    CommentText = null;
                }

                RaisePropertyChanged(nameof(SelectedReplyTargetComment));
                RaisePropertyChanged(nameof(IsReplyingToComment));
            }
        }

        #endregion

        #region Commands.Public

        /// <summary>
        /// Like the other commands here, this getter builds a new command instance on each read. An
        /// empty text with no attachments does nothing. Otherwise publishing runs as a
        /// connectivity-aware request through the broker.
        /// </summary>
        public IMvxCommand PublishCommentCommand => new OpenAccessAwareCommand(LocalizationResources.SignInToCommentDialogMessage, () =>
        {
            if (string.IsNullOrEmpty(CommentText) && !CommentAttachments.Any())
            {
                return;
            }

            ConnectivityAwareActionMessage message = new ConnectivityAwareActionMessage(() => PublishCommentAction());
            MessageBroker.SendRequest<ConnectivityAwareActionMessage, bool>(message);
        });
        public IMvxCommand SelectCommentAsReplyTargetCommand => new MvxCommand<Comment>(comment => SelectedReplyTargetComment = comment);
        /// <summary>
        /// The loop walks a copy of the collection. Uploads already `Complete` keep their state;
        /// all others are marked `Cancelled` before the list is cleared. Resetting the reply target
        /// then also clears `CommentText`.
        /// </summary>
        public IMvxCommand CancelReplyToCommentCommand => new MvxCommand(() =>
        {
            foreach (var attachment in CommentAttachments.ToList())
            {
                if (attachment.UploadState != MediaAttachmentUploadState.Complete)
                {
                    attachment.UploadState = MediaAttachmentUploadState.Cancelled;
                }
            }
            CommentAttachments.Clear();
            SelectedReplyTargetComment = null;
        });
        /// <summary>
        /// Removal is published directly, while downloading is wrapped in a connectivity-aware
        /// request. `CanExecute` is false while the item is `Downloading` or `Removing`.
        /// </summary>
        public IMvxCommand OfflineStateToggleCommand => new MvxCommand(() =>
        {
            if (SelectedFeedItem.IsAvailableOffline)
            {
                MessageBroker.PublishAsync(new RemoveOfflineChannelFeedItemMessage(SelectedFeedItem));
            }
            else
            {
                ConnectivityAwareActionMessage message = new ConnectivityAwareActionMessage(() =>
                {
                    MessageBroker.PublishAsync(new DownloadOnlineChannelFeedItemMessage(SelectedFeedItem));
                });
                MessageBroker.SendRequest<ConnectivityAwareActionMessage, bool>(message);
            }
        }, () => SelectedFeedItem.OfflineState != ChannelFeedItemOfflineState.Downloading && SelectedFeedItem.OfflineState != ChannelFeedItemOfflineState.Removing);
        /// <summary>
        /// The sign-in gate runs first, then the toggle goes through the connectivity-aware request
        /// path.
        /// </summary>
        public IMvxCommand BookmarkToggleCommand => new OpenAccessAwareCommand(LocalizationResources.SignInToBookmarkContentDialogMessage, () =>
        {
            ConnectivityAwareActionMessage message = new ConnectivityAwareActionMessage(() => BookmarkToggleAction());
            MessageBroker.SendRequest<ConnectivityAwareActionMessage, bool>(message);
        });
        public IMvxCommand AddCommentAttachmentCommand => new MvxAsyncCommand(AddCommentAttachmentCommand_Handler);

        #endregion

        #region Properties.Commenting

        public MvxObservableCollection<IMediaAttachment> CommentAttachments { get; }
        /// <summary>
        /// Computed on each read. Change notifications come from
        /// `CommentAttachments_CollectionChanged`.
        /// </summary>
        public bool HasCommentAttachments => CommentAttachments.Any();

        #endregion

        #region Methods

        public override void ViewDestroy(bool viewFinishing = true)
        {
            // Runs while the collection handler is still attached, so clearing the attachments
            // still raises `HasCommentAttachments`.
            CancelReplyToCommentCommand.Execute();

            CommentAttachments.CollectionChanged -= CommentAttachments_CollectionChanged;

            base.ViewDestroy(viewFinishing);
        }

        #endregion

        #region Helpers.Commenting

        /// <summary>
        /// Sets the editor to `Busy` for the whole attempt and always returns it to `Ready`,
        /// including on an early exit. A null result is treated as failure, and the text, reply
        /// target and attachments are kept so the comment can be sent again.
        /// </summary>
        private async void PublishCommentAction()
        {
            CommentEditorState = CommentEditorStates.Busy;

            Comment result = null;

            var message = CreatePublishCommentMessage();

            if (message.CommentAttachments.Any(a => a.UploadState != MediaAttachmentUploadState.Complete))
            {
                // Shown when any attachment in the message has not finished uploading. A false
                // answer aborts the publish; otherwise publishing goes ahead with the attachments
                // as they are.
                if (await PlatformServices.DialogProvider.DisplayAlert(LocalizationResources.DialogTitleAttachmentsNotReadyText, null, null, LocalizationResources.DialogButtonOk) == false)
                {
                    CommentEditorState = CommentEditorStates.Ready;
                    return;
                }
            }

            // The broker request is awaited on a background thread. `result` is captured by the
            // lambda and read once the await returns.
            await InvocationHelper.InvokeOnBackgroundThreadAsync(async () =>
            {
                result = await MessageBroker.SendRequest<PublishCommentMessage, Comment>(message);
            });

            // On success, the composer is reset: clearing the reply target also clears the text,
            // and the attachment list is emptied.
            if (result != null)
            {
                CommentText = null;
                SelectedReplyTargetComment = null;
                CommentAttachments.Clear();
            }

            CommentEditorState = CommentEditorStates.Ready;

            if (result != null)
            {
                // Waits 1000 ms on a background thread after the editor is `Ready` again, and only
                // then raises `NewCommentPublished` with the created comment.
                await InvocationHelper.InvokeOnBackgroundThreadAsync(async () =>
                {
                    await Task.Delay(1000);
                });

                NewCommentPublished?.Invoke(this, result);
            }
        }

        #endregion

        #region Helpers.Bookmarking

        /// <summary>
        /// Sets `IsSavingBookmark` before the background work starts. The background task itself is
        /// not awaited.
        /// </summary>
        void BookmarkToggleAction()
        {
            IsSavingBookmark = true;

            InvocationHelper.InvokeOnBackgroundThreadAsync(() =>
            {
                // Chooses `Remove` or `Add` from the item's bookmark state at the moment the
                // message is built.
                var message = new BookmarkMessage(SelectedFeedItem.IsBookmarked ? BookmarkAction.Remove : BookmarkAction.Add, SelectedFeedItem);

                // The continuation resets `IsSavingBookmark` once the request task ends, whether
                // it succeeded or not.
                MessageBroker.SendRequest<BookmarkMessage, bool>(message).ContinueWith(task => IsSavingBookmark = false);
            });
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Re-raises the feed item's changes under this view model's names. Property names not
        /// listed here are ignored.
        /// </summary>
        void SelectedfeedItem_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals(nameof(ChannelFeedItem.IsBookmarked)))
            {
                RaisePropertyChanged(nameof(IsBookmarked));
            }
            else if (e.PropertyName.Equals(nameof(ChannelFeedItem.OfflineState)))
            {
                RaisePropertyChanged(nameof(OfflineState));
                // Makes bindings read `OfflineStateToggleCommand` again. Each read creates a new
                // command whose `CanExecute` reflects the new offline state.
                RaisePropertyChanged(nameof(OfflineStateToggleCommand));
            }
            if (e.PropertyName.Equals(nameof(ChannelFeedItem.IsAvailableOffline)))
            {
                RaisePropertyChanged(nameof(IsAvailableOffline));
            }
        }

        #endregion

        #region Handlers.Commanding

        async Task AddCommentAttachmentCommand_Handler()
        {
            // Stops before any picker is shown if `CommentInteraction` reports that sign-in access
            // was not granted.
            var interactionResult = await CommentInteraction();
            if (!interactionResult)
            {
                return;
            }

            if (DeviceInfo.Platform == DevicePlatform.iOS)
            {
                /*
                 * Workaround HACK for https://github.com/mvvmcross/MvvmCross/issues/2709
                 * -------------------------------------------------------------- */
                await Task.Delay(600);
            }

            var cancelAction = LocalizationResources.DialogButtonCancel;
            var libraryAction = LocalizationResources.DialogButtonChooseFromLibraryText;
            var cameraAction = LocalizationResources.DialogButtonUseCameraText;

            var action = await PlatformServices.DialogProvider.DisplayActionSheet(
                LocalizationResources.DialogTitleAddCommentAttachmentText,
                cancelAction,
                null,
                libraryAction,
                cameraAction);

            // The chosen action is matched by its localized label. Any result other than the
            // cancel or library label selects the camera.
            if (action == cancelAction)
            {
                return;
            }

            // Both images and videos can be picked, several at a time. Intermediate files are
            // kept.
            var request = new MediaPickerMessage(new MediaPickerOptions(action == libraryAction ? MediaPickerSource.Library : MediaPickerSource.Camera, MediaPickerMediaType.Image, MediaPickerMediaType.Video)
            {
                AllowMultipleSelection = true,
                ClearIntermediateFiles = false
            });

            var response = await MessageBroker.SendRequest<MediaPickerMessage, MediaPickerResult>(request);

            // Each picked file becomes an attachment view model that can remove itself through
            // `RemoveCommentAttachment`. It is added to the list first, and then its upload is
            // published without being awaited.
            foreach (var file in response.Files)
            {
                var attachmentViewModel = new MediaAttachmentViewModel(file, RemoveCommentAttachment);
                CommentAttachments.Add(attachmentViewModel);

                var uploadCommand = new UploadMediaAttachmentMessage(attachmentViewModel);
                MessageBroker.PublishAsync(uploadCommand);
            }
        }

        #endregion

        #region Event Handlers

        void CommentAttachments_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            RaisePropertyChanged(nameof(HasCommentAttachments));
        }

        #endregion

        #region Helpers.Commenting

        void RemoveCommentAttachment(IMediaAttachment mediaAttachment)
        {
            // The attachment is marked `Cancelled` before it leaves the list.
            mediaAttachment.UploadState = MediaAttachmentUploadState.Cancelled;
            CommentAttachments.Remove(mediaAttachment);
        }

        protected PrivoDex.Core.Messaging.IMessageBroker MessageBroker { get; }
        protected PrivoDex.Core.ApiLib.Utilities.Platform.IPlatformServices PlatformServices { get; }

        /// <summary>
        /// Turns the callback-based `OpenAccessAwareCommand` into a `Task&lt;bool&gt;`: the first
        /// callback yields true and the second yields false. The task only completes when one of
        /// them runs. The command is executed on a background thread.
        /// </summary>
        Task<bool> CommentInteraction()
        {
            TaskCompletionSource<bool> tcs = new TaskCompletionSource<bool>();

            InvocationHelper.InvokeOnBackgroundThreadAsync(() =>
            {
                new OpenAccessAwareCommand(LocalizationResources.SignInToCommentDialogMessage,
                                           () => { tcs.SetResult(true); },
                                           () => { tcs.SetResult(false); }).Execute();
            });

            return tcs.Task;
        }

        #endregion
    }

    /// <summary>
    /// Adds the typed `Prepare` step from `IMvxViewModel&lt;TParameter&gt;` to the footer bar base
    /// class and leaves its body to subclasses.
    /// </summary>
    public abstract class BaseSocialFooterBarViewModel<TParameter> : BaseSocialFooterBarViewModel, IMvxViewModel<TParameter>
    {
        public BaseSocialFooterBarViewModel(IMessageBroker messageBroker, IPlatformServices platformServices, INetworkStatusController networkStatusController) : base(messageBroker, platformServices, networkStatusController)
        {
        }

        #region Methods

        public abstract void Prepare(TParameter parameter);

        #endregion
    }
}
