/*
 * Backs the account picker. The accounts model's collection is wrapped in a filter-and-sort view.
 * Each change to AccountSearchQuery schedules a delayed background check that applies a name
 * filter once the query has settled. Initialize refreshes accounts through the base handler, and
 * Prepare shows the view as root when no account is selected yet.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using PrivoDex.Core.Collections;
using PrivoDex.Core.ApiLib.Models.ValueObjects;
using PrivoDex.Core.Messaging;
using PrivoDex.Core.Messaging.Messages;
using PrivoDex.Core.Models;
using PrivoDex.Core.Models.ValueObjects;
using MvvmCross.Navigation;
using PrivoDex.Core.ApiLib.Framework;
using PrivoDex.Core.LoggingLib;
using PrivoDex.Core.ApiLib.Utilities;

namespace PrivoDex.Core.ViewModels
{
    public class UniAppAccountSelectorViewModel : BaseUniAppAccountSelectorViewModel
    {
        private readonly IAccountsModel _accountsModel;
        private readonly IAppConfigManager _appConfigManager;
        private string _previousAccountSearchQuery;
        private string _accountSearchQuery;


        public UniAppAccountSelectorViewModel(
            IAccountsModel accountsModel,
            IInvocationManager invocationManager,
            IMessageBroker messageBroker,
            IMvxNavigationService navigationService,
            IAppConfigManager appConfigManager)
                : base(messageBroker, invocationManager, navigationService, appConfigManager, accountsModel)
        {
            _accountsModel = accountsModel;
            _appConfigManager = appConfigManager;
            Accounts = new SynchronizedFilterAndSortCollection<IAccount>(_accountsModel.Accounts);
        }

        public SynchronizedFilterAndSortCollection<IAccount> Accounts { get; }

        /// <summary>
        /// Reads RemoteConfig, which throws if the remote config has not been fetched yet.
        /// </summary>
        public IAppColorTheme AppColorTheme => _appConfigManager.RemoteConfig.Colors;


        public string AccountSearchQuery
        {
            get
            {
                return _accountSearchQuery;
            }
            set
            {

                if (_accountSearchQuery == value) return;

                _accountSearchQuery = value;
                RaisePropertyChanged(nameof(AccountSearchQuery));
                UpdateAccountFilter();
            }
        }

        public string ClubTypeText => _appConfigManager.StaticConfig.ClubTypeText.ToLower();

        public override async Task Initialize()
        {
            await base.Initialize();
            await RefreshAccountsCommand_Handler();
        }

        public override void Prepare()
        {
            base.Prepare();

            // With no selected account, the picker is shown as the root view rather than pushed.
            PresentViewAsRoot = _accountsModel.SelectedAccount == null;
        }

        private void UpdateAccountFilter()
        {
            InvocationManager.InvokeOnBackgroundThreadAsync(async () =>
            {

                // Debounce: every keystroke starts its own wait, and only a wake-up that finds the
                // query different from the last applied one changes the filter. Typing "a" then
                // "ab" within 500 ms makes the first wake-up apply "ab" and the second return
                // early.
                await Task.Delay(TimeSpan.FromMilliseconds(500));

                if (_previousAccountSearchQuery == AccountSearchQuery) return;

                if (string.IsNullOrEmpty(AccountSearchQuery))
                {
                    _previousAccountSearchQuery = AccountSearchQuery;
                    Accounts.Filter = null;
                }
                else
                {
                    _previousAccountSearchQuery = AccountSearchQuery;
                    // The query is split on spaces, and an account matches if its lowercased name
                    // contains any of the words. "north golf" matches both "North Club" and "City
                    // Golf". The lambda reads AccountSearchQuery each time it is evaluated.
                    Accounts.Filter = (account => AccountSearchQuery.ToLower().Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Any(account.Name.ToLower().Contains));
                }
                Accounts.Refresh();
            });
        }

        public bool PresentViewAsRoot { get; private set; }
    }
}
