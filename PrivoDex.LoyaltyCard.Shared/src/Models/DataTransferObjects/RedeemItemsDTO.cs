/*
 * The request body for redeeming a count of items from a scanned card.
 */
namespace PrivoDex.LoyaltyCard.Shared.Models.DataTransferObjects
{
    public class RedeemItemsDTO
    {
        public int RedeemItemCount { get; set; }

        public string QRCode { get; set; }
    }
}
