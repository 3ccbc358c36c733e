/*
 * Holds this device's card as bindable state. Update copies a fetched card into it. The scalar
 * properties raise change notices only when their values differ, and Stamps keeps a single
 * collection instance, so bound views stay attached across updates.
 */
using System;
using System.Linq;
using PrivoDex.LoyaltyCard.Shared.Models.DataTransferObjects;
using PrivoDex.LoyaltyCard.Shared.Models.ValueObjects;
using MvvmCross.ViewModels;

namespace PrivoDex.LoyaltyCard.Shared.Models
{
    public class LoyaltyCardModel
        : MvxNotifyPropertyChanged,
          ILoyaltyCardModel
    {
        private Guid _appDeviceId;
        private int _totalRedeemableItemsCount;

        public Guid AppDeviceId
        {
            get => _appDeviceId;
            private set
            {
                // An equal value raises no change notice.
                if (_appDeviceId == value)
                    return;

                _appDeviceId = value;
                RaisePropertyChanged(nameof(AppDeviceId));
            }
        }

        /// <summary>
        /// This instance is never replaced; Update changes only its content.
        /// </summary>
        public MvxObservableCollection<Stamp> Stamps { get; } = new MvxObservableCollection<Stamp>();

        public int TotalRedeemableItemsCount
        {
            get => _totalRedeemableItemsCount;
            private set
            {
                if (_totalRedeemableItemsCount == value)
                    return;

                _totalRedeemableItemsCount = value;
                RaisePropertyChanged(nameof(TotalRedeemableItemsCount));
            }
        }

        /// <summary>
        /// One stamp per slot of the card, the first StampCount of them active. The collection
        /// instance is kept and only replaced in content when the stamps differ.
        /// </summary>
        public void Update(LoyaltyCardDTO loyaltyCard)
        {
            AppDeviceId = loyaltyCard.AppDeviceId;

            // For example, 10 stamps per card with 3 stamps gives 10 slots with the first 3
            // active. With 12 stamps, 12 slots are made, all of them active. When both counts are
            // 0, the stamps are empty.
            var slots = Math.Max(loyaltyCard.StampsPerCard, loyaltyCard.StampCount);
            var stamps = Enumerable.Range(0, slots).Select(index => new Stamp(index < loyaltyCard.StampCount)).ToList();
            // Only the pattern of active flags is compared, so a refresh with the same stamps
            // raises no collection change and bound lists are not rebuilt.
            if (!Stamps.Select(stamp => stamp.IsActive).SequenceEqual(stamps.Select(stamp => stamp.IsActive)))
            {
                Stamps.ReplaceWith(stamps);
            }

            // The count of free items is set last, after the stamps.
            TotalRedeemableItemsCount = loyaltyCard.TotalRedeemableItemCount;
        }
    }
}
