/*
 * Phone-driven xUnit tests for channels, channel feeds and an item's actions, built on a shared
 * abstract base class. JobsPhoneTest gives each test instance a data folder path under the temp
 * folder that no other instance uses, and it answers the first start's push question. It also
 * offers Open, which searches for an item, and Publish, which creates a page over the web API as
 * the admin and attaches it to a channel. Tests send the app step strings and check the screen
 * text those steps return, plus the server's JSON state or the app's stored files. Publish works
 * outside the app, so a feed that is already open shows its page only after a refresh.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Text.Json;
using System.Text.Json.Nodes;
using Xunit;

namespace PrivoDex.Tests
{
    /// <summary>A job driven through the phone, the app's data and the server stand-in's state in a data
    /// folder; the first start's push question answered (allowed when <paramref name="push"/> is set).</summary>
    public abstract class JobsPhoneTest : PhoneTest
    {
        /// <summary>
        /// Each constant is an email and a password in one string, split by a single space, which
        /// is the form SignIn is given throughout; Anna is a member account and Admin an
        /// administrator.
        /// </summary>
        internal const string Anna = "anna@privodex.test Member123!", Admin = "admin@privodex.test Admin123!";
        /// <summary>
        /// The title text that TheAuthorsNameOpensTheirFeed expects to find on the author's feed,
        /// after the channel name on the entry at index 2.
        /// </summary>
        internal const string Stand = "New stand opens on Saturday";

        /// <summary>
        /// Guid.ToString("N") gives 32 hex digits with no dashes, so each test instance gets its
        /// own folder name. button1 answers the push question when push is true, which JobsETests
        /// passes, and button2 answers it otherwise.
        /// </summary>
        protected JobsPhoneTest(bool push = false) : base(Path.Combine(Path.GetTempPath(), "privodex-jobs-" + Guid.NewGuid().ToString("N"))) => Step(push ? "tap button1" : "tap button2");

        /// <summary>Finds the item by a word of its title in the search and opens it.</summary>
        protected string Open(string term) => Steps("pick BottomNavigationView 4", "pick ListView 3", "type search_src_text " + term, "enter search_src_text", "pick ListView 0");

        /// <summary>The admin publishes a one-title page to a channel from the web console (outside the
        /// app), with the console's flags (such as isForcedPopup=true) and a second block if given; returns the page's id.</summary>
        internal static string Publish(string title, string channel = "c0000000-0000-0000-0000-000000000002", string flags = "", object block = null)
        {
            // A client signed in as the admin; `using var` disposes it when Publish returns.
            using var http = SignedIn("admin@privodex.test", "Admin123!");
            // Serializes the body to JSON, or sends no content when the body is null.
            // EnsureSuccessStatusCode throws on a non-success status, so a failed publish stops
            // the test here. Both .Result calls block the test thread until the request and the
            // read have finished.
            string Post(string path, object body) => http.PostAsync(path, body == null ? null : new StringContent(JsonSerializer.Serialize(body)))
                .Result.EnsureSuccessStatusCode().Content.ReadAsStringAsync().Result;
            // The title block always comes first with orderIndex 0, so a caller's extra block
            // should use orderIndex 1, as AFileBlockOpensInTheDocumentViewer does.
            object head = new { type = "titleBlock", orderIndex = 0, titleBlock = new { title } };
            // head is typed object, so the array is object[] and an anonymous block of any shape
            // can sit beside it.
            var page = Post("api/contentPages", new { title, blocks = block == null ? new[] { head } : new[] { head, block } });
            // The new page's id is read from data.id in the create response; a reply without a
            // data node would throw here.
            var id = (string)JsonNode.Parse(page)["data"]["id"];
            // Attaching the page to the channel is a second POST with no body. flags goes into the
            // query string as given, so the default empty string leaves only a trailing '?'.
            Post($"api/channels/{channel}/contentPages/{id}?{flags}", null);
            return id;
        }
    }

    /// <summary>Channels, feeds and an item's actions.</summary>
    public class JobsCTests : JobsPhoneTest
    {
        /// <summary>
        /// Entry 1 of the channel list only hands off to a browser and leaves ChannelsPage on
        /// screen. Entry 0 lists its sub-channels, and picking the first of those shows that
        /// sub-channel's feed on HomePage.
        /// </summary>
        [Fact]
        public void OpeningAChannelShowsItsSubChannelsItsFeedOrItsWebsite()
        {
            Assert.Contains("(opens https://www.clubsite.example/)", Step("pick ListView 1"));
            Assert.Contains("TabNavigationPage > ChannelsPage", Screen);
            var screen = Step("pick ListView 0");
            Assert.Contains("Toolbar \"News\"", screen);
            Assert.Contains("[0] Match Reports", screen);
            screen = Step("pick ListView 0");
            Assert.Contains("TabNavigationPage > HomePage", screen);
            Assert.Contains("Toolbar \"Match Reports\"", screen);
        }

        /// <summary>
        /// The steps open News and then its first sub-channel before the page is published, so the
        /// page has to arrive through the refresh. The regex then requires the new title at index
        /// 0, directly above the older match report at index 1.
        /// </summary>
        [Fact]
        public void AChannelFeedPromotesItsNewestItemAndPullToRefreshBringsNewOnes()
        {
            Steps("pick ListView 0", "pick ListView 0");
            Publish("Season tickets on sale");
            // The result of Phone.Settle is read as screen text; the new title must still be
            // missing, so the open feed has not picked up the page without a pull.
            Assert.DoesNotContain("Season tickets", (string)Phone.Settle());
            Assert.Matches("\\[0\\] [^\\n]*Season tickets on sale[^\\n]*\\n\\s+\\[1\\] [^\\n]*Rovers 3 - 1 United", Step("pull ListView"));
        }

        /// <summary>
        /// The isForcedPopup=true flag reaches the server through Publish's query string. The popup
        /// must appear on the first refresh and close with back. A second refresh must not show it
        /// again, so one showing is enough to mark the item viewed.
        /// </summary>
        [Fact]
        public void AForcedPopupItemIsShownOnceAfterARefreshAndThenMarkedViewed()
        {
            Steps("pick ListView 0", "pick ListView 0");
            Publish("Pitch closed today", flags: "isForcedPopup=true");
            var screen = Step("pull ListView");
            Assert.Contains("ForcedPopupPage", screen);
            Assert.Contains("Pitch closed today", screen);
            Assert.DoesNotContain("ForcedPopupPage", Step("back"));
            Assert.DoesNotContain("ForcedPopupPage", Step("pull ListView"));
        }

        [Fact]
        public void TheStartsScheduledRefreshFillsTheStoreBeforeAChannelIsOpened()
        {
            // Reads the app's store file as JSON and returns the array of stored feed items. The
            // ?. operator returns null while that object kind has no entry yet, and null?.Count >
            // 0 is false, so the condition stays false until at least one item is stored.
            JsonArray Stored() => JsonNode.Parse(File.ReadAllText(Path.Combine((string)Phone.DataFolder, "files", "default.realm")))["objects"]["PrivoDex.Core.PersistentStore.ChannelFeedItemEntity"]?.AsArray();
            // No step opens a channel before this, so any stored item got there without opening
            // one.
            Until(_ => Stored()?.Count > 0);
            Assert.Contains(Stored(), i => (string)i["Title"] == "Rovers 3 - 1 United");
        }

        [Fact]
        public void ItemActionsOfferReportToMembersAndEditOrUnpostToAuthorsAndAdmins()
        {
            // These are the button labels as shown in the action sheet. The regexes below also fix
            // their order: remove, then report, then edit.
            const string remove = "Button \"Remove from channel\"", report = "Button \"Report sent\"", edit = "Button \"Edit content\"";
            SignIn(Anna);
            // The first item of the second top-level channel is one this member may edit, so all
            // three actions must be listed in order.
            Steps("pick BottomNavigationView 0", "pick ListView 1", "pick ListView 0");
            Assert.Matches($"{remove}\\s+{report}\\s+{edit}", Step("press morebuttonicon24"));

            // The path from the first tab to the match report's action sheet, walked once for each
            // account.
            var match = new[] { "pick BottomNavigationView 0", "pick ListView 0", "pick ListView 0", "pick ListView 0", "press morebuttonicon24" };
            // button2 and back close the current sheet and page before the path is walked again
            // from the tab bar.
            Steps("tap button2", "back");
            var sheet = Steps(match);
            Assert.Contains(report, sheet);
            Assert.DoesNotContain(remove, sheet);
            Assert.DoesNotContain(edit, sheet);

            // After closing again, entry 12 of the fifth tab's list is picked before the admin
            // signs in.
            Steps("tap button2", "back", "pick BottomNavigationView 4", "pick ListView 12");
            SignIn(Admin);
            sheet = Steps(match);
            Assert.Matches($"{remove}\\s+{edit}", sheet);
            // This has no closing quote, so it rules out any report label, sent or otherwise.
            Assert.DoesNotContain("Button \"Report", sheet);
            // Opening the author's feed and going back must restore the item page with its toolbar
            // and more menu. The sheet opened afterwards must still list remove and edit.
            Assert.Matches("Toolbar \"Match Reports\"\\s+menu \\(icon morebuttonicon24\\)\\s+<ChannelFeedItemDetailPage>", Steps("tap button2", "tap AuthorName", "back"));
            Assert.Matches($"{remove}\\s+{edit}", Step("press morebuttonicon24"));
        }

        [Fact]
        public void BookmarkToggleSetsAndClearsTheBookmarkOnTheServer()
        {
            SignIn(Anna);
            Open("stand");
            // Reads one page's bookmark list straight from server state. After the first tap it
            // must hold the member's id at index 0, and after the second tap it must be empty.
            JsonArray Bookmarks() => Server["Pages"]["d0000000-0000-0000-0000-000000000001"]["bookmarks"].AsArray();
            Step("tap BookmarkButton");
            Assert.Equal("a0000000-0000-0000-0000-000000000002", (string)Bookmarks()[0]);
            Step("tap BookmarkButton");
            Assert.Empty(Bookmarks());
        }

        [Fact]
        public void ReportingAnItemAsksToConfirmAndThenShowsItAsReported()
        {
            SignIn(Anna);
            Open("stand");
            // Pressing "Report sent" must not report at once; a confirmation dialog titled "Report
            // Content" comes first.
            Steps("press morebuttonicon24", "press Report sent");
            Assert.Contains("dialog AlertDialog \"Report Content\"", Screen);
            // Once button1 confirms, the sheet offers "Report feedback" in place of "Report sent".
            Steps("tap button1", "press morebuttonicon24");
            Assert.Contains("Button \"Report feedback\"", Screen);
            Assert.DoesNotContain("Report sent", Screen);
        }

        [Fact]
        public void AFileBlockOpensInTheDocumentViewer()
        {
            SignIn(Anna);
            Steps("pick BottomNavigationView 0", "pick ListView 0", "pick ListView 1", "pick ListView 0");
            Assert.Contains("FileTitle TextView \"AGM agenda\"", Screen);
            // The file title "AGM agenda" reaches the viewer as AGM_agenda.pdf, so the space
            // becomes an underscore and the extension is appended.
            Assert.Matches("\\(intent android.intent.action.VIEW content://[^ ]+/AGM_agenda.pdf", Step("tap FileTitle"));
            var file = new { title = "Cup/League fixtures", extension = ".pdf", url = "http://127.0.0.1:5080/assets/files/agm-agenda.pdf" };
            // The extra fileBlock goes to a second channel with orderIndex 1, after the title
            // block. Its url points at the local server's asset, and its extension is given
            // separately from the title.
            Publish("Fixtures", "c0000000-0000-0000-0000-000000000003", block: new { type = "fileBlock", orderIndex = 1, fileBlock = new { fileBlockSources = new[] { file } } });
            // The feed loaded before the page was published, so back and a pull are needed before
            // entry 0 is the new page.
            Steps("back", "pull ListView", "pick ListView 0");
            // "Cup/League fixtures" must become Cup_League_fixtures.pdf, which shows that the
            // slash is turned into an underscore like the space.
            Assert.Matches("\\(intent android.intent.action.VIEW content://[^ ]+/Cup_League_fixtures.pdf", Step("tap FileTitle"));
        }

        [Fact]
        public void TheAuthorsNameOpensTheirFeed()
        {
            Open("stand");
            var screen = Step("tap AuthorName");
            Assert.Contains("UserFeedPage", screen);
            Assert.Contains("Toolbar \"Alex Admin\"", screen);
            // On the author's feed, each entry begins with its channel name: the match report at
            // index 1, then the News item titled Stand at index 2.
            Assert.Matches("\\[1\\] Match Reports [^\\n]*Rovers 3 - 1 United[^\\n]*\\n\\s+\\[2\\] News [^\\n]*" + Stand, screen);
        }
    }
}
