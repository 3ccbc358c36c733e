/*
 * Phone-driven tests for comment attachments, a failed media pick, an author's edit and unpost,
 * and saving an item for offline reading. Private helpers walk fixed paths. MatchReport and Rota
 * reach known items, and AttachAndPost counts a server collection before attaching and posts only
 * after it grows. SaveMatchReport waits until the saved still image exists on disk. Results are
 * checked in the screen text, in the server's JSON state, and in the files under the app's data
 * folder.
 */
using System;
using System.IO;
using Xunit;

namespace PrivoDex.Tests
{
    /// <summary>Comments with attachments, an author's edits, the media picker and offline copies.</summary>
    public class JobsDTests : JobsPhoneTest
    {
        /// <summary>
        /// Id of the match report page in server state, used to read the comments posted on it.
        /// </summary>
        const string Rovers = "d0000000-0000-0000-0000-000000000002";

        /// <summary>Opens the match report (News, Match Reports, its item).</summary>
        string MatchReport() => Steps("pick BottomNavigationView 0", "pick ListView 0", "pick ListView 0", "pick ListView 0");

        /// <summary>Opens Anna's rota in the Members Area and picks an item action.</summary>
        string Rota(string action) => Steps("pick BottomNavigationView 0", "pick ListView 1", "pick ListView 0", "press morebuttonicon24", "press " + action);

        /// <summary>
        /// The number of entries in a top-level server collection such as Images or Media. AsObject
        /// throws if that node is not a JSON object.
        /// </summary>
        int ServerCount(string kind) => Server[kind].AsObject().Count;

        /// <summary>Attaches the file from the library (or the camera) as a photo ("Image") or a video, waits
        /// until the server has its image or media source and posts the comment.</summary>
        string AttachAndPost(string file, string kind, string choice, string source = "Choose from library")
        {
            // The count is taken before attaching, so any growth shows a new upload whatever was
            // stored before.
            var before = ServerCount(kind);
            // choice is a whole step string such as "tap button2", run as given after the source
            // is pressed.
            Steps("tap AttachButton", "photo " + file, "press " + source, choice);
            // Posting only once the server count has risen keeps the comment from going out before
            // its attachment exists; the callers then check that no "Attachments Not Ready"
            // message appeared.
            Until(_ => ServerCount(kind) > before);
            return Step("tap PostButton");
        }

        [Fact]
        public void CommentAttachmentIsPickedUploadedAndPostedWithTheComment()
        {
            SignIn(Anna);
            MatchReport();
            // An image resource from the Android project, reached by going five folders up from
            // the test output folder; the path only works with that folder layout.
            var png = Path.Combine(AppContext.BaseDirectory, "../../../../../PrivoDex.Droid/Resources/drawable/backbutton.png");
            AttachAndPost(png, "Images", "tap button2", "Use camera");
            Assert.DoesNotContain("Attachments Not Ready", Screen);
            // The match report's first comment must carry exactly one image id, a 36-character
            // GUID string.
            Assert.Matches("\"imageIds\":\\[\"[0-9a-f-]{36}\"\\]", Server["Pages"][Rovers]["comments"][0].ToJsonString());
        }

        [Fact]
        public void AFileThatIsNoImageIsReportedAndNotAttached()
        {
            SignIn(Anna);
            MatchReport();
            // A .jpg name with plain text inside, so the pick must fail.
            var file = Path.Combine((string)Phone.DataFolder, "notes.jpg");
            File.WriteAllText(file, "not an image");
            Steps("tap AttachButton", "photo " + file, "press Choose from library", "tap button2");
            Assert.Contains("message TextView \"Sorry, something unexpected occurred when selecting the media.\"", Screen);
            // After the error is dismissed, the attachments list must stay gone and no busy dialog
            // may be left open.
            Assert.Contains("AttachmentsCollection MvxRecyclerView [gone]", Step("tap button2"));
            Assert.DoesNotContain("BusyAlertDialog", Screen);
        }

