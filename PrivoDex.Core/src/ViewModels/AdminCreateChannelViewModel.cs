/*
 * Creates a new channel, optionally under a parent, from a name and an optional icon.
 * NextViewCommand sends the creation request and, on success, opens the settings view for the new
 * channel with this view model as its root. Closing from settings then targets this creation view.
 */
using PrivoDex.Core.ApiLib.Extensions;
using PrivoDex.Core.ApiLib.Localization;
using PrivoDex.Core.Messaging.Messages;
using PrivoDex.Core.Models.ValueObjects;
using PrivoDex.Core.Utilities;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Input;

namespace PrivoDex.Core.ViewModels
{
    public class AdminCreateChannelViewModel : BaseAdminChannelViewModel<Channel>
    {
        /// <summary>
        /// Null when Prepare receives no channel, which asks for a channel with no parent.
        /// </summary>
        private Guid? _parentChannelId;

        public ICommand NextViewCommand => new MvxAsyncCommand(NextViewCommand_Handler, NextViewCommand_CanExecute);

        public override void Prepare(Channel parameter)
        {
            _parentChannelId = parameter?.Id;
        }

        /// <summary>
        /// Re-raising NextViewCommand makes bindings re-evaluate NextViewCommand_CanExecute
        /// whenever Name changes.
        /// </summary>
        protected override MvxInpcInterceptionResult InterceptRaisePropertyChanged(PropertyChangedEventArgs changedArgs)
        {
            if (changedArgs.PropertyName.Equals(nameof(Name)))
            {
                RaisePropertyChanged(nameof(NextViewCommand));
            }

            return base.InterceptRaisePropertyChanged(changedArgs);
        }

        private Task NextViewCommand_Handler()
        {
            return InvocationHelper.InvokeOnBackgroundThreadAsync(async () =>
            {
                if (IconAttachment != null && (IconAttachment.UploadState == MediaAttachmentUploadState.InProgress ||
                    IconAttachment.UploadState == MediaAttachmentUploadState.NotStarted))
                {
                    // An unfinished icon upload prompts the user; a false result from the dialog
                    // stops the handler before any request is made.
                    if (!await PlatformServices.DialogProvider.DisplayAlert(LocalizationResources.DialogTitleAttachmentsNotReadyText, null, default(string), LocalizationResources.DialogButtonOk))
                    {
                        return;
                    }
                }

                var busyDialog = await PlatformServices.DialogProvider.CreateBusyAlertOnMainThread();
                await busyDialog.Display();

                // The icon id is null when there is no attachment.
                var createChannelMessage = new AdminCreateChannelMessage(Name, IconAttachment?.RemoteSourceId, _parentChannelId);
                var channel = await MessageBroker.SendRequest<AdminCreateChannelMessage, AdminChannel>(createChannelMessage);

                await busyDialog.Cancel();

                // A null reply means creation failed; the user stays on this view to try again.
                if (channel == null)
                {
                    await PlatformServices.DialogProvider.DisplayAlert(LocalizationResources.ChannelCreationFailedMessage, null, LocalizationResources.DialogButtonOk);
                    return;
                }

                // Passing this as the root makes the settings view close this creation view when
                // it is dismissed.
                var viewModelParameter = new AdminChannelSettingsViewModelParameter(channel.Id, this);
                await NavigationService.Navigate<AdminChannelSettingsViewModel, AdminChannelSettingsViewModelParameter>(viewModelParameter);
            });
        }

        private bool NextViewCommand_CanExecute()
        {
            // Next is enabled only while Name is neither null nor empty.
            return !string.IsNullOrEmpty(Name);
        }
    }
}
