/*
 * Phone-driven tests covering sign-in, sharing the app, search, likes, comments, new posts,
 * account deletion, channel administration and analytics. Each test starts after the push question
 * has been declined. Tests send the app step strings and check the screen text that comes back.
 * Several also check the server side: OpenChannels reads the public channel list as a guest,
 * Server exposes stored JSON state, and SignedIn clients send data directly. The channel settings
 * tests reach a channel through Settings, which turns on edit mode before picking it. Later
 * asserts rely on earlier steps in the same test, so the order of steps matters.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using Xunit;

namespace PrivoDex.Tests
{
    /// <summary>Jobs whose pages, layouts and bindings were mended, driven through the phone.</summary>
    public class PhonePagesTests : PhoneTest
    {
        /// <summary>
        /// The same sign-ins as JobsPhoneTest's constants, each an email and a password separated
        /// by a space.
        /// </summary>
        const string Admin = "admin@privodex.test Admin123!", Anna = "anna@privodex.test Member123!";

        /// <summary>The first start asks for push notifications; not allowing them lets it go on.</summary>
        public PhonePagesTests() => Step("tap button2");

        /// <summary>The public channels as the server stand-in lists them to a guest, in their order.</summary>
        static string OpenChannels()
        {
            // A new client with no sign-in, so the reply is what a guest sees; it is disposed on
            // return.
            using var http = new HttpClient();
            // GetAwaiter().GetResult() blocks until the reply arrives and throws the original
            // exception, not an AggregateException, if the request fails.
            return http.GetStringAsync("http://127.0.0.1:5080/api/open/channels").GetAwaiter().GetResult();
        }

        /// <summary>Opens the match report (News, Match Reports, its first item).</summary>
        string MatchReport() => Steps("pick BottomNavigationView 0", "pick ListView 0", "pick ListView 0", "pick ListView 0");

        [Fact]
        public void AWrongPasswordIsNamedOnTheSignInPageAndTheRightOneSignsIn()
        {
            // The password ends in '?' and not '!', so the sign-in page must name the error. Only
            // the password field is then retyped before tapping the button.
            Assert.Contains("TextView \"Incorrect email or password\"", SignIn("admin@privodex.test Admin123?"));
            Step("type PasswordEditText Admin123!");
            var screen = Step("tap SignInButton");
            Assert.DoesNotContain("AuthSignInPage", screen);
            Assert.Contains("Sign out", screen);
        }

        [Fact]
        public void ShareThisAppShowsTheInstallLinkAsAQrCodeCopiesAndSharesIt()
        {
            var screen = Step("pick BottomNavigationView 3");
            Assert.Contains("QRImageView ImageView (QR code \"http://127.0.0.1:5080/install\")", screen);
            Assert.Contains("CopiedLabel TextView \"Copied!\" [gone]", screen);

            // Copying must show the link on the button and un-hide the "Copied!" label.
            screen = Step("tap CopyLinkButton");
            Assert.Contains("CopyLinkButton Button \"http://127.0.0.1:5080/install\"", screen);
            Assert.DoesNotContain("\"Copied!\" [gone]", screen);
            // Sharing must open a chooser intent carrying the share text and leave the share page.
            Assert.Contains("(intent android.intent.action.CHOOSER subject \"Share\" text \"Share How would you like to share this app?\")", Step("tap ShareButton"));
            Assert.DoesNotContain("ShareThisAppPage", Screen);
        }

        [Fact]
        public void SearchCountsTheResultsForItsTermsAndOpensOne()
        {
            Steps("pick BottomNavigationView 4", "pick ListView 3", "type search_src_text offside");
            // A search for offside must show the "No Results Found" label, which is no longer
            // gone.
            Assert.DoesNotContain("\"No Results Found\" [gone]", Step("enter search_src_text"));
            Steps("type search_src_text derby", "enter search_src_text");
            // A search for derby must report two results in the count label, with the term quoted.
            Assert.Contains("SearchResultsCount TextView \"2 Results for \"derby\"\"", Screen);
            Assert.Contains("HtmlText HtmlTextView \"Rovers 3 - 1 United\"", Step("pick ListView 0"));
            // Two backs must return to the More page; the check is on the start of the screen
            // path.
            Assert.StartsWith("screen: MainActivity > TabNavigationPage > MorePage", Steps("back", "back"));
        }

        [Fact]
        public void LikeAndUnlikeExcludeEachOther()
        {
            SignIn(Admin);
            MatchReport();
            // With a dislike set, a like is refused with a message asking to remove the dislike
            // first.
            Step("tap UnlikeButton");
            Assert.Contains("Please remove your 👎 first.", Step("tap LikeButton"));
            // button2 closes the message, the dislike is removed and a like is set; then a dislike
            // is refused the same way.
            Steps("tap button2", "tap UnlikeButton", "tap LikeButton");
            Assert.Contains("Please remove your 👍 first.", Step("tap UnlikeButton"));
        }

        [Fact]
        public void WhoRespondedListsWhoLikedAndWhoDidNot()
        {
            SignIn(Admin);
            MatchReport();
            Step("tap LikeButton");
            var screen = Step("tap ResponsesButton");
            Assert.Contains("AvailabilityResponsesPage", screen);
            // After liking, the responses page must list the admin first under likes.
            Assert.Matches("LikeResponsesListView ListView\\s+\\[0\\] Alex Admin", screen);
            screen = Step("tap UnlikeButton");
            Assert.Contains("LikeResponsesListView ListView [invisible]", screen);
            // The text from UnlikeResponsesListView onward must not contain the admin. If that
            // list were not on screen, IndexOf would return -1 and Substring would throw.
            Assert.DoesNotContain("Alex Admin", screen.Substring(screen.IndexOf("UnlikeResponsesListView")));
            // Copy reports "Copied!" as a menu entry.
            Assert.Contains("menu \"Copied!\"", Step("press Copy"));
        }

        [Fact]
        public void AMediaBlockPlaysItsVideoFullScreen()
        {
            MatchReport();
            // Tapping the still must open the video page directly, with no spinner and no loading
            // problem; back then returns to the report with its caption.
            var screen = Step("tap PreviewStill");
            Assert.StartsWith("screen: VideoPreviewPage", screen);
            Assert.DoesNotContain("Spinner", screen);
            Assert.DoesNotContain("problem loading", screen);
            Assert.Contains("Match highlights", Step("back"));
        }

        [Fact]
        public void AButtonBlockOpensItsLink()
        {
            // This is the same search path as JobsPhoneTest.Open; the first result for "stand"
            // carries a button block.
            Steps("pick BottomNavigationView 4", "pick ListView 3", "type search_src_text stand", "enter search_src_text", "pick ListView 0");
            Assert.Contains("ActionButton Button \"Buy tickets\"", Screen);
            Assert.Contains("(opens https://www.clubsite.example/tickets)", Step("tap ActionButton"));
        }

        [Fact]
        public void ACommentShowsItsTextWithoutMarkupOnTheItemAndInTheFeed()
        {
            SignIn(Anna);
            MatchReport();
            Step("type CommentEditText Great game");
            // The posted comment must read as plain text on the item. After back, the same text
            // must appear in the feed line, and neither screen may contain a <p> tag.
            Assert.Contains("CommentText TextView \"Great game\"", Step("tap PostButton"));
            Assert.DoesNotContain("<p>", Screen);
            Assert.Contains("| Great game", Step("back"));
            Assert.DoesNotContain("<p>", Screen);
        }

        [Fact]
        public void AThreadOfThreeRepliesOffersAllOfThemOnItsOwnPage()
        {
            SignIn(Anna);
            MatchReport();
            // One top-level comment first, then three replies to it in the loop below.
            Steps("type CommentEditText Great game", "tap PostButton");
            foreach (var reply in new[] { "One", "Two", "Three" })
                Steps("tap ReplyButton", "type CommentEditText " + reply, "tap PostButton");
            // The regex requires the label to end the line, so "Show all 3 replies" is the whole
            // button text.
            Assert.Matches("SeeAllRepliesButton Button \"Show all 3 replies\"\\r?\\n", Screen);

            var screen = Step("tap SeeAllRepliesButton");
            Assert.Contains("CommentThreadPage", screen);
            // The thread page must show the comment and each reply in the form "| text | Reply".
            foreach (var text in new[] { "Great game", "One", "Two", "Three" })
                Assert.Contains("| " + text + " | Reply", screen);
        }

        [Fact]
        public void ANewPostFromTheChannelsFeedIsPublishedThere()
        {
            SignIn(Anna);
            Steps("pick BottomNavigationView 0", "pick ListView 1", "tap PostButton");
            Assert.Contains("SimplePostPage", Screen);
            // Deleting the only text block and pressing next must warn that the post is empty.
            Assert.Contains("\"Empty Post\"", Steps("type HtmlText Bring a flask", "tap DeleteButton", "press nextbuttonicon24"));
            // After Ok, an image block is added from the library using an image resource from the
            // Android project.
            Steps("press Ok", "tap MoreButton", "tap AddImageBlockButton", "photo " + AppContext.BaseDirectory + "../../../../../PrivoDex.Droid/Resources/drawable/backbutton.png", "press Choose from library");
            // Tapping the added image's thumbnail offers to replace the attachment.
            Assert.Contains("AlertDialog \"Replace Attachment\"", Step("tap Thumbnail"));
            // Cancel keeps the image, which is then deleted, and a new text block is added, so the
            // post sent with "Post silently" is text only.
            Steps("press Cancel", "tap DeleteButton", "tap MoreButton", "tap AddTextBlockButton", "type HtmlText Bring a flask", "press nextbuttonicon24", "press postbuttonicon24", "press Post silently");
            Assert.Contains("[1] Members Area | 7 May 2024 | Volunteer rota for May", Screen);
            // The new post must appear in the Members Area feed alongside the existing rota entry.
            Assert.Matches("Members Area \\| [^|]+ \\| Bring a flask \\| by Anna Member", Screen);
            Assert.Contains("HtmlText HtmlTextView \"Bring a flask\"", Step("pick ListView 0"));
            // Opening the new post must show its text and no image view, so the deleted image was
            // not sent.
            Assert.DoesNotContain("ImageView SizeAwareCachedImageView", Screen);
        }

        [Fact]
        public void APostSharedToTheLinkedPageReachesItAndItsInstagramAccountAndACancelledSignInLinksNothing()
        {
            SignIn(Anna);
            var png = Path.Combine(AppContext.BaseDirectory, "../../../../../PrivoDex.Droid/Resources/drawable/backbutton.png");
            // The image count is taken before the pick, so the wait below ends on this upload.
            var images = Server["Images"].AsObject().Count;
            Steps("pick BottomNavigationView 0", "pick ListView 1", "tap PostButton", "photo " + png, "tap AddImageBlockButton", "press Choose from library");
            Until(_ => Server["Images"].AsObject().Count > images);
            // The url of the last stored image is the one both shared posts must carry.
            var photo = (string)Server["Images"].AsObject().Last().Value["url"];
            // The first tap on the sharing switch opens a browser sign-in page.
            Assert.Contains("browser sign-in page", Steps("type HtmlText Match day photos", "press nextbuttonicon24", "tap EnableFacebookSharingSwitch"));
            // Going back cancels the sign-in, and the switch stays unlinked and off.
            Assert.Contains("EnableFacebookSharingSwitch SwitchCompat \"Tap me to link\" [off]", Step("back"));
            // A second tap followed by "continue" links the page, and the Instagram switch then
            // reads Linked.
            Assert.Contains("EnableInstagramSharingSwitch SwitchCompat \"Linked\" [on]", Steps("tap EnableFacebookSharingSwitch", "continue"));
            Assert.Matches("Members Area \\| [^|]+ \\| Match day photos \\| by Anna Member", Steps("press postbuttonicon24", "press Post silently"));
            // Looks in the server's graph state for a node with the given owner and type whose
            // text contains the post text and whose first url is the uploaded photo.
            bool Made(string owner, string type) => Server["Graph"].AsObject().Any(n => (string)n.Value["owner"] == owner && (string)n.Value["type"] == type
                && ((string)n.Value["text"]).Contains("Match day photos") && (string)n.Value["urls"][0] == photo);
            Assert.True(Made("20000001", "post"), "the post with its photo on the club's page");
            Assert.True(Made("30000001", "media"), "the photo with its caption on the page's Instagram account");
        }

        [Fact]
        public void DeletingTheAccountAsksFirstThenSignsOutForGood()
        {
            SignIn(Anna);
            Steps("pick BottomNavigationView 4", "pick ListView 7");
            // The delete button must ask first; button2 declines and closes the dialog.
            Assert.Contains("dialog AlertDialog \"Delete Account\"", Step("tap DeleteButton"));
            Assert.DoesNotContain("AlertDialog", Step("tap button2"));
            // This time button1 confirms and the account is deleted.
            Steps("tap DeleteButton", "tap button1");
            Assert.Contains("dialog AlertDialog \"Account Deleted\"", Screen);
            // The More list must now offer Sign in at index 12, and the deleted account's password
            // no longer signs in.
            Assert.Contains("[12] Sign in", Steps("tap button2", "pick BottomNavigationView 4"));
            Assert.Contains("Incorrect email or password", SignIn(Anna));
        }

        [Fact]
        public void TheChannelMenuTurnsOnEditModeWhereATapOpensTheChannelsSettings()
        {
            // Before anyone signs in, the screen has no more menu button.
            Assert.DoesNotContain("morebuttonicon24", Screen);
            SignIn(Admin);
            var screen = Steps("pick BottomNavigationView 0", "press morebuttonicon24");
            Assert.Contains("dialog AlertDialog \"Channel management options\"", screen);
            Assert.Contains("EditChannelModeBanner LinearLayout [gone]", screen);
            // Choosing Edit channel shows the edit-mode banner.
            Assert.DoesNotContain("EditChannelModeBanner LinearLayout [gone]", Step("press Edit channel"));
            // In edit mode, picking a channel opens its settings with its name filled in, and the
            // banner is hidden again.
            screen = Step("pick ListView 1");
            Assert.Contains("ChannelNameEditText EditText \"Members Area\"", screen);
            Assert.Contains("EditChannelModeBanner LinearLayout [gone]", screen);
        }

        [Fact]
        public void ANewChannelUnderAParentNeedsANameAndThenShowsItsSettings()
        {
            SignIn(Admin);
            Steps("pick BottomNavigationView 0", "pick ListView 0", "press morebuttonicon24", "press Add channel");
            // Next stays disabled until a name is typed.
            Assert.Contains("NextButton Button \"Next\" [disabled]", Screen);
            Assert.Contains("ChannelNameEditText EditText \"Youth Team\"", Steps("type ChannelNameEditText Youth Team", "tap NextButton"));
            Assert.Contains("AdminChannelSettingsPage", Screen);
            // Done returns to the parent's list, where the new channel sits at index 2.
            Assert.Contains("[2] Youth Team", Step("press Done"));
        }

        /// <summary>Opens a top-level channel's settings through the channel menu's edit mode.</summary>
        string Settings(int channel) => Steps("pick BottomNavigationView 0", "press morebuttonicon24", "press Edit channel", "pick ListView " + channel);

        [Fact]
        public void SettingsSaveNameAccessAndPublishers()
        {
            SignIn(Admin);
            Settings(1);
            // Picking the first participant only shows a notice about owners, which Ok dismisses
            // before the edits.
            Assert.Contains("If you are an owner", Step("pick ParticipantsListView 0"));
            // The name, the secure switch and the second participant's toggle are changed and then
            // saved together with Done.
            Steps("press Ok", "type ChannelNameEditText Committee", "tap SecureAccessSwitch", "pick ParticipantsListView 1", "press Done");
            Assert.Contains("[1] Committee", Screen);

            // Reopening the settings must show Secure on, Private off, and that participant off.
            var screen = Settings(1);
            Assert.Contains("SecureAccessSwitch SwitchCompat \"Secure\" [on]", screen);
            Assert.Contains("PrivateAccessSwitch SwitchCompat \"Private\" [off]", screen);
            Assert.Contains("Anna Member | Season ticket holder | [off]", screen);
        }

        [Fact]
        public void AParticipantAddedOnThePickerIsSavedWithTheSettings()
        {
            SignIn(Admin);
            Settings(1);
            // The picker's subtitle counts chosen participants out of all of them, rising from 2/3
            // to 3/3 after one pick.
            Assert.Contains("SubTitleTextView TextView \"2/3\"", Step("tap SelectParticipantsButton"));
            Assert.Contains("SubTitleTextView TextView \"3/3\"", Step("pick GroupListView 4"));
            Assert.Contains("[2] Ben Barista", Step("press Done"));
            // The first Done closes the picker and this one closes the settings; reopening must
            // still list the added participant.
            Step("press Done");
            Assert.Contains("[2] Ben Barista", Settings(1));
        }

        [Fact]
        public void DeletingAChannelTakesItOffTheList()
        {
            SignIn(Admin);
            Settings(1);
            var screen = Step("tap DeleteButton");
            Assert.DoesNotContain("AdminChannelSettingsPage", screen);
            Assert.DoesNotContain("Members Area", screen);
            // With the channel deleted, the next channel moves up to index 1.
            Assert.Contains("[1] Club Website", screen);
        }

        [Fact]
        public void AStockImageChosenForANewChannelBecomesItsIcon()
        {
            SignIn(Admin);
            Steps("pick BottomNavigationView 0", "press morebuttonicon24", "press Add channel", "tap ChannelIconImageView");
            Assert.Contains("[2] Trophy", Step("press Select stock image"));
            Steps("pick GroupListView 2", "press Done", "type ChannelNameEditText Cup Run", "tap NextButton", "press Done");
            Assert.Contains("Cup Run", Screen);
            // [^}]* cannot cross a closing brace, so trophy.png must appear in the same JSON
            // object as the name.
            Assert.Matches("\"name\":\"Cup Run\"[^}]*trophy\\.png", OpenChannels());
        }

        [Fact]
        public void ReorderingTopLevelChannelsKeepsTheNewOrder()
        {
            SignIn(Admin);
            // Dragging the entry at index 2 to index 0 moves Club Website first and shifts News
            // and Members Area down.
            Steps("pick BottomNavigationView 0", "press morebuttonicon24", "press Reorder channels", "drag ChannelsListView 2 0");
            Assert.Matches("\\[0\\] Club Website\\s+\\[1\\] News\\s+\\[2\\] Members Area\\s+Button \"Done\"", Screen);
            Assert.Matches("\\[0\\] Club Website\\s+\\[1\\] News\\s+\\[2\\] Members Area", Step("press Done"));
            var channels = OpenChannels();
            // The guest channel list from the server must also put Club Website before News.
            Assert.True(channels.IndexOf("\"name\":\"Club Website\"") < channels.IndexOf("\"name\":\"News\""));
        }

        [Fact]
        public void TheAnalyticsReportShowsTheViewsAndUsersOfThePeriod()
        {
            // Three other phones upload views of the match report: Anna's (signed in) one, two guests' one and two.
            using var anna = SignedIn("anna@privodex.test", "Member123!");
            var annasPhone = Guid.NewGuid();
            // The member's device id is registered through the signed-in client before any views
            // are sent, so its views belong to a registered user.
            anna.PostAsync("api/appdevices/mobileapp", new StringContent($"{{\"appDeviceId\":\"{annasPhone}\"}}")).Result.EnsureSuccessStatusCode();
            // Device and view counts: the member's device with one view, then two new ids with one
            // and two views. Enumerable.Repeat adds one session object per view to the hand-built
            // JSON body.
            foreach (var (phone, views) in new[] { (annasPhone, 1), (Guid.NewGuid(), 1), (Guid.NewGuid(), 2) })
                anna.PostAsync("api/open/analytics", new StringContent($"{{\"userDeviceId\":\"{phone}\",\"viewingSessions\":["
                    + string.Join(",", Enumerable.Repeat("{\"contentPageId\":\"d0000000-0000-0000-0000-000000000002\"}", views)) + "]}")).Result.EnsureSuccessStatusCode();

            SignIn(Admin);
            // The admin opens the report from entry 5 of the fifth tab's list, and the labels must
            // read these exact values.
            var screen = Steps("pick BottomNavigationView 4", "pick ListView 5");
            Assert.Contains("UniqueUsersTitleLabel AppCompatTextView \"4\"", screen);
            Assert.Contains("RecentActiveUsersSubtitleLabel AppCompatTextView \"3 Up 100%\"", screen);
            Assert.Contains("RegisteredUsersSubtitleLabel AppCompatTextView \"66%\"", screen);
        }
    }
}
