using System;

namespace PrivoDex.LoyaltyCard.Shared.Models.DataTransferObjects
{
    /// <summary>
    /// A customer's card as the server reports it: the stamps on the current card, how many stamps
    /// fill a card, and how many free items earned by full cards are still to be redeemed.
    /// </summary>
    public class LoyaltyCardDTO
    {
        /// <summary>
        /// The customer's app device id, which their card shows as its QR code.
        /// </summary>
        public Guid AppDeviceId { get; set; }

        public int StampCount { get; set; }

        public int StampsPerCard { get; set; }

        public int TotalRedeemableItemCount { get; set; }
    }
}
