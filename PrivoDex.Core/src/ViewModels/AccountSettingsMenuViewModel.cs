/*
 * Account settings menu that follows network status through its base class and opens the admin
 * list screen, either by a direct call or through a bound command.
 */
using PrivoDex.Core.ApiLib.Controllers;
using PrivoDex.Core.ApiLib.ViewModels;

using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;

using System.Windows.Input;

namespace PrivoDex.Core.ViewModels
{
    public class AccountSettingsMenuViewModel : BaseNetworkStatusMonitoringViewModel
    {
        private IMvxNavigationService _navigationService;

        public AccountSettingsMenuViewModel(
            INetworkStatusController networkStatusController,
            IMvxNavigationService navigationService)
            : base(networkStatusController)
        {
            _navigationService = navigationService;
        }

        /// <summary>
        /// This method and OpenSelectAdminsViewCommand both go to the admin list without waiting
        /// for navigation to complete.
        /// </summary>
        public void OpenAdminSelector()
        {
            _navigationService.Navigate<AccountSettingsAdminListViewModel>();
        }

        public ICommand OpenSelectAdminsViewCommand
        {
            get => new MvxCommand(() => _navigationService.Navigate<AccountSettingsAdminListViewModel>());
        }
    }
}
