/*
 * Two phone test classes, each starting every test on a fresh temporary data folder so no test
 * sees another's data. The first covers feed items, analytics and comments; the second runs the
 * app in loyalty mode and covers stamp cards. Checks read the screen text that Step and Steps
 * return, the app's stored data file, and the server's state through Server. The loyalty tests
 * also call the server's HTTP API as signed-in staff to stamp this phone's card. The card's code
 * is the key of the first device the server registered, so it can only be read after the app's
 * start has registered the device.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.Json.Nodes;
using Xunit;

namespace PrivoDex.Tests
{
    /// <summary>Jobs of the core's controllers and models, driven through the phone.</summary>
    public class CorePhoneTests : PhoneTest
    {
        /// <summary>The first start asks for push notifications; not allowing them lets it go on.</summary>
        public CorePhoneTests() : base(Path.Combine(Path.GetTempPath(), "privodex-core-" + Guid.NewGuid().ToString("N"))) => Step("tap button2");

        [Fact]
        public void AnOpenedItemShowsItsContentAndStaysViewedAfterARefresh()
        {
            // The three picks open a channel, its feed and its first item, whose detail page shows
            // the item's HTML body.
            var screen = Steps("pick ListView 0", "pick ListView 0", "pick ListView 0");
            Assert.Contains("HtmlText HtmlTextView \"A late double sealed the derby win.\"", screen);
            Steps("back", "pull ListView");
            // The app's stored data file is parsed as JSON to reach the feed item objects saved
            // after the refresh.
            var stored = JsonNode.Parse(File.ReadAllText(Path.Combine((string)Phone.DataFolder, "files", "default.realm")))["objects"]["PrivoDex.Core.PersistentStore.ChannelFeedItemEntity"];
            // Single throws unless exactly one stored item has this title, so a duplicated item
            // also fails the test.
            Assert.True((bool)stored.AsArray().Single(i => (string)i["Title"] == "Rovers 3 - 1 United")["IsViewed"]);
        }

        [Fact]
        public void ChannelTapsAndAnItemsViewingReachTheServersAnalyticsOnTheAppsTimer()
        {
            // The first upload, 30 s after the start, meets no network; its events wait for the next one.
            Steps("pick ListView 0", "pick ListView 0", "pick ListView 0", "back", "offline");
            // Sleeping past the 30 s mark lets the first upload run while offline, so the events
            // can only arrive with a later upload.
            System.Threading.Thread.Sleep(35000);
            // A local function re-reads Server on every call, so Until sees each new state.
            JsonArray Activities() => Server["Activities"].AsArray();
            Step("online");
            Until(_ => Activities().Count >= 3, 45);
            // Two channel taps carry no page id and the item view carries its id; ordering puts
            // nulls first, so the expected array lists them before the id.
            Assert.Equal(new[] { null, null, "d0000000-0000-0000-0000-000000000002" }, Activities().Select(a => (string)a["pageId"]).OrderBy(p => p));
            // Every activity names the single device the server registered.
            Assert.All(Activities(), a => Assert.Equal(Server["Devices"].AsObject().Single().Key, (string)a["deviceId"]));
        }

        [Fact]
        public void ACommentWrittenAsAGuestIsListedOnceTheGuestSignsIn()
        {
            Steps("pick ListView 0", "pick ListView 0", "pick ListView 0", "type CommentEditText Great game");
            Assert.Contains("Sign-in or create an account to add a comment!", Screen);
            // After sign-in, PostButton posts the text that was typed while still a guest.
            Steps("tap SignInButton", "type EmailEditText anna@privodex.test", "type PasswordEditText Member123!", "tap SignInButton", "tap PostButton");
            Assert.Contains("CommentText TextView \"Great game\"", Until(s => s.Contains("CommentText")));
            // Turning each newline into a carriage return lets the check hold with either line
            // ending; a carriage return right after the type shows the box was emptied after
            // posting.
            Assert.Contains("CommentEditText EditText\r", Screen.Replace("\n", "\r"));
        }
    }

    /// <summary>Loyalty-card jobs through the phone, with the app in loyalty mode (appMode LoyaltyCard).</summary>
    public class CoreLoyaltyPhoneTests : PhoneTest
    {
        /// <summary>Allows push notifications at the first start, so that pushes reach the app.</summary>
        public CoreLoyaltyPhoneTests() : base(Path.Combine(Path.GetTempPath(), "privodex-loyalty-" + Guid.NewGuid().ToString("N")), "LoyaltyCard") => Step("tap button1");

        /// <summary>Staff at the till (another device) stamp this phone's card through the server.</summary>
        void StampAtTheTill(int count)
        {
            // A separate HTTP client signs in as staff; the using declaration disposes it when the
            // method returns.
            using var http = SignedIn("ben@privodex.test", "Staff1234!");
            // The JSON body is built by hand around the QR code and the stamp count, and Result
            // blocks until the server answers.
            Assert.True(http.PostAsync("api/loyaltycard/stamps", new StringContent($"{{\"qrCode\":\"{Qr}\",\"stampCount\":{count}}}", System.Text.Encoding.UTF8, "application/json")).Result.IsSuccessStatusCode);
        }

        /// <summary>This phone's loyalty card's QR code: the app's device id, as the server registered it.</summary>
        string Qr => Server["Devices"].AsObject().First().Key;

        /// <summary>Signs in as staff (Ben) and opens the scanner tab, which takes the card's place.</summary>
        string SignInAsStaff() => Steps("pick BottomNavigationView 5", "pick ListView 12", "tap SignInButton", "type EmailEditText ben@privodex.test",
            "type PasswordEditText Staff1234!", "tap SignInButton", "pick BottomNavigationView 4");

        [Fact]
        public void TheCardPageShowsTheQrCodeStampsAndRedeemableCount()
        {
            // In loyalty mode, tab 4 is the loyalty card.
            Assert.Contains("[4] My Loyalty Card", Screen);
            var screen = Step("pick BottomNavigationView 4");
            Assert.Contains($"QRImageView ImageView (QR code \"{Qr}\")", screen);
            // Nine stamp slots, [0] to [8], lie between the collection and the refresh button.
            Assert.Matches("StampCollection MvxRecyclerView(\\s+\\[\\d\\] ){9}\\s+RefreshButton", screen);
            Assert.Contains("FreeItemsLabel TextView \"Free items to redeem: 0\"", screen);
            // Nine stamps make one free item, which only shows once the page is refreshed.
            StampAtTheTill(9);
            Assert.Contains("FreeItemsLabel TextView \"Free items to redeem: 1\"", Step("tap RefreshButton"));
        }

        [Fact]
        public void StartAndPushRefreshTheCardWithoutItsPage()
        {
            const string push = "push {\"alert\":\"New stand\",\"notificationType\":\"newContent\",\"lordalixContentLibraryId\":\"11111111-1111-1111-1111-111111111111\","
                + "\"lordalixChannelId\":\"c0000000-0000-0000-0000-000000000001\",\"lordalixRelatedIds\":\"d0000000-0000-0000-0000-000000000001\"}";
            // The card is read once here so that later counts show what changed it.
            Assert.Contains("Free items to redeem: 0", Step("pick BottomNavigationView 4"));
            StampAtTheTill(9);
            // The push arrives while the card page is open, and back then leaves that page;
            // reopening it shows the new stamps.
            Steps(push, "back");
            Assert.Contains("Free items to redeem: 1", Step("pick BottomNavigationView 4"));
            StampAtTheTill(9);
            // Two more free items can only be seen here if the restart reads the card anew.
            Restart();
            Assert.Contains("Free items to redeem: 2", Step("pick BottomNavigationView 4"));
        }

        [Fact]
        public void AScannedCardOpensItsResultAndAnUnknownCodeAnAlert()
        {
            // Signed in as staff, tab 4 shows the scanner in place of the card.
            Assert.Contains("Scan Loyalty Card", SignInAsStaff());
            // A code that is not a registered device's id brings up an alert, which button2
            // dismisses.
            Assert.Contains("could not be read as a loyalty card", Step("scan 123"));
            Step("tap button2");
            var screen = Step("scan " + Qr);
            Assert.Contains("ScannerResultPage", screen);
            // With no free items, Redeem shows 0 and is disabled.
            Assert.Contains("RedeemButton Button \"0\" [disabled]", screen);
            Assert.DoesNotContain("ScannerResultPage", Step("tap CancelButton"));
        }

        [Fact]
        public void StaffIssueStampsFromTheResultPage()
        {
            SignInAsStaff();
            Steps("scan " + Qr, "tap StampButton");
            // The stamp page offers nine buttons, 1 to 9, at indexes 0 to 8; Until waits for the
            // last one.
            Assert.Matches("How many stamps to issue\\?\"\\s+NumberedButtonCollection MvxRecyclerView(\\s+\\[\\d\\] \\d){9}(\\r?\\n|$)", Until(s => s.Contains("[8] 9")));
            // Picking index 8 issues nine stamps and closes the actions page.
            Assert.DoesNotContain("ScannerResultActionsPage", Step("pick NumberedButtonCollection 8"));
            // Scanning again shows that the nine stamps make one redeemable item.
            Assert.Contains("RedeemButton Button \"1\"\r", Step("scan " + Qr).Replace("\n", "\r"));
        }

        [Fact]
        public void StaffRedeemRewardsAndTheResultIsReRead()
        {
            // Eighteen stamps make two free items.
            StampAtTheTill(18);
            SignInAsStaff();
            Steps("scan " + Qr, "tap RedeemButton");
            // With two free items, redeeming offers exactly the buttons 1 and 2.
            Assert.Matches("NumberedButtonCollection MvxRecyclerView\\s+\\[0\\] 1\\s+\\[1\\] 2(\\r?\\n|$)", Until(s => s.Contains("[1] 2")));
            // Redeeming one leaves one, as the re-read result page shows.
            Assert.Contains("RedeemButton Button \"1\"\r", Step("pick NumberedButtonCollection 0").Replace("\n", "\r"));
        }
    }
}
