using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;
using Xunit;

namespace PrivoDex.Tests
{
    /// <summary>The app's shell, its branding, its resume, and what it logs and tracks, driven through the phone.</summary>
    public class JobsATests : PhoneTest
    {
        private const string Site = "http://127.0.0.1:5080";

        /// <summary>A static record of the remote-SDK stand-ins (stubs/Services) of this boot.</summary>
        private T StandIn<T>(string type, string property)
        {
            var services = AssemblyLoadContext.GetLoadContext(((object)Phone).GetType().Assembly).LoadFromAssemblyName(new AssemblyName("PrivoDex.Stubs.Services"));
            return (T)services.GetType(type).GetProperty(property).GetValue(null);
        }

        private IReadOnlyList<string> Syslog => StandIn<IReadOnlyList<string>>("SimpleSyslog.Syslog", "Lines");

        /// <summary>The app's resumes and the feed refreshes asked for since its start, as their log lines count them
        /// (a refresh asked for while one runs is logged as attempted).</summary>
        private (int Resumes, int Refreshes) Counts => (Syslog.Count(l => l.EndsWith("|AppController|Resumed")),
            Syslog.Count(l => l.EndsWith("|RefreshStarted fired!") || l.EndsWith("|Attempted to refresh while a refresh was in progress.")));

        /// <summary>The status bar's colour (RGB), which the remote config's primary colour sets.</summary>
        private int StatusBar => (int)Phone.Top.Window.StatusBarColor.ToArgb() & 0xFFFFFF;

        [Fact]
        public void ResumingTheAppRefreshesTheFeedUnlessADeepLinkIsOpening()
        {
            Step("tap button2");
            var (resumes, refreshes) = Counts;
            // The link's activity finishes first (a resume with no link), then hands the link to the app.
            Step($"open {Site}/share/stand24");
            Until(s => s.Contains("New stand opens on Saturday"));
            Assert.Equal((resumes + 2, refreshes + 1), Counts);
            Steps("back", $"open {Site}/about");
            Until(s => Counts.Refreshes > refreshes + 1);
            Assert.Equal((resumes + 3, refreshes + 2), Counts);
        }

        [Fact]
        public void AnErrorAndAnEventReachTheSyslogAndTheTrackers()
        {
            Steps("tap button2", "pick BottomNavigationView 4", "pick ListView 12", "tap SignInButton", "tap ForgottenPasswordButton", "type EmailEditText ben@privodex.test",
                "tap NextButton", "type PasswordEditText NewBen123!", "type ConfirmationPasswordEditText NewBen123!", "tap NextButton", "type CodeEditText 000000");
            Assert.Contains("Unable to reset your password", Step("tap NextButton"));
            var error = Assert.Single(StandIn<IReadOnlyList<Exception>>("Microsoft.AppCenter.Crashes.Crashes", "TrackedErrors"));
            Assert.Contains(Syslog, l => l.EndsWith("|AwsCognitoIdentityService|" + error.Message));
            var events = StandIn<IReadOnlyList<(string Name, IDictionary<string, string> Properties)>>("Microsoft.AppCenter.Analytics.Analytics", "TrackedEvents");
            Assert.Contains(events, e => e.Name == "[AUTH SIGNIN] Enter Email and Password");
        }

        [Fact]
        public void SigningInAndOutFromMoreChangesItsMenuAndTheTabsGoBackToTheChannels()
        {
            Assert.Contains("[4] (icon moretabicon25)", Step("tap button2"));
            SignIn("admin@privodex.test Admin123!");
            Assert.Contains("[5] Analytics", Screen);
            var screen = Step("pick ListView 15");
            Assert.Contains("TabNavigationPage > ChannelsPage", screen);
            Assert.Contains("[0] News", screen);
            Assert.Contains("[12] Sign in", Step("pick BottomNavigationView 4"));
            Assert.DoesNotContain("Analytics", Screen);
            Assert.Contains("[4] (icon moretabicon25) *", Step("pick ListView 5"));
            Assert.Contains("TabNavigationPage > MorePage", Step("back"));
        }

        [Fact]
        public void TheRemoteConfigBrandsTheAppThePrivacyStatementAndTheClubWebsiteOpenInTheBrowserAndTheVersionIsShown()
        {
            Step("tap button2");
            Assert.Equal(0x1E5AA8, StatusBar);
            Assert.Contains("[9] Version 1.0.0.1", Step("pick BottomNavigationView 4"));
            Assert.Contains($"(opens {Site}/privacy)", Step("pick ListView 10"));
            Assert.Contains("(opens https://www.clubsite.example/)", Step("pick BottomNavigationView 2"));
        }
    }
}
