using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MvvmCross;
using PrivoDex.Core.ApiLib.Controllers;
using PrivoDex.Core.ApiLib.Services;
using PrivoDex.Core.Controllers;
using PrivoDex.Core.Models.ValueObjects;
using PrivoDex.Core.PersistentStore;
using PrivoDex.Core.Services;
using PrivoDex.Core.ViewModels;
using Xunit;

namespace PrivoDex.Tests
{
    public class CoreChannelFeedTests
    {
        private static ChannelsViewModel ChannelsPage(Channel parent)
        {
            var page = Mvx.IoCProvider.IoCConstruct<ChannelsViewModel>();
            page.Prepare(parent);
            page.Initialize().Wait();
            return page;
        }

        [Fact]
        public async Task ChannelListShowsTopLevelInOrderSubChannelsUnderTheirParentAndFollowsSignInAndOut()
        {
            using var host = new CoreHost();
            Mvx.IoCProvider.RegisterSingleton(CoreFake<INetworkStatusController>.Make());
            CoreHost.Get<IChannelFeedController>(); // registers its responders, as AppController's start does
            var top = ChannelsPage(null);

            await top.RefreshChannelsCommand.ExecuteAsync();
            Assert.Equal(new[] { "News", "Club Website" }, top.Channels.Select(c => c.Name));
            Assert.Equal(new[] { "Match Reports" }, ChannelsPage(top.Channels[0]).Channels.Select(c => c.Name));

            await host.SignIn("anna@privodex.test", "Member123!");
            await CoreHost.Get<IAuthenticationService>().GetAuthenticationToken(new AuthenticationToken()); // silent sign-in
            await top.RefreshChannelsCommand.ExecuteAsync();
            Assert.Equal(new[] { "News", "Members Area", "Club Website" }, top.Channels.Select(c => c.Name));
            Assert.Equal(new[] { "Match Reports", "Club Notices" }, ChannelsPage(top.Channels[0]).Channels.Select(c => c.Name));

            await CoreHost.Get<IAuthenticationService>().InitOpenAccess(); // signed out: members-only channels leave the list and the cache
            await top.RefreshChannelsCommand.ExecuteAsync();
            Assert.Equal(new[] { "News", "Club Website" }, top.Channels.Select(c => c.Name));
            var stored = await CoreHost.Get<IPersistentStore<Channel>>().RestoreAll();
            Assert.Equal(new[] { "Club Website", "Match Reports", "News" }, stored.Select(c => c.Name).OrderBy(n => n));
        }

        [Fact]
        public async Task ItemContentMapsEveryBlockTypeAndAnEditKeepsCaptionsAndButtons()
        {
            using var host = new CoreHost();
            var service = CoreHost.Get<IChannelFeedService>();

            var content = await service.GetOpenAccessChannelFeedItemContent(new Guid("d0000000-0000-0000-0000-000000000001"));
            Assert.Equal(new[] { typeof(ChannelFeedItemTitleBlock), typeof(ChannelFeedItemTextBlock), typeof(ChannelFeedItemImageBlock),
                typeof(ChannelFeedItemDividerBlock), typeof(ChannelFeedItemButtonBlock) }, content.Blocks.Select(b => b.GetType()));
            var title = (ChannelFeedItemTitleBlock)content.Blocks[0];
            Assert.Equal(("New stand opens on Saturday", "Alex Admin"), (title.Text, title.AuthorName));
            var image = (ChannelFeedItemImageBlock)content.Blocks[2];
            Assert.True(image.HasCaption);
            Assert.Equal("The new north stand", image.CaptionText);
            Assert.EndsWith("/stadium.jpg", image.ImageSourceUrl);
            var button = (ChannelFeedItemButtonBlock)content.Blocks[4];
            Assert.Equal(("Buy tickets", "https://www.clubsite.example/tickets"), (button.Title, button.ActionUrl));

            var media = (await service.GetOpenAccessChannelFeedItemContent(new Guid("d0000000-0000-0000-0000-000000000002"))).Blocks.OfType<ChannelFeedItemMediaBlock>().Single();
            Assert.Equal("Match highlights", media.CaptionText);
            Assert.EndsWith("/highlights.mp4", media.MediaSourceUrl);
            Assert.EndsWith("/highlights-still.jpg", media.PreviewStillUrl);

            await host.SignIn("admin@privodex.test", "Admin123!");
            var file = (await service.GetChannelFeedItemContent(new Guid("d0000000-0000-0000-0000-000000000003"))).Blocks.OfType<ChannelFeedItemFileBlockSource>().Single();
            Assert.Equal(("AGM agenda", ".pdf", 24576L), (file.FileSourceTitle, file.FileSourceExtension, (long)file.FileSourceSize));

            ((ChannelFeedItemTextBlock)content.Blocks[1]).Text = "<p>Gates open at noon.</p>";
            var edited = await service.UpdateChannelFeedItem(content, CancellationToken.None);
            Assert.Equal("<p>Gates open at noon.</p>", edited.Blocks.OfType<ChannelFeedItemTextBlock>().Single().Text);
            Assert.Equal("The new north stand", edited.Blocks.OfType<ChannelFeedItemImageBlock>().Single().CaptionText);
            Assert.Equal("Buy tickets", edited.Blocks.OfType<ChannelFeedItemButtonBlock>().Single().Title);
        }
    }
}
