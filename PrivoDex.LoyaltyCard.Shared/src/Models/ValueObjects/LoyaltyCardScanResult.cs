using MvvmCross.ViewModels;

namespace PrivoDex.LoyaltyCard.Shared.Models.ValueObjects
{
    /// <summary>
    /// A customer's card as read by staff from its QR code; shared by the result and actions
    /// screens, so a reload through UpdateState shows on both.
    /// </summary>
    public class LoyaltyCardScanResult : MvxNotifyPropertyChanged
    {
        private int _totalRedeemableItemCount;

        public LoyaltyCardScanResult(string qrCode, int totalRedeemableItemCount)
        {
            QRCode = qrCode;
            _totalRedeemableItemCount = totalRedeemableItemCount;
        }

        public string QRCode { get; }

        public int TotalRedeemableItemCount
        {
            get => _totalRedeemableItemCount;
            private set
            {
                if (_totalRedeemableItemCount == value)
                    return;

                _totalRedeemableItemCount = value;
                RaisePropertyChanged(nameof(TotalRedeemableItemCount));
                RaisePropertyChanged(nameof(CanRedeemItems));
            }
        }

        public bool CanRedeemItems => TotalRedeemableItemCount > 0;

        /// <summary>
        /// Takes over the counts of a newer read of the same card.
        /// </summary>
        public void UpdateState(LoyaltyCardScanResult scanResult)
        {
            TotalRedeemableItemCount = scanResult.TotalRedeemableItemCount;
        }
    }
}
