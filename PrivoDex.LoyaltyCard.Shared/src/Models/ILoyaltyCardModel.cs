using System;
using PrivoDex.LoyaltyCard.Shared.Models.DataTransferObjects;
using PrivoDex.LoyaltyCard.Shared.Models.ValueObjects;
using MvvmCross.ViewModels;

namespace PrivoDex.LoyaltyCard.Shared.Models
{
    /// <summary>
    /// This device's own card, as last fetched from the server.
    /// </summary>
    public interface ILoyaltyCardModel : IMvxNotifyPropertyChanged
    {
        /// <summary>
        /// Guid.Empty until the card has been fetched once.
        /// </summary>
        Guid AppDeviceId { get; }

        MvxObservableCollection<Stamp> Stamps { get; }

        int TotalRedeemableItemsCount { get; }

        void Update(LoyaltyCardDTO loyaltyCard);
    }
}
