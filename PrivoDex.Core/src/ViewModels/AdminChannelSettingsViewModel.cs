/*
 * Edits an existing channel's name, link, icon, access level and publisher rights. Initialize
 * loads the channel by id and copies it into bindable properties through UpdateViewModel. The user
 * edits those properties, and Done writes them back onto the same channel object through
 * UpdateChannel before sending it. The three access flags keep themselves mutually exclusive
 * through their setters. When the view was opened from another view, closing targets that root
 * view model instead of this one.
 */
using PrivoDex.Core.ApiLib.Extensions;
using PrivoDex.Core.ApiLib.Localization;
using PrivoDex.Core.ApiLib.Utilities.Platform;
using PrivoDex.Core.Collections;
using PrivoDex.Core.Messaging.Messages;
using PrivoDex.Core.Models.ValueObjects;
using PrivoDex.Core.Utilities;
using MvvmCross.Commands;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Input;
using MvvmCross.ViewModels;

namespace PrivoDex.Core.ViewModels
{
    public class AdminChannelSettingsViewModel : BaseAdminChannelViewModel<AdminChannelSettingsViewModelParameter>
    {
        /// <summary>
        /// Raised at the end of UpdateViewModel; IsChannelSettingsLoaded records the same fact, so
        /// a subscriber attached after the event fired can still see that loading finished.
        /// </summary>
        public event EventHandler ChannelSettingsLoaded;

        private AdminChannelSettingsViewModelParameter _viewModelParameters;
        /// <summary>
        /// Null until Initialize finishes loading; UpdateViewModel and UpdateChannel read and write
        /// this one instance.
        /// </summary>
        private AdminChannel _channel;
        private string _hyperlinkUrl;
        private bool _hasPublicAccess;
        private bool _hasSecureAccess;
        private bool _hasPrivateAccess;

        public bool IsChannelSettingsLoaded;

        public SynchronizedFilterAndSortCollection<AdminChannelPermission> Participants { get; private set; }
        /// <summary>
        /// True only when the parameter gave no RootViewModel.
        /// </summary>
        public bool IsEntryView { get; private set; }

        public string HyperlinkUrl
        {
            get { return _hyperlinkUrl; }
            set
            {
                if (_hyperlinkUrl == value)
                {
                    return;
                }

                _hyperlinkUrl = value;
                RaisePropertyChanged(nameof(HyperlinkUrl));
            }
        }

        /// <summary>
        /// Setting any of the three access flags to true clears the other two. After each change,
        /// EnsureChannelAccessSelected turns private access back on whenever neither public nor
        /// secure access is set. For example, clearing HasPublicAccess while the other two are
        /// false makes HasPrivateAccess true. Clearing HasPrivateAccess alone sets it straight back
        /// to true.
        /// </summary>
        public bool HasPublicAccess
        {
            get { return _hasPublicAccess; }
            set
            {
                if (_hasPublicAccess == value)
                {
                    return;
                }

                _hasPublicAccess = value;

                if (_hasPublicAccess)
                {
                    HasSecureAccess = false;
                    HasPrivateAccess = false;
                }

                RaisePropertyChanged(nameof(HasPublicAccess));
                EnsureChannelAccessSelected();
            }
        }

        public bool HasSecureAccess
        {
            get { return _hasSecureAccess; }
            set
            {
                if (_hasSecureAccess == value)
                {
                    return;
                }

                _hasSecureAccess = value;

                if (_hasSecureAccess)
                {
                    HasPublicAccess = false;
                    HasPrivateAccess = false;
                }

                RaisePropertyChanged(nameof(HasSecureAccess));
                EnsureChannelAccessSelected();
            }
        }

        public bool HasPrivateAccess
        {
            get { return _hasPrivateAccess; }
            set
            {
                if (_hasPrivateAccess == value)
                {
                    return;
                }

                _hasPrivateAccess = value;

                if (_hasPrivateAccess)
                {
                    HasPublicAccess = false;
                    HasSecureAccess = false;
                }

                RaisePropertyChanged(nameof(HasPrivateAccess));
                EnsureChannelAccessSelected();
            }
        }

        public ICommand DoneCommand => new MvxAsyncCommand(DoneCommand_Handler, DoneCommand_CanExecure);
        public ICommand SelectParticipantsCommand => new MvxAsyncCommand(SelectParticipantsCommand_Handler);
        public ICommand DeleteChannelCommand => new MvxAsyncCommand(DeleteChannelCommand_Handler);
        public ICommand TogglePublisherCommand => new MvxAsyncCommand<AdminChannelPermission>(TogglePublisherCommand_Handler);

