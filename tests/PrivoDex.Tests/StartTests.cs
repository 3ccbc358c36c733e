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
        public void StartShowsTheChannelsTabThenAFeedItsImageFullScreenAndTheAccountSelector()
        {
            var phone = new PhoneDriver();
            try
            {
                Assert.Contains("SplashScreenPage", phone.Start());

                // The first start asks for push notifications (J72); the answer lets the start go on.
                Assert.Contains("Allow push notifications", phone.Settle());
                var screen = phone.Step("tap button2");
                Assert.Contains("TabNavigationPage > ChannelsPage", screen);
                Assert.Contains("[0] News", screen);
                Assert.Contains("Club Website", screen);

                screen = phone.Step("pick ListView 0");
                Assert.Contains("Match Reports", screen);

                screen = phone.Step("pick ListView 0");
                Assert.Contains("HomePage", screen);
                Assert.Contains("Rovers 3 - 1 United", screen);

                // J40: the item's image opens full screen, and back returns to the item.
                Assert.Contains("ChannelFeedItemDetailPage", phone.Step("pick ListView 0"));
                Assert.StartsWith("screen: ImagePreviewPage", phone.Step("tap ImageView"));
                Assert.Contains("The winning goal", phone.Step("back"));

                // J18: the switch-account tab lists this app's club; picking it says the app is already there.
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
