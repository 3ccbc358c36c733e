/*
 * Lets an administrator reorder the child channels of one parent. The constructor wraps the shared
 * channel list in a collection sorted by OrderIndex. Prepare stores the parent, then Initialize
 * narrows the collection to that parent's children and asks for a fresh channel list. MoveChannel
 * renumbers OrderIndex on the channel objects as the user drags. DoneCommand sends the whole
 * renumbered list in one request and closes the view only if that request succeeds.
 */
using PrivoDex.Core.ApiLib.Extensions;
using PrivoDex.Core.ApiLib.Localization;
using PrivoDex.Core.ApiLib.Utilities.Platform;
using PrivoDex.Core.Collections;
using PrivoDex.Core.Comparers;
using PrivoDex.Core.Messaging;
using PrivoDex.Core.Messaging.Messages;
using PrivoDex.Core.Models;
using PrivoDex.Core.Models.ValueObjects;
using PrivoDex.Core.Utilities;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using System.Threading.Tasks;

namespace PrivoDex.Core.ViewModels
{
    public class AdminChannelReorderViewModel : MvxViewModel<AdminChannelReorderViewModelParameter>
    {
        private readonly IMvxNavigationService _navigationService;
        private readonly IMessageBroker _messageBroker;
        private readonly IPlatformServices _platformServices;

        /// <summary>
        /// Set in Prepare and read in Initialize; MvvmCross calls Prepare first, so the filter
        /// always sees the parameter.
        /// </summary>
        private AdminChannelReorderViewModelParameter _viewModelParameter;

        public AdminChannelReorderViewModel(IAdminChannelModel adminChannelModel, IMvxNavigationService navigationService, IMessageBroker messageBroker, IPlatformServices platformServices)
        {
            _navigationService = navigationService;
            _messageBroker = messageBroker;
            _platformServices = platformServices;

            // The sort key names the property whose values MoveChannel rewrites, so the position
            // shown follows the renumbering.
            var sortDescriptions = new List<string>() { "OrderIndex" };
            Channels = new SynchronizedFilterAndSortCollection<AdminChannel>(adminChannelModel.Channels, sortDescriptions);
        }

        public SynchronizedFilterAndSortCollection<AdminChannel> Channels { get; }

        /// <summary>
        /// Each read of these properties builds a new command instance.
        /// </summary>
        public ICommand DismissViewCommand => new MvxAsyncCommand(DismissViewCommand_Handler);
        public ICommand DoneCommand => new MvxAsyncCommand(DoneCommand_Handler);

        /// <summary>
        /// Moves one channel and renumbers every channel in the list from zero. For example, with
        /// [A, B, C], moving 0 to 2 gives [B, C, A] and sets OrderIndex B=0, C=1, A=2. An index
        /// outside the list makes List throw ArgumentOutOfRangeException.
        /// </summary>
        public void MoveChannel(int sourceIndex, int destinationIndex)
        {
            // Equal indices leave every OrderIndex untouched.
            if (sourceIndex == destinationIndex)
            {
                return;
            }

            // The copy is only a scratch list for working out positions; the new order survives
            // only through the OrderIndex values written onto the shared channel objects.
            var channels = Channels.ToList();
            var channel = channels[sourceIndex];

            channels.RemoveAt(sourceIndex);
            channels.Insert(destinationIndex, channel);

            for (var i = 0; i < channels.Count; i++)
            {
                channels[i].OrderIndex = i;
            }
        }

        public override void Prepare(AdminChannelReorderViewModelParameter parameter)
        {
            _viewModelParameter = parameter;
        }

        public override async Task Initialize()
        {
            // With no parent channel the Id is null, so the filter compares each ParentChannelId
            // against null.
            Channels.Filter = channel => channel.ParentChannelId.Equals(_viewModelParameter.ParentChannel?.Id);
            Channels.Comparer = new OrderedObjectComparer<AdminChannel>();
            Channels.IsSorted = true;

            // Filter, comparer and sorting are configured before base initialization and before
            // the refresh request below.
            await base.Initialize();

            await InvocationHelper.InvokeOnBackgroundThreadAsync(() =>
            {
                var refreshMessage = new AdminRefreshChannelsMessage();
                // The refresh request is started but its result is not awaited here.
                _messageBroker.SendRequest<AdminRefreshChannelsMessage, bool>(refreshMessage);
            });
        }

        private Task<bool> DismissViewCommand_Handler()
        {
            return _navigationService.Close(this);
        }

        private Task DoneCommand_Handler()
        {
            return InvocationHelper.InvokeOnBackgroundThreadAsync(async () =>
            {
                var busyAlert = await _platformServices.DialogProvider.CreateBusyAlertOnMainThread();
                await busyAlert.Display();

                // Sends every channel currently in Channels, carrying the OrderIndex values that
                // MoveChannel assigned.
                var updateMessage = new AdminReorderChannelsMessage(Channels.ToList());
                var success = await _messageBroker.SendRequest<AdminReorderChannelsMessage, bool>(updateMessage);

                // The busy alert is removed before the result is checked, so it is gone on both
                // the failure and the success paths.
                await busyAlert.Cancel();

                if (!success)
                {
                    // On failure the view stays open with the local order intact, so Done can be
                    // pressed again.
                    await _platformServices.DialogProvider.DisplayAlert(LocalizationResources.ChannelUpdateFailedMessage, null, LocalizationResources.DialogButtonOk);
                    return;
                }

                var refreshChannelMessage = new RefreshChannelListMessage();
                // The list refresh is started without awaiting it, then the view closes.
                _messageBroker.SendRequest<RefreshChannelListMessage, bool>(refreshChannelMessage);
                await _navigationService.Close(this);
            });
        }
    }
}
