/*
 * Backs a share-this-app screen built around one install link read from the static app config.
 * CopyLinkCommand puts that link on the clipboard through Xamarin.Essentials and then reveals a
 * copied label. ShareAppCommand fills the localized title and message templates, hands them to the
 * platform sharing service, and then closes this view. CloseViewCommand closes the view directly,
 * and every close goes through CloseViewCommand_Handler and the navigation service.
 */
using System.Threading.Tasks;
using PrivoDex.Core.ApiLib.Controllers;
using PrivoDex.Core.ApiLib.Models;
using PrivoDex.Core.ApiLib.Utilities;
using PrivoDex.Core.ApiLib.Utilities.Platform;
using PrivoDex.Core.ApiLib.ViewModels;
using PrivoDex.Core.Models;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using PrivoDex.Core.ApiLib.Localization;
using System.Windows.Input;
using Xamarin.Essentials;

namespace PrivoDex.Core.ViewModels
{
    public class ShareThisAppViewModel : BaseNetworkStatusMonitoringViewModel
    {
        #region Private members

        private readonly IPlatformServices _platformServices;
        private readonly IAppConfigManager _appConfigManager;
        private readonly IAccountsModel _accountsModel;
        private readonly IMvxNavigationService _navigationService;
        /// <summary>
        /// Starts true, so the copied label stays hidden until a copy completes.
        /// </summary>
        private bool _copiedLabelHidden = true;
        #endregion

        #region Constructor

        public ShareThisAppViewModel(IPlatformServices platformServices,
            IAppConfigManager appConfigManager,
            IMvxNavigationService navigationService,
            INetworkStatusController networkStatusController, IAccountsModel accountsModel) : base(networkStatusController)
        {
            _platformServices = platformServices;
            _appConfigManager = appConfigManager;
            _navigationService = navigationService;
            _accountsModel = accountsModel;
        }

        #endregion

        #region Bindable Properties

        public string ShareLink
        {
            // Read from config on each get; no change notification is raised for it.
            get { return _appConfigManager.StaticConfig.AppStoreInstallLinkBaseUrl; }
        }

        public ICommand ShareAppCommand
        {
            get { return new MvxAsyncCommand(() => ShareAppCommand_Handler());}
            
        }

        public ICommand CloseViewCommand
        {
            get { return new MvxAsyncCommand(() => CloseViewCommand_Handler()); }
        }

        public ICommand CopyLinkCommand
        {
            get { return new MvxAsyncCommand(() => CopyLinkCommand_Handler()); }
        }

        public bool CopiedLabelHidden
        {
            get { return _copiedLabelHidden; }
            set
            {
                // There is no equality check, so assigning the same value still raises
                // PropertyChanged.
                _copiedLabelHidden = value;
                RaisePropertyChanged(nameof(CopiedLabelHidden));
            }
        }

        #endregion

        #region Command Handlers

        private async Task CopyLinkCommand_Handler()
        {
            // CopiedLabelHidden changes only after the clipboard write completes; if SetTextAsync
            // throws, the label stays hidden.
            await Xamarin.Essentials.Clipboard.SetTextAsync(ShareLink);
            CopiedLabelHidden = false;
        }

        private async Task ShareAppCommand_Handler()
        {
            // Only the literal {0} is replaced, using Replace rather than string.Format, so other
            // braces in a template are left alone. For example, a template "Share {0}" with app
            // name "Dex" gives "Share Dex".
            string messageTitle = LocalizationResources.ShareThisAppTitle.Replace("{0}", AppInfo.Name);
            // The message embeds the same install link that ShareLink exposes, read again from
            // config.
            string messageText = LocalizationResources.ShareThisAppMessage.Replace("{0}", _appConfigManager.StaticConfig.AppStoreInstallLinkBaseUrl);
            
            await _platformServices.SharingService.ShareMessage(messageTitle, messageText);
            // Runs only after ShareMessage completes; if sharing throws, the view stays open.
            await CloseViewCommand_Handler();
        }

        private Task CloseViewCommand_Handler()
        {
            return _navigationService.Close(this);
        }

        #endregion
    }
}
