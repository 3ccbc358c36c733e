/*
 * Edits the content of an existing channel feed item. Prepare keeps the item and loads its content
 * into the inherited SimplePostModel, which the editor base works on. PostContent stops early if
 * the post has no content. Otherwise it shows a busy alert while it sends an
 * UpdateChannelFeedItemContentMessage with the item and the model. It then closes the editor on
 * success, or shows an error and stays open on failure. Title mirrors the model's Title and raises
 * its own change whenever the model reports one.
 */
using System;
using System.Threading.Tasks;
using PrivoDex.Core.ApiLib.Controllers;
using PrivoDex.Core.ApiLib.Extensions;
using PrivoDex.Core.ApiLib.Localization;
using PrivoDex.Core.ApiLib.Utilities.Platform;
using PrivoDex.Core.Mediators;
using PrivoDex.Core.Messaging;
using PrivoDex.Core.Messaging.Messages;
using PrivoDex.Core.Models;
using PrivoDex.Core.Models.ValueObjects;
using MvvmCross.Navigation;

namespace PrivoDex.Core.ViewModels
{
    public class ChannelFeedItemEditorViewModel : ContentEditorViewModelBase<ChannelFeedItem>
    {
        #region Fields

        /// <summary>
        /// Only set in Prepare. PostContent sends it with the edited model, so Prepare must come
        /// first.
        /// </summary>
        private ChannelFeedItem _channelFeedItem;

        #endregion

        #region Constructor

        public ChannelFeedItemEditorViewModel(INetworkStatusController networkStatusController,IMvxNavigationService navigationService, ISimplePostModel simplePostModel, IPlatformServices platformServices, IMessageBroker messageBroker) : base(networkStatusController,navigationService, simplePostModel, platformServices, messageBroker)
        {
        }

        #endregion

        #region Properties

        public string Title => SimplePostModel.Title;

        public override void Prepare(ChannelFeedItem parameter)
        {
            _channelFeedItem = parameter;

            SimplePostModel.LoadFromContent(_channelFeedItem.Content);
        }

        protected override async Task PostContent()
        {
            if (await CheckPostHasContent() == false) return;

            var busyAlert = await PlatformServices.DialogProvider.CreateBusyAlertOnMainThread(null);
            await busyAlert.Display();

            var message = new UpdateChannelFeedItemContentMessage(_channelFeedItem, SimplePostModel);

            var success = await MessageBroker.SendRequest<UpdateChannelFeedItemContentMessage, bool>(message);

            // The busy alert is dismissed before either outcome, so it never covers the error
            // dialog or the close.
            await busyAlert.Cancel();

            if (success)
            {

                await NavigationService.Close(this);
            }
            else
            {

                await PlatformServices.DialogProvider.DisplayAlert(null, LocalizationResources.UnableUpdateContentErrorMessage, LocalizationResources.DialogButtonOk);
            }

        }

        protected override void OnSimplePostModelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {

            base.OnSimplePostModelPropertyChanged(sender, e);

            // The property name is taken from an expression rather than a string literal. Renaming
            // SimplePostModel.Title therefore keeps this check in step.
            if (e.PropertyName.Equals(BindingProxy.GetPropertyName<SimplePostModel>(s => s.Title)))
            {
                RaisePropertyChanged(() => Title);
            }
        }

        #endregion
    }
}
