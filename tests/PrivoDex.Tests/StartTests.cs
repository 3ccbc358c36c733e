using PrivoDex.Phone;
using Xunit;

namespace PrivoDex.Tests
{
    [CollectionDefinition("Start", DisableParallelization = true)]
    public class StartCollection
    {
    }

    /// <summary>Starts the app as stubs/Phone does (server stand-in, MainApplication, MainActivity).</summary>
    [Collection("Start")]
    public class StartTests
    {
        [Fact]
        public void StartShowsTheChannelsTabThenAnItemsImageFullScreenAndTheAccountSelector()
        {
            var phone = new PhoneDriver();
            try
            {
                Assert.Contains("SplashScreenPage", phone.Start());

                // The first start asks for push notifications; the answer lets the start go on.
                Assert.Contains("Allow push notifications", phone.Settle());
                Assert.Contains("TabNavigationPage > ChannelsPage", phone.Step("tap button2"));

                // The match report's image opens full screen, and back returns to the item.
                phone.Step("pick ListView 0");
                phone.Step("pick ListView 0");
                Assert.Contains("ChannelFeedItemDetailPage", phone.Step("pick ListView 0"));
                Assert.StartsWith("screen: ImagePreviewPage", phone.Step("tap ImageView"));
                Assert.Contains("The winning goal", phone.Step("back"));

                // The switch-account tab lists this app's club; picking it says the app is already there.
                phone.Step("back");
                Assert.Contains("UniAppAccountSelectorPage", phone.Step("pick BottomNavigationView 1"));
                Assert.Contains("You are already on your registered home account", phone.Step("pick ListView 0"));
            }
            finally
            {
                phone.Stop();
            }
        }
    }
}
