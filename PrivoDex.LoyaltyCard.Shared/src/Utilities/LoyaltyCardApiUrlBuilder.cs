/*
 * Composes loyalty-card service addresses: Start yields a separate builder over the same base
 * address, path methods append a segment to the inherited URL text, and WithParam queues
 * name=value pairs in the inherited parameter list.
 */
using PrivoDex.Core.ApiLib.Utilities;

namespace PrivoDex.LoyaltyCard.Shared.Utilities
{
    public class LoyaltyCardApiUrlBuilder : WebServiceApiUrlBuilderBase
    {
        public LoyaltyCardApiUrlBuilder(string baseUrl) : base(baseUrl)
        { }

        private LoyaltyCardApiUrlBuilder(string baseUrl, bool start) : base(baseUrl, start)
        { }

        public LoyaltyCardApiUrlBuilder Start()
        {
            return new LoyaltyCardApiUrlBuilder(BaseUrl, true);
        }

        public LoyaltyCardApiUrlBuilder GetLoyaltyCardStatus()
        {
            UrlStringBuilder.Append("/loyaltycard/stamps");
            return this;
        }

        public LoyaltyCardApiUrlBuilder GetLoyaltyCardStatusForQR(string code)
        {
            // Uses the status path; a null or empty code adds no parameter, giving the plain
            // status address.
            GetLoyaltyCardStatus();
            WithParam("customerDeviceId", code);
            return this;
        }

        public LoyaltyCardApiUrlBuilder StampLoyaltyCard()
        {
            // Stamping shares the status path, so only the request itself tells the two calls
            // apart.
            GetLoyaltyCardStatus();

            return this;
        }

        public LoyaltyCardApiUrlBuilder RedeemItems()
        {
            UrlStringBuilder.Append("/loyaltycard/redeem");
            return this;
        }

        public LoyaltyCardApiUrlBuilder WithParam(string name, string value)
        {
            // Skips null or empty values, so optional parameters simply vanish from the address.
            if(string.IsNullOrEmpty(value))
            {
                return this;
            }
            ParamsStrings.Add(name + "=" + value);
            return this;
        }
    }
}
