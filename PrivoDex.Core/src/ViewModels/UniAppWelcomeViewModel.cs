/*
 * Backs the welcome screen. Colour and button text come from the static config,
 * SelectAccountCommand navigates to the account picker, and GoToOrgAccountCommand hands
 * organisation account selection to the accounts controller.
 */
using PrivoDex.Core.ApiLib.Controllers;
using PrivoDex.Core.ApiLib.Models.ValueObjects;
using PrivoDex.Core.ApiLib.Utilities;
using PrivoDex.Core.ApiLib.ViewModels;
using PrivoDex.Core.Controllers;
using PrivoDex.Core.LoggingLib;
using PrivoDex.Core.Models;
using PrivoDex.Core.Services;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using System.Threading.Tasks;

namespace PrivoDex.Core.ViewModels
{
    public class UniAppWelcomeViewModel : BaseNetworkStatusMonitoringViewModel
    {
        private readonly IAppConfigManager _uniAppConfigManager;
        private readonly IMvxNavigationService _navigationService;
        private readonly IAccountsModel _accountsModel;
        private readonly IAccountsController _accountsController;

        public UniAppWelcomeViewModel(
            IAppConfigManager uniAppConfigManager,
            IMvxNavigationService navigationService,
            IAccountsModel accountsModel,
            INetworkStatusController networkStatusController,
            IAccountsController accountsController) : base(networkStatusController)
        {
            _uniAppConfigManager = uniAppConfigManager;
            _navigationService = navigationService;
            _accountsModel = accountsModel;
            _accountsController = accountsController;
        }     
     
        public string WelcomeScreenColor => _uniAppConfigManager.StaticConfig.WelcomeScreenColor;
        
        public string WelcomeScreenOrgButtonText => _uniAppConfigManager.StaticConfig.OrgNavButtonText;
        
        /// <summary>
        /// ClubTypeText is lowercased here and uppercased in FindYourClubButtonText. For "Club",
        /// this gives "Not sure which club to select? Visit:" and "FIND YOUR CLUB". A null
        /// ClubTypeText throws.
        /// </summary>
        public string NotSureLabelText => "Not sure which " + _uniAppConfigManager.StaticConfig.ClubTypeText.ToLower() + " to select? Visit:";
        
        public string FindYourClubButtonText => "FIND YOUR " + _uniAppConfigManager.StaticConfig.ClubTypeText.ToUpper();

        public MvxAsyncCommand SelectAccountCommand
        {
            get
            {
                // A new command is created on each read of the property.
                return new MvxAsyncCommand(OpenAccountSelectionViewCommand_Handler);
            }
        }

        private Task OpenAccountSelectionViewCommand_Handler()
        {
            // Navigates to the account picker with no parameter; the picker's Prepare decides
            // whether it appears as root.
            return _navigationService.Navigate<UniAppAccountSelectorViewModel>();
        }

        public MvxAsyncCommand GoToOrgAccountCommand
        {
            get
            {
                return new MvxAsyncCommand(OpenOrgAccountSelectionViewCommand_Handler);
            }
        }

        private Task OpenOrgAccountSelectionViewCommand_Handler()
        {
            // Returns the controller's task, so the command stays busy until organisation
            // selection finishes.
            return this._accountsController.SelectOrganisationAccount();
        }

    }
}
