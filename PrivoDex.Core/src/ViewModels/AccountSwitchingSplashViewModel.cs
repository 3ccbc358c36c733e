/*
 * Splash screen view model that only exposes the injected accounts model for the view to bind to.
 */
using PrivoDex.Core.Models;

using MvvmCross.ViewModels;

namespace PrivoDex.Core.ViewModels
{
    public class AccountSwitchingSplashViewModel : MvxViewModel
    {
        public AccountSwitchingSplashViewModel(IAccountsModel accountsModel)
        {
            AccountsModel = accountsModel;
        }

        public IAccountsModel AccountsModel { get; }
    }
}
