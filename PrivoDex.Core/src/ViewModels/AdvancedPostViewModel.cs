/*
 * Editor screen for a block-based post, built on ContentEditorViewModelBase with the shared post
 * model. It takes its title from the model's PageTitle at initialization. Posting navigates to the
 * share-options screen with the model and a completion callback, and the editor closes itself only
 * when that callback reports success.
 */
using MvvmCross.Commands;
using MvvmCross.ViewModels;

using PrivoDex.Core.ApiLib.Controllers;
using PrivoDex.Core.ApiLib.Models.Responses;
using PrivoDex.Core.ApiLib.Utilities.Platform;
using PrivoDex.Core.Messaging;
using PrivoDex.Core.Messaging.Messages;
using PrivoDex.Core.Models;
using MvvmCross.Navigation;
using System.Threading.Tasks;

namespace PrivoDex.Core.ViewModels
{
    public class AdvancedPostViewModel : ContentEditorViewModelBase
    {
        private readonly IAdvancedPostModel _advancedPostModel;

        public AdvancedPostViewModel(
            INetworkStatusController networkStatusController,
            IMvxNavigationService navigationService,
            IAdvancedPostModel advancedPostModel,
            IPlatformServices platformServices,
            IMessageBroker messageBroker)
            : base(networkStatusController, navigationService, advancedPostModel, platformServices, messageBroker)
        {
            _advancedPostModel = advancedPostModel;
        }

        public string Title { get; private set; }

        public override Task Initialize()
        {
            // Copied once here, so later PageTitle changes are not reflected in Title.
            Title = _advancedPostModel.PageTitle;

            return base.Initialize();
        }

        protected override Task PostContent()
        {
            var viewModelParams =
                new PostShareOptionsViewModelParams(null, _advancedPostModel, PostContentComplete_Handler);

            return NavigationService.Navigate<PostShareOptionsViewModel, PostShareOptionsViewModelParams>(viewModelParams);
        }

        private void PostContentComplete_Handler(bool success)
        {
            // On failure the editor stays open with the model unchanged.
            if (success)
            {
                NavigationService.Close(this);
            }
        }
    }
}