        [Fact]
        public void AVideoIsUploadedThroughS3AndPostedOnceItsMediaSourceIsReady()
        {
            SignIn(Anna);
            MatchReport();
            var clip = Path.Combine((string)Phone.DataFolder, "clip.mp4");
            // Plain text under a .mp4 name is enough here; the test only needs the Media
            // collection to grow and the comment to carry mediaIds.
            File.WriteAllText(clip, "bytes of clip.mp4");
            AttachAndPost(clip, "Media", "tap button1");
            Assert.DoesNotContain("Attachments Not Ready", Screen);
            Assert.Contains("mediaIds", Server["Pages"][Rovers]["comments"][0].ToJsonString());
        }

        [Fact]
        public void AuthorEditsHerPostAndTheItemShowsTheNewText()
        {
            SignIn(Anna);
            Rota("Edit content");
            Assert.Contains("ChannelFeedItemEditorPage", Screen);
            // Saving must close the editor, show the new text on the item, and store it in that
            // page's blocks on the server.
            Steps("type HtmlText Rota moved to June", "press Save");
            Assert.DoesNotContain("ChannelFeedItemEditorPage", Screen);
            Assert.Contains("HtmlText HtmlTextView \"Rota moved to June\"", Screen);
            Assert.Contains("Rota moved to June", Server["Pages"]["d0000000-0000-0000-0000-000000000004"]["blocks"].ToJsonString());
        }

        [Fact]
        public void AuthorUnpostsHerPostAndItLeavesTheChannel()
        {
            SignIn(Anna);
            Assert.Contains("dialog AlertDialog \"Unpost content\"", Rota("Remove from channel"));
            // button1 confirms the unpost. A second dialog titled with the post's name follows,
            // and Until is given its title prefix to look for.
            Step("tap button1");
            Assert.Contains("dialog AlertDialog \"Volunteer rota for May\"", Until(s => s.Contains("AlertDialog \"Volunteer rota")));
            Assert.DoesNotContain("ChannelFeedItemDetailPage", Step("tap button2"));
            Assert.DoesNotContain("Volunteer rota", Screen);
            // A separate client signed in as the member checks that the server's page list for
            // that channel no longer includes the post.
            using var anna = SignedIn("anna@privodex.test", "Member123!");
            Assert.DoesNotContain("Volunteer rota", anna.GetStringAsync("api/channels/c0000000-0000-0000-0000-000000000004/contentPages").Result);
        }

        /// <summary>
        /// Every file under the app's files folder, including subfolders.
        /// </summary>
        string[] Saved() => Directory.GetFiles(Path.Combine((string)Phone.DataFolder, "files"), "*", SearchOption.AllDirectories);

        /// <summary>Saves the match report for offline reading and waits until its still image is kept.</summary>
        void SaveMatchReport()
        {
            MatchReport();
            Step("tap OfflineButton");
            // Both parts are needed: the still image must exist on disk, and the screen must no
            // longer show the offline button as disabled.
            Until(s => Array.Exists(Saved(), f => f.EndsWith("highlights-still.jpg")) && !s.Contains("OfflineButton Button [disabled]"));
        }

        [Fact]
        public void SaveForOfflineDownloadsTheItemAndItsAssets()
        {
            SaveMatchReport();
            Assert.Contains(Saved(), f => f.EndsWith("highlights-still.jpg"));
        }

        [Fact]
        public void RemoveOfflineCopyDeletesTheAssets()
        {
            SaveMatchReport();
            Step("tap OfflineButton");
            // Removal is confirmed by waiting for the still image file to disappear from disk.
            Until(_ => !Array.Exists(Saved(), f => f.EndsWith("highlights-still.jpg")));
            Assert.DoesNotContain(Saved(), f => f.EndsWith("highlights-still.jpg"));
        }

        [Fact]
        public void OfflineContentIsReadFromTheSavedCopy()
        {
            SaveMatchReport();
            // The phone is switched offline with the "offline" step before Restart.
            Step("offline");
            Restart();
            // After the restart, button2 answers the push question again. The item's text and
            // caption must then come from the copy saved before going offline.
            Assert.Contains("HtmlText HtmlTextView \"A late double sealed the derby win.\"", Steps("tap button2", "pick ListView 0", "pick ListView 0", "pick ListView 0"));
            Assert.Contains("Caption TextView \"Match highlights\"", Screen);
        }
    }
}
