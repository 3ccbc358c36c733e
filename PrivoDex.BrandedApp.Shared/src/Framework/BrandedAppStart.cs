/*
 * Starts the branded app by registering one organisation account from the static config as the
 * home and selected account before the core first navigation runs. It then answers only the first
 * main-UI presentation request by navigating to the tab view and lets later requests pass.
 */
using PrivoDex.Core.ApiLib.Logging;
using PrivoDex.Core.Framework;
using PrivoDex.Core.Messaging;
using PrivoDex.Core.Messaging.Messages;
using PrivoDex.Core.Models;
using PrivoDex.Core.Models.ValueObjects;
using PrivoDex.Core.ApiLib.Utilities;
using PrivoDex.Core.ViewModels;
using MvvmCross;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using System.Threading.Tasks;

namespace PrivoDex.BrandedApp.Shared.Framework
{
    public class BrandedAppStart : CoreAppStart
    {
        /// <summary>
        /// Cleared by the first presentation request, so the tab navigation happens once per
        /// instance of this start.
        /// </summary>
        private volatile bool _isFirstRequest = true;

        public BrandedAppStart(IMvxApplication application, IMvxNavigationService navigationService, IMessageBroker messageBroker, ILogManager logManager)
            : base(application, navigationService, messageBroker, logManager)
        { }

        protected override Task NavigateToFirstViewModel(object hint = null)
        {
            // The branded app has one account, the organisation's own library, and it is the home
            // account; the feed refresh and sign-in read it as the selected account.
            var accountsModel = Mvx.IoCProvider.Resolve<IAccountsModel>();
            // The account id comes from the static config and the name from the platform's app
            // name.
            var account = new Account(Mvx.IoCProvider.Resolve<IAppConfigManager>().StaticConfig.OrganisationAccountId) { Name = Xamarin.Essentials.AppInfo.Name, IsHomeAccount = true };
            accountsModel.UpsertAccount(account);
            accountsModel.SelectedAccount = account;
            return base.NavigateToFirstViewModel(hint);
        }

        protected override Task<bool> RequestMainUIPresentationMessage_Handler(RequestMainUIPresentationMessage message)
        {
            if (_isFirstRequest)
            {
                _isFirstRequest = false;

                Logger.Debug("Navigated to main page. UI is ready!");
                return NavigationService.Navigate<TabNavigationViewModel>();
            }

            // Repeat requests complete with true and do not navigate again.
            return Task.FromResult(true);
        }
    }
}
