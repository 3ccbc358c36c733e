/*
 * Tests for admin management and per-channel notification settings, run with the push question
 * allowed. One test promotes another user to admin and checks the isAdmin flags in server state.
 * The other turns a channel's notifications off and on again, checks the server's opt-outs, and
 * checks the mute-all state in the notification library's stored preferences.
 */
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Xunit;

namespace PrivoDex.Tests
{
    /// <summary>Admin tools and channel notifications.</summary>
    public class JobsETests : JobsPhoneTest
    {
        /// <summary>
        /// push: true makes the base constructor tap button1 on the first start.
        /// </summary>
        public JobsETests() : base(push: true)
        {
        }

        [Fact]
        public void AdminsAreListedAndAnotherUserIsMadeAdminButNotOneself()
        {
            SignIn(Admin);
            Steps("pick ListView 6", "tap AdminSelectorMenuItemTitle");
            // The negative lookahead (?!\s+\[1\]) makes sure the list holds only one admin before
            // any change.
            Assert.Matches("AdminsListView ListView\\s+\\[0\\] Alex Admin[^\\n]*\\n(?!\\s+\\[1\\])", Screen);
            Steps("tap SelectAdminsButton", "pick GroupListView 1");
            // Picking the signed-in admin's own entry is refused with this message.
            Assert.Contains("message TextView \"You are already using this account\"", Screen);
            Steps("tap button2", "pick GroupListView 2", "press Done");
            Assert.Matches("\\[0\\] Alex Admin[^\\n]*\\n\\s+\\[1\\] Anna Member", Screen);
            // Takes the server users whose isAdmin is true, in stored order; exactly these two
            // names must be left.
            Assert.Equal(new[] { "Alex Admin", "Anna Member" }, Server["Users"].AsObject().Select(u => u.Value).Where(u => (bool)u["isAdmin"]).Select(u => (string)u["name"]));
        }

        [Fact]
        public void ChannelNotificationsOptOutAndBackInOnTheServerAndMuteStays()
        {
            Steps("pick BottomNavigationView 4", "pick ListView 5");
            Assert.Contains("[1] News | [on]", Screen);
            Assert.Contains("[1] News | [off]", Step("pick ChannelList 1"));
            // Turning the channel off adds one opt-out on the server, and turning it back on
            // removes it.
            Assert.Single(Server["OptOuts"].AsArray());
            Assert.Contains("[1] News | [on]", Step("pick ChannelList 1"));
            Assert.Empty(Server["OptOuts"].AsArray());

            // Reads the mute state from the notification library's shared preferences file in the
            // app's data folder.
            bool Enabled() => (bool)JsonNode.Parse(File.ReadAllText(Path.Combine((string)Phone.DataFolder, "shared_prefs", "com.urbanairship.json")))["user_notifications_enabled"]["v"];
            // While all notifications are muted, picking the channel row must leave the server's
            // opt-outs empty.
            Steps("tap MuteAllNotificationsCheckbox", "pick ChannelList 1");
            Assert.False(Enabled());
            Assert.Empty(Server["OptOuts"].AsArray());
            Step("tap MuteAllNotificationsCheckbox");
            Assert.True(Enabled());
        }
    }
}
