using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PrivoDex.Core.ApiLib.Services;
using PrivoDex.LoyaltyCard.Shared.Controllers;
using PrivoDex.LoyaltyCard.Shared.Models;
using PrivoDex.LoyaltyCard.Shared.Services;
using Xunit;

namespace PrivoDex.Tests
{
    public class CoreLoyaltyTests
    {
        [Fact]
        public async Task StaffStampAndRedeemTheCardBehindTheCustomersQrCodeAndTheCustomerSeesIt()
        {
            using var host = new CoreHost();
            var none = CancellationToken.None;
            var card = new LoyaltyCardModel();
            var customer = new LoyaltyCardController(new LoyaltyCardService(CoreHost.Get<ICoreWebServiceFactory>()), card);
            await customer.Refresh(none);
            Assert.NotEqual(Guid.Empty, card.AppDeviceId);
            Assert.Equal((9, 0), (card.Stamps.Count, card.Stamps.Count(s => s.IsActive)));
            var qr = card.AppDeviceId.ToString();

            await host.SignIn("ben@privodex.test", "Staff1234!");
            var staff = new LoyaltyCardController(new LoyaltyCardService(CoreHost.Get<ICoreWebServiceFactory>()), new LoyaltyCardModel());
            Assert.True(await staff.StampLoyaltyCard(qr, 9, none));
            Assert.Equal(1, (await staff.GetLoyaltyCardForQR(qr, none)).TotalRedeemableItemCount);
            Assert.False(await staff.RedeemItems(qr, 2, none));
            Assert.True(await staff.RedeemItems(qr, 1, none));
            Assert.True(await staff.StampLoyaltyCard(qr, 2, none));
            await Assert.ThrowsAsync<ArgumentException>(() => staff.GetLoyaltyCardForQR("", none));
            await Assert.ThrowsAsync<InvalidOperationException>(() => staff.GetLoyaltyCardForQR(Guid.NewGuid().ToString(), none));

            await customer.Refresh(none);
            Assert.Equal((2, 0), (card.Stamps.Count(s => s.IsActive), card.TotalRedeemableItemsCount));
            host.StopServer();
            await customer.Refresh(none);
            Assert.Equal(2, card.Stamps.Count(s => s.IsActive));
        }
    }
}
