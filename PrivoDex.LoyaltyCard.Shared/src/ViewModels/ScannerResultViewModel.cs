/*
 * Shows a scanned card to staff and offers to stamp it, redeem items or cancel. Prepare keeps the
 * scan result and subscribes to its changes, re-raising every property so the view picks up
 * updates made by the actions screen. Cancel closes with true as the navigation result; stamping
 * and redeeming open ScannerResultActionsViewModel with this same scan result object.
 */
using System.ComponentModel;
using PrivoDex.Core.ApiLib.Controllers;
using PrivoDex.Core.ApiLib.ViewModels;
using PrivoDex.LoyaltyCard.Shared.Models.ValueObjects;
using MvvmCross.Commands;
using MvvmCross.Navigation;

namespace PrivoDex.LoyaltyCard.Shared.ViewModels
{
    public class ScannerResultViewModel : BaseNetworkStatusMonitoringViewModel<LoyaltyCardScanResult, bool>
    {
        private readonly IMvxNavigationService _navigationService;

        private LoyaltyCardScanResult _loyaltyCardScanResult;

        public ScannerResultViewModel(LoyaltyCardModule module) : base(module.IoCProvider.Resolve<INetworkStatusController>())
        {
            _navigationService = module.IoCProvider.Resolve<IMvxNavigationService>();
        }

        ~ScannerResultViewModel()
        {
            if(_loyaltyCardScanResult != null)
            {
                _loyaltyCardScanResult.PropertyChanged -= LoyaltyCardScanResult_PropertyChanged;
            }
        }

        /// <summary>
        /// Raising OpenReedemViewCommand makes bindings read a fresh command whose CanExecute uses
        /// the new result; only a non-null result is subscribed to.
        /// </summary>
        public override void Prepare(LoyaltyCardScanResult parameter)
        {
            _loyaltyCardScanResult = parameter;

            RaisePropertyChanged(nameof(OpenReedemViewCommand));

            if (_loyaltyCardScanResult != null)
            {
                _loyaltyCardScanResult.PropertyChanged += LoyaltyCardScanResult_PropertyChanged;
            }
        }

        public int TotalRedeemableItemCount
        {
            get
            {
                return _loyaltyCardScanResult.TotalRedeemableItemCount;
            }
        }

        public IMvxCommand CancelCommand
        {
            get
            {
                return new MvxCommand(() =>
                {
                    _navigationService.Close(this, true);
                });
            }
        }

        public IMvxCommand OpenStampViewCommand
        {
            get
            {
                return new MvxCommand(() =>
                {
                    // Passing CancelCommand means finishing a stamp also closes this screen with
                    // true.
                    var vmParams = new ScannerResultActionsViewModelParams(StaffLoyaltyCardActions.Stamp, _loyaltyCardScanResult, CancelCommand);
                    _navigationService.Navigate<ScannerResultActionsViewModel, ScannerResultActionsViewModelParams>(vmParams);
                });
            }
        }

        public IMvxCommand OpenReedemViewCommand
        {
            get
            {
                return new MvxCommand(() =>
                {
                    var vmParams = new ScannerResultActionsViewModelParams(StaffLoyaltyCardActions.Redeem, _loyaltyCardScanResult, null);
                    _navigationService.Navigate<ScannerResultActionsViewModel, ScannerResultActionsViewModelParams>(vmParams);
                },
                () =>
                {
                    // Redeem is enabled only when the scan result says items can be redeemed;
                    // since a fresh command is built on every read, the check is current after
                    // each property change.
                    return _loyaltyCardScanResult.CanRedeemItems;
                });
            }
        }

        /// <summary>
        /// Any change on the scan result, such as the refetch after redeeming, re-raises all
        /// properties, which also hands bindings a new redeem command with a current CanExecute.
        /// </summary>
        private void LoyaltyCardScanResult_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            RaiseAllPropertiesChanged();
        }
    }
}