        public override void Prepare(AdminChannelSettingsViewModelParameter parameter)
        {
            _viewModelParameters = parameter;
            IsEntryView = parameter.RootViewModel == null;
        }

        public override async Task Initialize()
        {
            // Base initialization runs first; the channel is then loaded off the UI thread.
            await base.Initialize();

            await InvocationHelper.InvokeOnBackgroundThreadAsync(async () =>
            {
                var loadChannelMessage = new AdminLoadChannelSettingsMessage(_viewModelParameters.ChannelId);
                _channel = await MessageBroker.SendRequest<AdminLoadChannelSettingsMessage, AdminChannel>(loadChannelMessage);

                // A null result means the channel cannot be edited here: the user is told, and the
                // view closes without filling any properties.
                if (_channel == null)
                {
                    await PlatformServices.DialogProvider.DisplayAlert(LocalizationResources.DialogTitleChannelNotEditableText, null, LocalizationResources.DialogButtonOk);
                    await DismissViewCommand_Handler();
                    return;
                }

                UpdateViewModel();
            });
        }

        protected override Task DismissViewCommand_Handler()
        {
            // When the create view opens this one, it passes itself as the root, so the close is
            // aimed at that view instead of this one.
            return NavigationService.Close(_viewModelParameters.RootViewModel ?? this);
        }

        /// <summary>
        /// Re-raising DoneCommand makes bindings read a new command instance, so
        /// DoneCommand_CanExecure runs again after every Name change.
        /// </summary>
        protected override MvxInpcInterceptionResult InterceptRaisePropertyChanged(PropertyChangedEventArgs changedArgs)
        {
            if (changedArgs.PropertyName.Equals(nameof(Name)))
            {
                RaisePropertyChanged(nameof(DoneCommand));
            }

            return base.InterceptRaisePropertyChanged(changedArgs);
        }

        private Task DoneCommand_Handler()
        {
            return InvocationHelper.InvokeOnBackgroundThreadAsync(async () =>
            {
                // An icon whose upload has not finished asks the user to confirm; a false result
                // from the dialog ends the handler before anything is changed.
                if (IconAttachment != null && (IconAttachment.UploadState == MediaAttachmentUploadState.InProgress ||
                    IconAttachment.UploadState == MediaAttachmentUploadState.NotStarted))
                {
                    if (!await PlatformServices.DialogProvider.DisplayAlert(LocalizationResources.DialogTitleAttachmentsNotReadyText, null, LocalizationResources.ContinueButton, LocalizationResources.DialogButtonCancel))
                    {
                        return;
                    }
                }

                // Edits are copied onto _channel before the request, so they stay on that object
                // even if saving fails.
                UpdateChannel();

                var busyDialog = await PlatformServices.DialogProvider.CreateBusyAlertOnMainThread();
                await busyDialog.Display();

                var updateMessage = new AdminUpdateChannelMessage(_channel);
                var success = await MessageBroker.SendRequest<AdminUpdateChannelMessage, bool>(updateMessage);

                // The busy dialog is removed before the result is checked, on both the failure and
                // the success paths.
                await busyDialog.Cancel();

                if (!success)
                {
                    await PlatformServices.DialogProvider.DisplayAlert(LocalizationResources.ChannelUpdateFailedMessage, null, LocalizationResources.DialogButtonOk);
                    return;
                }

                var refreshChannelMessage = new RefreshChannelListMessage();
                // The list refresh is started without awaiting it.
                MessageBroker.SendRequest<RefreshChannelListMessage, bool>(refreshChannelMessage);

                // Close the view.
                DismissViewCommand.Execute(null);
            });
        }

        /// <summary>
        /// Done is enabled only while Name is neither null nor empty.
        /// </summary>
        private bool DoneCommand_CanExecure()
        {
            return !string.IsNullOrEmpty(Name);
        }

        private Task SelectParticipantsCommand_Handler()
        {
            // Hands the same channel object and the root, or this view when there is none, to the
            // participants view.
            var viewModelParameter = new AdminChannelParticipantsViewModelParameter(_channel, _viewModelParameters.RootViewModel ?? this);
            return NavigationService.Navigate<AdminChannelParticipantsViewModel, AdminChannelParticipantsViewModelParameter>(viewModelParameter);
        }

