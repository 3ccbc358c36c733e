/*
 * Base view model for an account selector: switching the selected account, refreshing the account
 * list and closing the view. Switching and refreshing send requests through `MessageBroker`, and
 * `IsSwitchingAccounts` and `IsRefreshingAccounts` stay true while those requests are awaited. All
 * command handlers and `CanExecute` checks are virtual so subclasses can replace them. Picking the
 * account that is already selected shows an alert instead of sending a request.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;

using PrivoDex.Core.ApiLib.Localization;
using PrivoDex.Core.ApiLib.Utilities;
using PrivoDex.Core.ApiLib.Utilities.Platform;
using PrivoDex.Core.Messaging;
using PrivoDex.Core.Messaging.Messages;
using PrivoDex.Core.Models;
using PrivoDex.Core.Models.ValueObjects;

using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;

namespace PrivoDex.Core.ViewModels
{
    public abstract class BaseUniAppAccountSelectorViewModel : MvxViewModel
    {
        bool _isRefreshingAccounts;
        bool _isSwitchingAccounts;
        /// <summary>
        /// Used only to compare a picked account with the currently selected one.
        /// </summary>
        private readonly IAccountsModel _accountsModel;

        public BaseUniAppAccountSelectorViewModel(IMessageBroker messageBroker, IInvocationManager invocationManager, IMvxNavigationService navigationService, IAppConfigManager uniAppConfigManager, IAccountsModel accountsModel)
        {
            MessageBroker = messageBroker;
            InvocationManager = invocationManager;
            NavigationService = navigationService;
            UniAppConfigManager = uniAppConfigManager;
            _accountsModel = accountsModel;
        }

        public IAppConfigManager UniAppConfigManager { get; }

        #region Properties.Model

        public bool IsRefreshingAccounts
        {
            get
            {
                return _isRefreshingAccounts;
            }

            private set
            {
                if (_isRefreshingAccounts == value)
                {
                    return;
                }

                _isRefreshingAccounts = value;

                RaisePropertyChanged(nameof(IsRefreshingAccounts));
            }
        }

        public bool IsSwitchingAccounts
        {
            get
            {
                return _isSwitchingAccounts;
            }

            protected set
            {
                if (_isSwitchingAccounts == value)
                {
                    return;
                }

                _isSwitchingAccounts = value;

                RaisePropertyChanged(nameof(IsSwitchingAccounts));
            }
        }

        #endregion

        #region Commmands.Attached

        /// <summary>
        /// Each getter builds a new command instance. For refresh, `CanExecute` reflects
        /// `IsRefreshingAccounts` at the moment a binding reads it.
        /// </summary>
        public ICommand SelectAccountCommand => new MvxAsyncCommand<IAccount>(SelectAccountCommand_Handler, SelectAccountCommand_CanExecute);
        public ICommand RefreshAccountsCommand => new MvxAsyncCommand(RefreshAccountsCommand_Handler, RefreshAccountsCommand_CanExecute);
        public ICommand CloseViewCommand => new MvxAsyncCommand(CloseViewCommand_Handler, CloseViewCommand_CanExecute);

        #endregion

        #region Properties.Services

        protected PrivoDex.Core.Messaging.IMessageBroker MessageBroker { get; }
        protected PrivoDex.Core.ApiLib.Utilities.IInvocationManager InvocationManager { get; }
        protected MvvmCross.Navigation.IMvxNavigationService NavigationService { get; }

        #endregion

        #region Handlers.Commanding

        protected virtual bool SelectAccountCommand_CanExecute(IAccount account)
        {
            return true;
        }

        protected virtual async Task SelectAccountCommand_Handler(IAccount account)
        {
            // When the picked account equals the selected one, the alert fills "{0}" with the
            // trimmed account name; for example, " Home " becomes "Home". No request is sent in
            // that case.
            if (_accountsModel.SelectedAccount == account)
            {
                ShowAlert(LocalizationResources.AlreadyAtHomeAccountAlertMessage.Replace("{0}", _accountsModel.SelectedAccount.Name.Trim()));
                return;
            }

            // True only while the select request is awaited.
            IsSwitchingAccounts = true;

            var message = new SelectAccountMessage(account);
            await MessageBroker.SendRequest<SelectAccountMessage, bool>(message);

            IsSwitchingAccounts = false;
        }

        protected virtual bool RefreshAccountsCommand_CanExecute()
        {
            return !IsRefreshingAccounts;
        }

        protected virtual Task RefreshAccountsCommand_Handler()
        {
            // The whole refresh, including both `IsRefreshingAccounts` updates, runs on a
            // background thread. The returned task completes when the request has been answered.
            return InvocationManager.InvokeOnBackgroundThreadAsync(async () =>
            {
                IsRefreshingAccounts = true;

                var message = new RefreshAccountsMessage();
                await MessageBroker.SendRequest<RefreshAccountsMessage, bool>(message);

                IsRefreshingAccounts = false;
            });
        }

        protected virtual bool CloseViewCommand_CanExecute()
        {
            return true;
        }

        protected virtual Task CloseViewCommand_Handler()
        {
            return NavigationService.Close(this);
        }

        /// <summary>
        /// Resolves `IPlatformServices` from the IoC container at call time, since this class does
        /// not receive it through its constructor. Callers do not wait for the alert.
        /// </summary>
        private async void ShowAlert(string message)
        {
            var platformService = Mvx.IoCProvider.Resolve<IPlatformServices>();
            await platformService.DialogProvider.DisplayAlert("", message, LocalizationResources.DialogButtonOk);
        }

        #endregion
    }
}
