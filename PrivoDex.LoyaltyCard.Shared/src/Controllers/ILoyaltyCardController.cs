using System.Threading;
using System.Threading.Tasks;
using PrivoDex.LoyaltyCard.Shared.Models.ValueObjects;

namespace PrivoDex.LoyaltyCard.Shared.Controllers
{
    public interface ILoyaltyCardController
    {
        // Fetches this device's own card into the model; keeps the last known card on failure
        Task Refresh(CancellationToken cancellationToken);
        // Reads the card behind a scanned QR code; throws if the code is no card or the lookup fails
        Task<LoyaltyCardScanResult> GetLoyaltyCardForQR(string qrCode, CancellationToken cancellationToken);
        // Issues stamps to the card behind the QR code; false on failure
        Task<bool> StampLoyaltyCard(string qrCode, int numberOfStamps, CancellationToken cancellationToken);
        // Redeems free items from the card behind the QR code; false on failure
        Task<bool> RedeemItems(string qrCode, int numberOfItems, CancellationToken cancellationToken);
    }
}