        /// <summary>
        /// Deletes without a busy dialog. On success it refreshes the list and closes the view; on
        /// failure it only shows an alert.
        /// </summary>
        private Task DeleteChannelCommand_Handler()
        {
            return InvocationHelper.InvokeOnBackgroundThreadAsync(async () =>
            {
                var deleteMessage = new AdminDeleteChannelMessage(_channel.Id);
                var success = await MessageBroker.SendRequest<AdminDeleteChannelMessage, bool>(deleteMessage);

                if (success)
                {
                    var refreshChannelMessage = new RefreshChannelListMessage();
                    MessageBroker.SendRequest<RefreshChannelListMessage, bool>(refreshChannelMessage);

                    // Close the view.
                    DismissViewCommand.Execute(null);
                }
                else
                {
                    await PlatformServices.DialogProvider.DisplayAlert(LocalizationResources.ChannelDeletionFailedMessage, null, LocalizationResources.DialogCancelButtonText);
                }
            });
        }

        private Task TogglePublisherCommand_Handler(AdminChannelPermission permission)
        {
            // The owner's publisher right cannot be toggled; the user gets an explanation instead.
            if (permission.UserIsChannelOwner)
            {
                return PlatformServices.DialogProvider.DisplayAlert(null, LocalizationResources.AdminChannelPublisherOwnerDialogTitle, LocalizationResources.DialogButtonOk);
            }

            // The change is made in memory only; nothing is sent until Done saves the channel.
            permission.UserCanPublish = !permission.UserCanPublish;
            return Task.CompletedTask;
        }

        /// <summary>
        /// Fills the bindable properties from the loaded channel, builds Participants and then
        /// signals that loading is complete.
        /// </summary>
        private void UpdateViewModel()
        {
            Name = _channel.Name;
            HyperlinkUrl = _channel.HyperlinkUrl;

            // Setters run in this order, and any flag set to true clears the others. For example,
            // a channel with both IsPublic and IsPrivate ends up private only. A channel with no
            // flag set leaves all three false, because each setter returns early when its value
            // does not change.
            HasPublicAccess = _channel.IsPublic;
            HasSecureAccess = _channel.IsSecure;
            HasPrivateAccess = _channel.IsPrivate;

            // The icon is shown only when IconUrl parses as an absolute URI. It is marked Complete
            // so Done does not treat it as an upload still in progress.
            if (Uri.TryCreate(_channel.IconUrl, UriKind.Absolute, out Uri icon))
            {
                IconAttachment = new MediaAttachment(MediaPickerMediaType.Image, icon)
                {
                    UploadState = MediaAttachmentUploadState.Complete
                };
            }

            var sortDescriptions = new List<string>() { nameof(Models.ValueObjects.AdminChannelPermission.UserCanView) };

            // Lists only permissions whose UserCanView is true, ordered by user name.
            Participants = new SynchronizedFilterAndSortCollection<AdminChannelPermission>(_channel.Permissions, sortDescriptions)
            {
                Filter = p => p.UserCanView,
                Comparer = new ParticipantNameEqualityComparer(),
                IsSorted = true
            };

            // Participants has a private setter with no change notification, so the property
            // change is raised by hand after the refresh.
            Participants.Refresh();
            RaisePropertyChanged(nameof(Participants));

            IsChannelSettingsLoaded = true;
            ChannelSettingsLoaded?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Copies the edited values back onto _channel for saving.
        /// </summary>
        private void UpdateChannel()
        {
            _channel.Name = Name;
            _channel.HyperlinkUrl = HyperlinkUrl;

            // Without a remote source id on the attachment, the channel keeps its previous
            // IconSourceId.
            if (IconAttachment != null && IconAttachment.RemoteSourceId != Guid.Empty)
            {
                _channel.IconSourceId = IconAttachment.RemoteSourceId;
            }

            // Private wins, then secure, and anything else saves as public. For example, all three
            // flags false saves as public.
            if (this.HasPrivateAccess)
            {
                _channel.IsPrivate = true;
                _channel.IsSecure = false;
                _channel.IsPublic = false;
            }
            else if (this.HasSecureAccess)
            {
                _channel.IsPrivate = false;
                _channel.IsSecure = true;
                _channel.IsPublic = false;
            }
            else
            {
                _channel.IsPrivate = false;
                _channel.IsSecure = false;
                _channel.IsPublic = true;
            }
        }

        private void EnsureChannelAccessSelected()
        {
            if (!this.HasPublicAccess && !this.HasSecureAccess)
            {
                HasPrivateAccess = true;
            }
        }

        /// <summary>
        /// Despite its name this is an ordering comparer. It uses culture-sensitive string.Compare
        /// on the user names, so a null name sorts before any non-null name.
        /// </summary>
        private class ParticipantNameEqualityComparer : IComparer<AdminChannelPermission>
        {
            public int Compare(AdminChannelPermission x, AdminChannelPermission y)
            {
                return string.Compare(x.User.Name, y.User.Name);
            }
        }
    }
}
