using System.Threading;
using System.Threading.Tasks;
using PrivoDex.LoyaltyCard.Shared.Models.DataTransferObjects;

namespace PrivoDex.LoyaltyCard.Shared.Services
{
    public interface ILoyaltyCardService
    {
        // Gets this device's own card; null on failure
        Task<LoyaltyCardDTO> GetLoyaltyCardStatus(CancellationToken cancellationToken);
        // Gets the card of the customer whose QR code was scanned; null on failure
        Task<LoyaltyCardDTO> GetLoyaltyCardStatusForQRCode(string qrCode, CancellationToken cancellationToken);
        // Adds stamps to the scanned customer's card; false on failure
        Task<bool> StampLoyaltyCardWithQRCode(string qrCode, int numberOfStamps, CancellationToken cancellationToken);
        // Redeems free items from the scanned customer's card; false on failure
        Task<bool> RedeemItemsForQRCode(string qrCode, int numberOfItems, CancellationToken cancellationToken);
    }
}
