/*
 * Immutable bundle that ScannerResultViewModel hands to ScannerResultActionsViewModel: the chosen
 * action, the shared scan result to act on and update, and an optional command to run on close in
 * place of normal navigation.
 */
using PrivoDex.LoyaltyCard.Shared.Models.ValueObjects;
using MvvmCross.Commands;

namespace PrivoDex.LoyaltyCard.Shared.ViewModels
{
    public class ScannerResultActionsViewModelParams
    {
        public ScannerResultActionsViewModelParams(StaffLoyaltyCardActions action, LoyaltyCardScanResult loyaltyCardState, IMvxCommand completionCallbackCommand)
        {
            Action = action;
            LoyaltyCardState = loyaltyCardState;
            CompletionCallbackCommad = completionCallbackCommand;
        }

        public StaffLoyaltyCardActions Action { get; }

        public LoyaltyCardScanResult LoyaltyCardState { get; }

        public IMvxCommand CompletionCallbackCommad { get; }
    }
}
