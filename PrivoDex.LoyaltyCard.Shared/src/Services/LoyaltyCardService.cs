/*
 * Wraps the loyalty card web API: reading the current card status over an open-access web service,
 * and looking up, stamping and redeeming a card identified by a scanned QR code over a secure web
 * service. Each call first waits for its service to be ready, then builds the request URL with the
 * matching URL builder and sends the request. Failures after the readiness wait, including
 * cancellation, are caught and turned into a null card or false, so callers see no exceptions from
 * the request step.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using PrivoDex.Core.ApiLib.Services;
using PrivoDex.LoyaltyCard.Shared.Models.DataTransferObjects;
using PrivoDex.LoyaltyCard.Shared.Utilities;

namespace PrivoDex.LoyaltyCard.Shared.Services
{
    public class LoyaltyCardService : ILoyaltyCardService
    {
        private readonly ICoreWebService _openAccessWebService;
        private readonly ICoreWebService _secureWebService;

        private readonly LoyaltyCardApiUrlBuilder _openAccessApiUrlBuilder;
        private readonly LoyaltyCardApiUrlBuilder _secureApiUrlBuilder;

        /// <summary>
        /// Both services are created with this instance and the value 30; each builder is bound to
        /// its own service's base URL, so URLs built for one service use that service's address.
        /// </summary>
        public LoyaltyCardService(ICoreWebServiceFactory coreWebServiceFactory)
        {
            _openAccessWebService = coreWebServiceFactory.CreateOpenAccessService(this, 30);
            _secureWebService = coreWebServiceFactory.CreateSecureService(this, 30);

            _openAccessApiUrlBuilder = new LoyaltyCardApiUrlBuilder(_openAccessWebService.ApiBaseUrl);
            _secureApiUrlBuilder = new LoyaltyCardApiUrlBuilder(_secureWebService.ApiBaseUrl);
        }

        /// <summary>
        /// Returns null rather than throwing when the request fails or is cancelled, so a null
        /// result covers both an empty response and any error.
        /// </summary>
        public async Task<LoyaltyCardDTO> GetLoyaltyCardStatus(CancellationToken cancellationToken)
        {
            await _openAccessWebService.WaitForServiceReady();

            try
            {
                var requestUrl = _openAccessApiUrlBuilder
                    .Start()
                    .GetLoyaltyCardStatus()
                    .ToString();

                var loyaltyCard = await _openAccessWebService.Get<LoyaltyCardDTO>(requestUrl, cancellationToken);

                return loyaltyCard;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Same pattern as GetLoyaltyCardStatus but against the secure service, with the QR code
        /// handed to the URL builder; any failure yields null.
        /// </summary>
        public async Task<LoyaltyCardDTO> GetLoyaltyCardStatusForQRCode(string qrCode, CancellationToken cancellationToken)
        {
            await _secureWebService.WaitForServiceReady();

            try
            {
                var requestUrl = _secureApiUrlBuilder
                    .Start()
                    .GetLoyaltyCardStatusForQR(qrCode)
                    .ToString();

                var loyaltyCard = await _secureWebService.Get<LoyaltyCardDTO>(requestUrl, cancellationToken);

                return loyaltyCard;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Posts the stamp count and QR code in one body; success means the server answered with a
        /// non-null card, and any exception, including cancellation, yields false. The card in the
        /// reply is not passed back.
        /// </summary>
        public async Task<bool> StampLoyaltyCardWithQRCode(string qrCode, int numberOfStamps, CancellationToken cancellationToken)
        {
            await _secureWebService.WaitForServiceReady();

            try
            {
                var requestUrl = _secureApiUrlBuilder
                    .Start()
                    .StampLoyaltyCard()
                    .ToString();

                var content = new StampLoyaltyCardDTO
                {
                    StampCount = numberOfStamps,
                    QRCode = qrCode
                };

                var loyaltyCard = await _secureWebService.Post<StampLoyaltyCardDTO, LoyaltyCardDTO>(requestUrl, content, cancellationToken);

                return loyaltyCard != null;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Mirrors StampLoyaltyCardWithQRCode with a redeem body; the caller gets only success or
        /// failure and has to fetch the card again to see the new balance.
        /// </summary>
        public async Task<bool> RedeemItemsForQRCode(string qrCode, int numberOfItems, CancellationToken cancellationToken)
        {
            await _secureWebService.WaitForServiceReady();

            try
            {
                var requestUrl = _secureApiUrlBuilder
                    .Start()
                    .RedeemItems()
                    .ToString();

                var content = new RedeemItemsDTO
                {
                    RedeemItemCount = numberOfItems,
                    QRCode = qrCode
                };

                var loyaltyCard = await _secureWebService.Post<RedeemItemsDTO, LoyaltyCardDTO>(requestUrl, content, cancellationToken);

                return loyaltyCard != null;
            }
            catch
            {
                return false;
            }
        }
    }
}
