using Xunit;

namespace PrivoDex.Tests
{
    /// <summary>Jobs whose pages, layouts and bindings were mended, driven through the phone.</summary>
    public class PhonePagesTests : PhoneTest
    {
        const string Admin = "admin@privodex.test Admin123!", Anna = "anna@privodex.test Member123!";

        /// <summary>Signs in from the More tab as "email password"; returns the screen after the sign-in tap.</summary>
        string SignIn(string user) => Steps("pick BottomNavigationView 4", "pick ListView 12", "tap SignInButton",
            "type EmailEditText " + user.Split(' ')[0], "type PasswordEditText " + user.Split(' ')[1], "tap SignInButton");

        /// <summary>Opens the match report (News, Match Reports, its first item).</summary>
        string MatchReport() => Steps("pick BottomNavigationView 0", "pick ListView 0", "pick ListView 0", "pick ListView 0");

        [Fact]
        public void J10_AWrongPasswordIsNamedOnTheSignInPageAndTheRightOneSignsIn()
        {
            Assert.Contains("TextView \"Incorrect email or password\"", SignIn("admin@privodex.test Admin123?"));
            Step("type PasswordEditText Admin123!");
            var screen = Step("tap SignInButton");
            Assert.DoesNotContain("AuthSignInPage", screen);
            Assert.Contains("Sign out", screen);
        }

        [Fact]
        public void J22_ShareThisAppShowsTheInstallLinkAsAQrCodeCopiesAndSharesIt()
        {
            var screen = Step("pick BottomNavigationView 3");
            Assert.Contains("QRImageView ImageView", screen);
            Assert.Contains("CopiedLabel TextView \"Copied!\" [gone]", screen);

            screen = Step("tap CopyLinkButton");
            Assert.Contains("CopyLinkButton Button \"http://127.0.0.1:5080/install\"", screen);
            Assert.DoesNotContain("\"Copied!\" [gone]", screen);
            Assert.Contains("(intent android.intent.action.CHOOSER", Step("tap ShareButton"));
            Assert.DoesNotContain("ShareThisAppPage", Screen);
        }

        [Fact]
        public void J35_LikeAndUnlikeExcludeEachOther()
        {
            SignIn(Admin);
            MatchReport();
            Step("tap UnlikeButton");
            Assert.Contains("Please remove your 👎 first.", Step("tap LikeButton"));
            Steps("tap button2", "tap UnlikeButton", "tap LikeButton");
            Assert.Contains("Please remove your 👍 first.", Step("tap UnlikeButton"));
        }

        [Fact]
        public void J36_WhoRespondedListsWhoLikedAndWhoDidNot()
        {
            SignIn(Admin);
            MatchReport();
            Step("tap LikeButton");
            var screen = Step("tap ResponsesButton");
            Assert.Contains("AvailabilityResponsesPage", screen);
            Assert.Matches("LikeResponsesListView ListView\\s+\\[0\\] Alex Admin", screen);
            screen = Step("tap UnlikeButton");
            Assert.Contains("LikeResponsesListView ListView [invisible]", screen);
            Assert.DoesNotContain("Alex Admin", screen.Substring(screen.IndexOf("UnlikeResponsesListView")));
        }

        [Fact]
        public void J44_ACommentShowsItsTextWithoutMarkupOnTheItemAndInTheFeed()
        {
            SignIn(Anna);
            MatchReport();
            Step("type CommentEditText Great game");
            Assert.Contains("CommentText TextView \"Great game\"", Step("tap PostButton"));
            Assert.DoesNotContain("<p>", Screen);
            Assert.Contains("| Great game", Step("back"));
            Assert.DoesNotContain("<p>", Screen);
        }

        [Fact]
        public void J46_AThreadOfThreeRepliesOffersAllOfThemOnItsOwnPage()
        {
            SignIn(Anna);
            MatchReport();
            Steps("type CommentEditText Great game", "tap PostButton");
            foreach (var reply in new[] { "One", "Two", "Three" })
                Steps("tap ReplyButton", "type CommentEditText " + reply, "tap PostButton");
            Assert.Matches("SeeAllRepliesButton Button \"Show all 3 replies\"\\r?\\n", Screen);

            var screen = Step("tap SeeAllRepliesButton");
            Assert.Contains("CommentThreadPage", screen);
            foreach (var text in new[] { "Great game", "One", "Two", "Three" })
                Assert.Contains("| " + text + " | Reply", screen);
        }

        [Fact]
        public void J57_DeletingTheAccountAsksFirstThenSignsOutForGood()
        {
            SignIn(Anna);
            Steps("pick BottomNavigationView 4", "pick ListView 7");
            Assert.Contains("dialog AlertDialog \"Delete Account\"", Step("tap DeleteButton"));
            Assert.DoesNotContain("AlertDialog", Step("tap button2"));
            Steps("tap DeleteButton", "tap button1");
            Assert.Contains("dialog AlertDialog \"Account Deleted\"", Screen);
            Assert.Contains("[12] Sign in", Steps("tap button2", "pick BottomNavigationView 4"));
            Assert.Contains("Incorrect email or password", SignIn(Anna));
        }

        [Fact]
        public void J70_TheAnalyticsReportFillsItsLabels()
        {
            SignIn(Admin);
            var screen = Steps("pick BottomNavigationView 4", "pick ListView 5");
            Assert.Contains("UniqueUsersSubtitleLabel AppCompatTextView \"Unique users\"", screen);
            Assert.Contains("RecentActiveUsersGraphMaxTimescaleLabel AppCompatTextView \"7\"", screen);
            Assert.Matches("RecentActiveUsersSubtitleLabel AppCompatTextView \"\\d+ (No change|Up \\d+%|Down \\d+%)\"", screen);
            Assert.Matches("RegisteredUsersSubtitleLabel AppCompatTextView \"\\d+%\"", screen);
        }
    }
}
