/*
 * Phone tests run as a guest who declined pushes and, where needed, as Anna, signed in with the
 * SignIn helper from PhoneTest. Each checks the screen after a step and, for changes the app
 * sends, Anna's record in the server's Users, whose name, description, password, following and
 * blocked fields show what was stored.
 */
using System;
using System.IO;
using System.Text.Json.Nodes;
using Xunit;

namespace PrivoDex.Tests
{
    /// <summary>Sign-in prompts, the user's own profile and other users' pages, driven through the phone;
    /// what the app sends and never shows again is read from the server stand-in's state file.</summary>
    public class JobsBTests : PhoneTest
    {
        /// <summary>
        /// Anna holds an email and a password in one string for SignIn; Admin is the author's user
        /// id, looked for in Anna's lists.
        /// </summary>
        private const string Anna = "anna@privodex.test Member123!", Admin = "a0000000-0000-0000-0000-000000000001";

        /// <summary>The first start asks for push notifications; not allowing them lets it go on.</summary>
        public JobsBTests() : base(Path.Combine(Path.GetTempPath(), "privodex-jobsb-" + Guid.NewGuid().ToString("N"))) => Step("tap button2");

        /// <summary>Anna's record in the server stand-in's state.</summary>
        private JsonNode AnnaOnTheServer => Server["Users"]["a0000000-0000-0000-0000-000000000002"];

        [Fact]
        public void AGuestIsAskedToSignInForAReasonMayDeclineAndSeesTheOpenPostsOnAUsersPage()
        {
            Steps("pick ListView 0", "pick ListView 0", "pick ListView 0");
            // A guest's like opens a sign-in prompt that gives its reason.
            Assert.Contains("DescriptionLabel TextView \"Sign-in or create an account to like this content!\"", Step("tap LikeButton"));
            Assert.DoesNotContain("AuthWelcomePage", Step("back"));
            // Declining with back does not stop the next like from asking again.
            Assert.Contains("AuthWelcomePage", Step("tap LikeButton"));

            Step("back");
            // The author's page, seen as a guest, lists open posts but not the members-only
            // meeting notice.
            var screen = Step("tap AuthorName");
            Assert.Contains("Toolbar \"Alex Admin\"", screen);
            Assert.Contains("[0] Club secretary", screen);
            Assert.Contains("New stand opens on Saturday", screen);
            Assert.DoesNotContain("Annual general meeting", screen);
        }

        [Fact]
        public void MyProfileShowsMeItsEditorSavesANameOnlyWhenOneIsGivenAndThePasswordChangeNeedsTheCurrentOne()
        {
            SignIn(Anna);
            var screen = Step("pick ListView 7");
            Assert.Contains("UserName TextView \"Anna Member\"", screen);
            Assert.Contains("UserDescription TextView \"Season ticket holder\"", screen);
            Steps("tap EditProfileButton", "type UserName");
            // An empty name is rejected; button2 dismisses the alert before the fields are typed
            // again.
            Assert.Contains("You must enter your Full Name.", Step("tap SaveButton"));
            Steps("tap button2", "type UserName Anna Editor", "type UserDescription Away days");
            Assert.Contains("Profile saved!", Step("tap SaveButton"));
            // Dismissing the saved message returns to the profile, now with the new name, which
            // the server has also stored.
            Assert.Contains("UserName TextView \"Anna Editor\"", Step("tap button2"));
            Assert.Equal(("Anna Editor", "Away days"), ((string)AnnaOnTheServer["name"], (string)AnnaOnTheServer["description"]));

            Steps("tap ChangePasswordButton", "type CurrentPassword Wrong123!", "type NewPassword Anna5678!", "type ConfirmNewPassword Anna5678!");
            Assert.Contains("Current password is incorrect.", Step("tap ChangePasswordButton"));
            // A wrong current password empties that field once the alert is dismissed.
            Assert.Matches("CurrentPassword EditText\\r?\\n", Step("tap button2"));
            Steps("type CurrentPassword Member123!", "type NewPassword Anna5678!", "type ConfirmNewPassword Anna5678!");
            Assert.Contains("Password has been successfully changed!", Step("tap ChangePasswordButton"));
            // The server stores the new password only after the right current one is given.
            Assert.Equal("Anna5678!", (string)AnnaOnTheServer["password"]);
        }

        [Fact]
        public void AFollowedUsersPageShowsTheirPostsAndIsWhereTheyAreUnfollowedFollowedAndBlocked()
        {
            Steps("pick ListView 0", "pick ListView 0", "pick ListView 0", "tap AuthorName", "back", "back");
            SignIn(Anna);
            // More item 6 lists the users Anna follows; the admin is already among them.
            Assert.Contains("[0] Alex Admin | Club secretary", Step("pick ListView 6"));
            var screen = Step("pick ListView 0");
            Assert.Contains("UserFeedPage", screen);
            Assert.Contains("Annual general meeting", screen);
            Assert.DoesNotContain("Volunteer rota for May", screen);

            // The first tap unfollows, dropping the follower count to 0; the second follows again.
            Assert.Contains("| Follow | 3 | Contents | 0 | Followers", Step("tap FollowButton"));
            Assert.DoesNotContain(Admin, AnnaOnTheServer["following"].ToJsonString());
            Assert.Contains("| Following | 3 | Contents | 1 | Followers", Step("tap FollowButton"));
            Assert.Contains(Admin, AnnaOnTheServer["following"].ToJsonString());

            Steps("press morebuttonicon24", "tap BlockUserButton");
            // Confirming the block returns to More; the admin is then in Anna's blocked list and
            // no longer in her following list.
            Assert.StartsWith("screen: MainActivity > TabNavigationPage > MorePage", Step("tap button1"));
            Assert.Contains(Admin, AnnaOnTheServer["blocked"].ToJsonString());
            Assert.DoesNotContain(Admin, AnnaOnTheServer["following"].ToJsonString());
        }
    }
}
