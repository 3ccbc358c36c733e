/*
 * Publishes a simple post to the channel given through Prepare. PostContent first checks that the
 * post has content. The FacebookSharingEnabled config text then picks one of two routes: navigate
 * to PostShareOptionsViewModel and let it report back through PostContentComplete_Handler, or ask
 * whether to notify and send a PostToFeedMessage in the background inside a
 * ConnectivityAwareActionMessage. Both routes end in PostContentComplete_Handler, which on success
 * closes this view and then runs the caller's completion action.
 */
using PrivoDex.Core.ApiLib.Controllers;
using PrivoDex.Core.ApiLib.Localization;
using PrivoDex.Core.ApiLib.Utilities;
using PrivoDex.Core.ApiLib.Utilities.Platform;
using PrivoDex.Core.Messaging;
using PrivoDex.Core.Messaging.Messages;
using PrivoDex.Core.Models;
using PrivoDex.Core.Models.ValueObjects;
using MvvmCross.Navigation;
using System.Threading.Tasks;
using PrivoDex.Core.Utilities;

namespace PrivoDex.Core.ViewModels
{
    public class SimplePostViewModel : ContentEditorViewModelBase<SimplePostViewModelParameter>
    {
        private SimplePostViewModelParameter _viewModelParams;
        private readonly IMessageBroker _messageBroker;
        private readonly IAppConfigManager _appConfigManager;

        public SimplePostViewModel(
            INetworkStatusController networkStatusController,
            IMvxNavigationService navigationService,
            ISimplePostModel simplePostModel,
            IPlatformServices platformServices,
            IMessageBroker messageBroker,
            IAppConfigManager appConfigManager) : base(networkStatusController, navigationService, simplePostModel, platformServices, messageBroker)
        {
            _messageBroker = messageBroker;
            _appConfigManager = appConfigManager;
        }
        
        /// <summary>
        /// Must run before PostContent, which reads the channel and the completion action from
        /// these parameters.
        /// </summary>
        public override void Prepare(SimplePostViewModelParameter parameter)
        {
            _viewModelParams = parameter;
        }

        /// <summary>
        /// Lower-cased before comparing with yes, so Yes or YES enable sharing and any other text
        /// disables it.
        /// </summary>
        public bool FacebookSharingEnabled => _appConfigManager.StaticConfig.FacebookSharingEnabled.ToLower() == "yes";
        
        #region ContentEditorViewModelBase overrides

        protected override async Task PostContent()
        {
            if (!await CheckPostHasContent())
            {
                return;
            }

            // Evaluated on each post, so the route follows the config value at posting time.
            if (_appConfigManager.StaticConfig.FacebookSharingEnabled.ToLower() == "yes")
            {
                var primaryViewModelData = new PostShareOptionsViewModelParams(_viewModelParams.Channel, SimplePostModel, PostContentComplete_Handler);
                await NavigationService.Navigate<PostShareOptionsViewModel, PostShareOptionsViewModelParams>(primaryViewModelData);
            }
            else
            {
                // Action sheet with a cancel button and two choices; {0} in the title is replaced
                // by the channel name.
                var postWithPNString = await PlatformServices.DialogProvider.DisplayActionSheet(
                    LocalizationResources.DialogTitlePostTo.Replace("{0}", _viewModelParams.Channel.Name),
                    LocalizationResources.DialogButtonCancel, null, LocalizationResources.DialogPostWithNotification,
                    LocalizationResources.DialogPostSilently);

                // The choice is identified by comparing the returned text with the localized
                // labels, so both sides must come from the same LocalizationResources strings.
                if (postWithPNString == LocalizationResources.DialogButtonCancel)
                {
                    return;
                }

                // Any answer other than cancel and the notification label, including post silently
                // or a null result, posts without a notification.
                var postWithPN = postWithPNString == LocalizationResources.DialogPostWithNotification;

                // The local function captures postWithPN and the channel, so the broker can invoke
                // it later with no arguments.
                void PostContentAction()
                {
                    InvocationHelper.InvokeOnBackgroundThreadAsync(async () =>
                    {
                        var message = new PostToFeedMessage(SimplePostModel, _viewModelParams.Channel, postWithPN);
                        bool success = await _messageBroker.SendRequest<PostToFeedMessage, bool>(message);
                    
                        if (!success)
                        {
                            // On failure the alert is awaited first; the completion handler then
                            // returns without closing, so this view stays open.
                            await PlatformServices.DialogProvider.DisplayAlert(LocalizationResources.DialogTitleFileUploadFailed,
                                LocalizationResources.DialogMessageFileUploadFailed,
                                LocalizationResources.DialogButtonOk);
                        }
                        PostContentComplete_Handler(success);
                    });
                }

   
                var connectivityAwareMessage = new ConnectivityAwareActionMessage(PostContentAction);
                _messageBroker.SendRequest<ConnectivityAwareActionMessage, bool>(connectivityAwareMessage);
            }
        }

        #endregion

        #region Private methods
        /// <summary>
        /// Called from both posting routes. A false result leaves the view open and skips
        /// PostCompleteAction.
        /// </summary>
        private async void PostContentComplete_Handler(bool success)
        {
            if (!success)
            {
                return;
            }

            // Closing comes first, so PostCompleteAction runs after this view has been dismissed.
            await NavigationService.Close(this);
            _viewModelParams.PostCompleteAction();
        }
        #endregion
    }

    public class SimplePostViewModelParameter
    {
        public SimplePostViewModelParameter(Channel channel, System.Action postCompleteAction)
        {
            Channel = channel;
            PostCompleteAction = postCompleteAction;
        }

        public Channel Channel { get; }

        /// <summary>
        /// Invoked after each successful post, once this view has closed.
        /// </summary>
        public System.Action PostCompleteAction;
    }
}
