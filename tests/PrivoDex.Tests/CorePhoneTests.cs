using Xunit;

namespace PrivoDex.Tests
{
    /// <summary>Jobs of the core's controllers and models, driven through the phone.</summary>
    public class CorePhoneTests : PhoneTest
    {
        /// <summary>The first start asks for push notifications; not allowing them lets it go on.</summary>
        public CorePhoneTests() => Step("tap button2");

        [Fact]
        public void J44_ACommentWrittenAsAGuestIsListedOnceTheGuestSignsIn()
        {
            Steps("pick ListView 0", "pick ListView 0", "pick ListView 0", "type CommentEditText Great game", "tap PostButton");
            Assert.Contains("Sign-in or create an account to add a comment!", Screen);
            Steps("tap SignInButton", "type EmailEditText anna@privodex.test", "type PasswordEditText Member123!", "tap SignInButton");
            Assert.Contains("CommentText TextView \"Great game\"", Until(s => s.Contains("CommentText")));
            Assert.Contains("CommentEditText EditText\r", Screen.Replace("\n", "\r"));
        }
    }

    /// <summary>Loyalty-card jobs through the phone, with the app in loyalty mode (appMode LoyaltyCard).</summary>
    public class CoreLoyaltyPhoneTests : PhoneTest
    {
        public CoreLoyaltyPhoneTests() : base(appMode: "LoyaltyCard") => Step("tap button2");

        /// <summary>This phone's loyalty card's QR code: the app's device id, as the server registered it.</summary>
        string Qr => System.Linq.Enumerable.First(System.Text.Json.Nodes.JsonNode.Parse(System.IO.File.ReadAllText(
            System.IO.Path.Combine((string)Phone.DataFolder, "server", "state.json")))["Devices"].AsObject()).Key;

        /// <summary>Signs in as staff (Ben) and opens the scanner tab, which takes the card's place.</summary>
        string SignInAsStaff() => Steps("pick BottomNavigationView 5", "pick ListView 12", "tap SignInButton", "type EmailEditText ben@privodex.test",
            "type PasswordEditText Staff1234!", "tap SignInButton", "pick BottomNavigationView 4");

        /// <summary>Scans this phone's card and issues nine stamps (a full card: one reward).</summary>
        string StampACard()
        {
            Steps("scan " + Qr, "tap StampButton");
            Until(s => s.Contains("[8] 9"));
            return Step("pick NumberedButtonCollection 8");
        }

        [Fact]
        public void J82_TheCardPageShowsTheQrCodeStampsAndRedeemableCount()
        {
            Assert.Contains("[4] My Loyalty Card", Screen);
            var screen = Step("pick BottomNavigationView 4");
            Assert.Contains("QRImageView ImageView", screen);
            Assert.Matches("StampCollection MvxRecyclerView(\\s+\\[\\d\\] ){9}\\s+RefreshButton", screen);
            Assert.Contains("FreeItemsLabel TextView \"Free items to redeem: 0\"", screen);
        }

        [Fact]
        public void J83_TheStartAfterSigningOutRefreshesTheCard()
        {
            SignInAsStaff();
            StampACard();
            Steps("back", "pick BottomNavigationView 5", "pick ListView 12");
            Until(s => s.Contains("[4] My Loyalty Card"));
            Step("pick BottomNavigationView 4");
            Assert.Contains("Free items to redeem: 1", Until(s => s.Contains("Free items to redeem: 1")));
        }

        [Fact]
        public void J84_AScannedCardOpensItsResultAndAnUnknownCodeAnAlert()
        {
            Assert.Contains("Scan Loyalty Card", SignInAsStaff());
            Assert.Contains("could not be read as a loyalty card", Step("scan 123"));
            Step("tap button2");
            var screen = Step("scan " + Qr);
            Assert.Contains("ScannerResultPage", screen);
            Assert.Contains("RedeemButton Button \"0\" [disabled]", screen);
            Assert.DoesNotContain("ScannerResultPage", Step("tap CancelButton"));
        }

        [Fact]
        public void J85_StaffIssueStampsFromTheResultPage()
        {
            SignInAsStaff();
            Steps("scan " + Qr, "tap StampButton");
            Assert.Matches("How many stamps to issue\\?\"\\s+NumberedButtonCollection MvxRecyclerView(\\s+\\[\\d\\] \\d){9}(\\r?\\n|$)", Until(s => s.Contains("[8] 9")));
            Assert.DoesNotContain("ScannerResultActionsPage", Step("pick NumberedButtonCollection 8"));
            Assert.Contains("RedeemButton Button \"1\"\r", Step("scan " + Qr).Replace("\n", "\r"));
        }

        [Fact]
        public void J86_StaffRedeemRewardsAndTheResultIsReRead()
        {
            SignInAsStaff();
            StampACard();
            StampACard();
            Steps("scan " + Qr, "tap RedeemButton");
            Assert.Matches("NumberedButtonCollection MvxRecyclerView\\s+\\[0\\] 1\\s+\\[1\\] 2(\\r?\\n|$)", Until(s => s.Contains("[1] 2")));
            Assert.Contains("RedeemButton Button \"1\"\r", Step("pick NumberedButtonCollection 0").Replace("\n", "\r"));
        }
    }
}
