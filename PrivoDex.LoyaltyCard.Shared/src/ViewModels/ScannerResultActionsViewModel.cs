/*
 * Drives the staff screen that picks how many stamps to issue or items to redeem for a scanned
 * card. Prepare stores the parameters, Initialize builds the number buttons for the chosen action,
 * and tapping a number submits it through the loyalty card controller behind a busy alert, shows
 * an error alert on failure, then closes. Closing either runs the caller's completion command or
 * closes this view model through navigation. A flag disables further number taps while a
 * submission is in flight.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using PrivoDex.Core.ApiLib.Controllers;
using PrivoDex.Core.ApiLib.Utilities.Platform;
using PrivoDex.Core.ApiLib.ViewModels;
using PrivoDex.LoyaltyCard.Shared.Controllers;
using PrivoDex.LoyaltyCard.Shared.Localization;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using CoreLocalizationResources = PrivoDex.Core.ApiLib.Localization.LocalizationResources;

namespace PrivoDex.LoyaltyCard.Shared.ViewModels
{
    public class ScannerResultActionsViewModel : BaseNetworkStatusMonitoringViewModel<ScannerResultActionsViewModelParams>
    {
        private readonly ILoyaltyCardController _loyaltyCardController;
        private readonly IDialogProvider _dialogProvider;
        private readonly IMvxNavigationService _navigationService;

        /// <summary>
        /// Set in Prepare and read by Initialize and every handler, so Prepare has to run before
        /// any of them.
        /// </summary>
        private ScannerResultActionsViewModelParams _params;
        private bool _isSubmittingAction;

        public MvxObservableCollection<int> NumberedButtons { get; } = new MvxObservableCollection<int>();

        public ScannerResultActionsViewModel(LoyaltyCardModule module) : base(module.IoCProvider.Resolve<INetworkStatusController>())
        {
            _loyaltyCardController = module.IoCProvider.Resolve<ILoyaltyCardController>();
            _dialogProvider = module.IoCProvider.Resolve<IPlatformServices>().DialogProvider;
            _navigationService = module.IoCProvider.Resolve<IMvxNavigationService>();
        }

        public override void Prepare(ScannerResultActionsViewModelParams parameter)
        {
            _params = parameter;
        }

        /// <summary>
        /// Stamp offers a fixed 1 to 9; Redeem offers 1 up to the card's redeemable count, so a
        /// count of 3 gives buttons 1, 2 and 3, and a count of 0 gives none.
        /// </summary>
        public override Task Initialize()
        {
            switch (_params.Action)
            {
                case StaffLoyaltyCardActions.Stamp:
                    NumberedButtons.ReplaceWith(Enumerable.Range(1, 9));
                    break;
                case StaffLoyaltyCardActions.Redeem:
                    NumberedButtons.ReplaceWith(Enumerable.Range(1, _params.LoyaltyCardState.TotalRedeemableItemCount));
                    break;
            }

            return base.Initialize();
        }

        public IMvxCommand CloseCommand
        {
            get
            {
                return new MvxAsyncCommand(CloseCommand_Handler);
            }
        }

        public StaffLoyaltyCardActions SelectedAction
        {
            get
            {
                return _params.Action;
            }
        }

        public IMvxAsyncCommand<int> SelectNumberCommand
        {
            get
            {
                // A new command is built on every read, so raising property changed for
                // SelectNumberCommand makes bindings fetch one whose CanExecute reflects the
                // current flag.
                return new MvxAsyncCommand<int>(SelectNumberCommand_Handler, (number) => !_isSubmittingAction);
            }
        }

        /// <summary>
        /// Sets the flag and republishes the command so the buttons disable before the network
        /// call, then clears it and closes for either result, since a failed call has already shown
        /// its own alert.
        /// </summary>
        private async Task SelectNumberCommand_Handler(int number)
        {
            _isSubmittingAction = true;
            await RaisePropertyChanged(nameof(SelectNumberCommand));

            switch (SelectedAction)
            {
                case StaffLoyaltyCardActions.Stamp:
                    await IssueStamps(number);
                    break;
                case StaffLoyaltyCardActions.Redeem:
                    await RedeemItems(number);
                    break;
            }

            _isSubmittingAction = false;
            await RaisePropertyChanged(nameof(SelectNumberCommand));

            CloseCommand.Execute();
        }

        private async Task IssueStamps(int numberOfStamps)
        {
            var busyAlert = _dialogProvider.CreateBusyAlert(LocalizationResources.SubmittingLoyaltyCardActionMessage);
            await busyAlert.Display();

            var result = await _loyaltyCardController.StampLoyaltyCard(_params.LoyaltyCardState.QRCode, numberOfStamps, System.Threading.CancellationToken.None);

            await busyAlert.Cancel();

            if (result == false)
            {
                await _dialogProvider.DisplayAlert(LocalizationResources.IssueStampsErrorMessage, string.Empty, CoreLocalizationResources.DialogButtonOk);
            }
        }

        /// <summary>
        /// After redeeming, the card is fetched again and pushed into the shared scan result, so
        /// the result screen, which subscribes to that object's PropertyChanged, can refresh its
        /// view; this fetch happens whether or not the redeem succeeded.
        /// </summary>
        private async Task RedeemItems(int numberOfItems)
        {
            var busyAlert = _dialogProvider.CreateBusyAlert(LocalizationResources.SubmittingLoyaltyCardActionMessage);
            await busyAlert.Display();

            var result = await _loyaltyCardController.RedeemItems(_params.LoyaltyCardState.QRCode, numberOfItems, System.Threading.CancellationToken.None);

            var cardBeforeRedeemeptionScanResult = await _loyaltyCardController.GetLoyaltyCardForQR(_params.LoyaltyCardState.QRCode, System.Threading.CancellationToken.None);
            _params.LoyaltyCardState.UpdateState(cardBeforeRedeemeptionScanResult);

            await busyAlert.Cancel();

            if (result == false)
            {
                await _dialogProvider.DisplayAlert(LocalizationResources.RedeemItemsErrorMessage, string.Empty, CoreLocalizationResources.DialogButtonOk);
            }
        }

        /// <summary>
        /// Stamp flows pass the result screen's CancelCommand here, so finishing a stamp runs that
        /// command instead of closing this screen; Redeem passes null, so this screen closes and
        /// the result screen stays open with its updated card.
        /// </summary>
        private Task<bool> CloseCommand_Handler()
        {
            if(_params.CompletionCallbackCommad != null)
            {
                _params.CompletionCallbackCommad.Execute();

                return Task.FromResult(true);
            }

            return _navigationService.Close(this);
        }
    }
}
