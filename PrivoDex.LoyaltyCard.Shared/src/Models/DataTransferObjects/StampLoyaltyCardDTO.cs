/*
 * The request body for adding a count of stamps to a scanned card.
 */
namespace PrivoDex.LoyaltyCard.Shared.Models.DataTransferObjects
{
    public class StampLoyaltyCardDTO
    {
        public int StampCount { get; set; }

        public string QRCode { get; set; }
    }
}
