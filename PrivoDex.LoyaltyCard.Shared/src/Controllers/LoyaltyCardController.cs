/*
 * Sits between the card screens and the loyalty card service. Refresh writes this device's card
 * into the shared model, and only when the service returns one. The QR lookup checks the scanned
 * code, fetches that card and reduces it to a scan result. Stamping and redeeming go straight to
 * the service.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using PrivoDex.LoyaltyCard.Shared.Models;
using PrivoDex.LoyaltyCard.Shared.Models.ValueObjects;
using PrivoDex.LoyaltyCard.Shared.Services;

namespace PrivoDex.LoyaltyCard.Shared.Controllers
{
    public class LoyaltyCardController : ILoyaltyCardController
    {
        private readonly ILoyaltyCardService _loyaltyCardService;
        private readonly ILoyaltyCardModel _loyaltyCardModel;

        public LoyaltyCardController(ILoyaltyCardService loyaltyCardService, ILoyaltyCardModel loyaltyCardModel)
        {
            _loyaltyCardService = loyaltyCardService;
            _loyaltyCardModel = loyaltyCardModel;
        }

        public async Task Refresh(CancellationToken cancellationToken)
        {
            // A null card is taken to mean the fetch failed.
            var loyaltyCard = await _loyaltyCardService.GetLoyaltyCardStatus(cancellationToken);

            // A failed fetch leaves the card as last shown.
            if (loyaltyCard != null)
            {
                _loyaltyCardModel.Update(loyaltyCard);
            }
        }

        public async Task<LoyaltyCardScanResult> GetLoyaltyCardForQR(string qrCode, CancellationToken cancellationToken)
        {
            // A card's QR code is its customer's app device id. Anything else is refused here, as
            // an empty code would fetch the staff member's own card and the code goes into the
            // address unencoded.
            if (!Guid.TryParse(qrCode, out _))
            {
                // Not being a Guid is reported as an argument error, which is separate from a
                // failed lookup.
                throw new ArgumentException("The QR code is not a loyalty card.", nameof(qrCode));
            }

            var loyaltyCard = await _loyaltyCardService.GetLoyaltyCardStatusForQRCode(qrCode, cancellationToken);

            if (loyaltyCard == null)
            {
                // A failed lookup throws instead of returning null, so callers get a result only
                // for a card that was read.
                throw new InvalidOperationException("The loyalty card could not be read.");
            }

            // The result keeps only the code and the count of free items to redeem, not the
            // stamps.
            return new LoyaltyCardScanResult(qrCode, loyaltyCard.TotalRedeemableItemCount);
        }

        public Task<bool> StampLoyaltyCard(string qrCode, int numberOfStamps, CancellationToken cancellationToken)
        {
            // The count goes to the service unchanged, and its boolean is the result.
            return _loyaltyCardService.StampLoyaltyCardWithQRCode(qrCode, numberOfStamps, cancellationToken);
        }

        public Task<bool> RedeemItems(string qrCode, int numberOfItems, CancellationToken cancellationToken)
        {
            return _loyaltyCardService.RedeemItemsForQRCode(qrCode, numberOfItems, cancellationToken);
        }
    }
}
