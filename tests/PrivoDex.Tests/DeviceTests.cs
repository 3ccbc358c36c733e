/*
 * Phone tests of start, connectivity, pushes and links. Each test gets its own temporary data
 * folder, and Restart reuses it, so a restart finds what the earlier start left in the app's files
 * and in the server's records. Most tests first answer the push-permission dialog, then check
 * screen text, the server's Devices, the push library's stored preferences, or analytics hits.
 * Those hits are read by reflection from a static property of the Tracker type in the Mono.Android
 * assembly of the phone's load context. Site comes from the single data element of the manifest
 * beside the tests, so links built on it are links the app claims.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Xunit;

namespace PrivoDex.Tests
{
    /// <summary>Jobs of the phone as a device: start, connectivity, pushes, links, and what a restart
    /// on the same data folder finds (the app's data and the server's).</summary>
    public class DeviceTests : PhoneTest
    {
        /// <summary>
        /// In the permission dialog, button1 allows pushes and button2 declines them.
        /// </summary>
        private const string Allow = "tap button1", DontAllow = "tap button2", Permission = "Allow push notifications";
        private const string StandItem = "New stand opens on Saturday";

        /// <summary>A push about the stand item of the News channel, from this app's club.</summary>
        private const string StandPush = "push {\"alert\":\"New stand\",\"notificationType\":\"newContent\",\"lordalixContentLibraryId\":\"11111111-1111-1111-1111-111111111111\","
            + "\"lordalixChannelId\":\"c0000000-0000-0000-0000-000000000001\",\"lordalixRelatedIds\":\"d0000000-0000-0000-0000-000000000001\"}";

        public DeviceTests() : base(Path.Combine(Path.GetTempPath(), "privodex-device-" + Guid.NewGuid().ToString("N")))
        {
        }

        /// <summary>The site whose links the app's manifest takes (the server stand-in's).</summary>
        private static string Site
        {
            get
            {
                XNamespace android = "http://schemas.android.com/apk/res/android";
                // Single throws unless the manifest has exactly one data element.
                var data = XDocument.Load(Path.Combine(AppContext.BaseDirectory, "AndroidManifest.xml")).Descendants("data").Single();
                return $"{data.Attribute(android + "scheme").Value}://{data.Attribute(android + "host").Value}:{data.Attribute(android + "port").Value}";
            }
        }

        private JsonNode ServerDevices => Server["Devices"];

        /// <summary>The Google Analytics hits the app sent in this start (the Play-services stand-in records them).</summary>
        private List<IDictionary<string, string>> Hits => (List<IDictionary<string, string>>)AssemblyLoadContext.GetLoadContext(((object)Phone).GetType().Assembly)
            .LoadFromAssemblyName(new AssemblyName("Mono.Android")).GetType("Android.Gms.Analytics.Tracker").GetProperty("SentHits").GetValue(null);

        [Fact]
        public void EachStartRunsTheStartChainOnceAndReachesTheChannels()
        {
            // The permission question stays open until it is answered, so every start asks it, once.
            var asked = new Regex("dialog AlertDialog \"" + Permission);
            // Leaving the dialog unanswered across two restarts shows it exactly once on each
            // start.
            Assert.Single(asked.Matches(Screen));
            Assert.Single(asked.Matches(Restart()));
            Assert.Single(asked.Matches(Restart()));
            Assert.Contains("TabNavigationPage > ChannelsPage", Step(DontAllow));
            Assert.Contains("Club Website", Screen);
        }

        [Fact]
        public void TheAppSeesThePhoneGoOffLineAndComeBack()
        {
            const string offline = "_NetworkStatusBar TextView \"Cannot connect, some content may not update as it should.\"";
            // The appended newline makes the match end where the bar's line ends.
            bool Shown(string screen) => screen.Contains(offline + Environment.NewLine);
            Step(DontAllow);
            Assert.False(Shown(Screen));
            Step("offline");
            // The bar appears only after the app notices the change, so Until waits for it.
            Assert.True(Shown(Until(Shown)));
            Step("online");
            Assert.False(Shown(Until(s => !Shown(s))));
        }

        [Fact]
        public void TheFirstStartSendsOneCampaignHitFromTheInstallReferrer()
        {
            Step(DontAllow);
            var hit = Assert.Single(Hits);
            // The hit carries the tracking id, a Campaign description, and the referrer's source
            // and medium.
            Assert.Equal(("UA-12345678-1", "Campaign", "google-play", "organic"), (hit["&tid"], hit["&cd"], hit["&cs"], hit["&cm"]));
            Restart();
            // Hits holds only the current start's hits, so an empty list means the restart sent no
            // second campaign hit.
            Assert.Empty(Hits);
        }

        [Fact]
        public void PushPermissionIsAskedOnTheFirstStartOnly()
        {
            Assert.Contains(Permission, Screen);
            Step(Allow);
            // Once the question is answered, the restart goes straight to the channels.
            Assert.DoesNotContain(Permission, Restart());
            Assert.Contains("TabNavigationPage > ChannelsPage", Screen);
        }

        [Fact]
        public void TheDeviceIsRegisteredOnceAndKeepsItsIdAfterARestart()
        {
            Step(DontAllow);
            var registered = ServerDevices.AsObject().Select(d => d.Key).ToList();
            Assert.Single(registered);
            Restart();
            Step("pick ListView 0");
            // After a restart and a step, the server still holds the same single key, so no new
            // device was registered.
            Assert.Equal(registered, ServerDevices.AsObject().Select(d => d.Key).ToList());
        }

        [Fact]
        public void AllowingPushRegistersTheDeviceWithThePushChannel()
        {
            Step(Allow);
            // The channel id is read from the push library's stored preferences, under channel_id
            // and then v.
            var push = JsonNode.Parse(File.ReadAllText(Path.Combine((string)Phone.DataFolder, "shared_prefs", "com.urbanairship.json")));
            var channel = (string)push["channel_id"]["v"];
            Assert.NotNull(channel);
            Assert.Equal(channel, (string)ServerDevices.AsObject().Single().Value["pnChannel"]);
        }

        [Fact]
        public void APushReceivedWhileAFeedIsShownBringsItsNewItemIntoTheFeed()
        {
            Steps(Allow, "pick ListView 0", "pick ListView 0");
            // Publish returns the new item's id, which the push carries as its related id.
            var id = JobsPhoneTest.Publish("Season tickets on sale");
            Step("push {\"alert\":\"Tickets\",\"notificationType\":\"newContent\",\"lordalixContentLibraryId\":\"11111111-1111-1111-1111-111111111111\","
                + $"\"lordalixChannelId\":\"c0000000-0000-0000-0000-000000000002\",\"lordalixRelatedIds\":\"{id}\"}}");
            // The new item must land at index 0 of the open feed.
            Assert.Matches("\\[0\\] [^\\n]*Season tickets on sale", Until(s => s.Contains("Season tickets on sale")));
        }

        [Fact]
        public void ATappedPushOpensItsItemWhetherTheAppRunsOrNot()
        {
            Step(Allow);
            Step(StandPush);
            Step("tap-push");
            Assert.Contains(StandItem, Until(s => s.Contains(StandItem)));
            // Tapping consumes the notification, so a second tap finds none.
            Assert.Contains("no notification to tap", Step("tap-push"));

            // Without a launch no screen exists, so this time the tapped push has to start the
            // app.
            Assert.StartsWith("screen: (none", Restart(launch: false));
            Step(StandPush);
            Step("tap-push");
            Assert.Contains(StandItem, Until(s => s.Contains(StandItem)));
            // Leaving the item first means the next check covers only the later resume.
            Step("back");
            // A later resume (a link the app hands to the browser) does not open it again.
            Assert.DoesNotContain("ChannelFeedItemDetailPage", Step($"open {Site}/about"));
        }

        [Fact]
        public void AShareLinkOpensItsItemOnceAndOtherLinksGoToTheBrowser()
        {
            Step(DontAllow);
            // A link outside Site goes to the browser.
            Assert.Contains("(the browser opens https://example.org/share/stand24)", Step("open https://example.org/share/stand24"));
            Step($"open {Site}/share/stand24");
            Assert.Contains(StandItem, Until(s => s.Contains(StandItem)));
            Assert.StartsWith("screen: (none", Restart(launch: false));
            Step($"open {Site}/share/stand24");
            Assert.Contains(StandItem, Until(s => s.Contains(StandItem)));
            Step("back");
            // A Site link other than a share link gets a chooser instead of an item page.
            Assert.Contains("(intent android.intent.action.CHOOSER", Step($"open {Site}/about"));
            Assert.DoesNotContain("ChannelFeedItemDetailPage", Screen);
        }

        [Fact]
        public void ASignedInUserIsSignedInSilentlyAfterARestart()
        {
            Step(DontAllow);
            SignIn("anna@privodex.test Member123!");
            Assert.Contains("Sign out", Screen);
            Restart();
            // The restarted app shows Anna's profile with no sign-in steps.
            Assert.Contains("UserName TextView \"Anna Member\"", Steps("pick BottomNavigationView 4", "pick ListView 7"));
        }

        [Fact]
        public void TheFeedSeenBeforeARestartShowsOffLine()
        {
            Steps(DontAllow, "pick ListView 0", "pick ListView 0");
            Assert.Contains("Rovers 3 - 1 United", Screen);
            // Going offline before the restart means the feed after it can only come from stored
            // data.
            Step("offline");
            Restart();
            Assert.Contains("Rovers 3 - 1 United", Steps("pick ListView 0", "pick ListView 0"));
        }
    }
}
