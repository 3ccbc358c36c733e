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
        public void StartShowsSplashThenChannelsTabAndAChannelShowsItsFeed()
        {
            var phone = new PhoneDriver();
            try
            {
                Assert.Contains("SplashScreenPage", phone.Start());

                var screen = phone.Settle();
                Assert.Contains("TabNavigationPage > ChannelsPage", screen);
                Assert.Contains("[0] News", screen);
                Assert.Contains("Club Website", screen);

                screen = phone.Step("pick ListView 0");
                Assert.Contains("Match Reports", screen);

                screen = phone.Step("pick ListView 0");
                Assert.Contains("HomePage", screen);
                Assert.Contains("Rovers 3 - 1 United", screen);
            }
            finally
            {
                phone.Stop();
            }
        }
    }
}
