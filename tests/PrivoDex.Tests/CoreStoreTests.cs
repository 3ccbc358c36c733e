using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MvvmCross;
using PrivoDex.Core.ApiLib.Controllers;
using PrivoDex.Core.ApiLib.Utilities.Platform;
using PrivoDex.Core.Controllers;
using PrivoDex.Core.Messaging;
using PrivoDex.Core.Messaging.Messages;
using PrivoDex.Core.Models;
using PrivoDex.Core.Models.ValueObjects;
using PrivoDex.Core.PersistentStore;
using PrivoDex.Core.Services;
using PrivoDex.Core.Utilities;
using Xunit;

namespace PrivoDex.Tests
{
    public class CoreStoreTests
    {
        [Fact]
        public async Task UsageEventsQueuedOnDiskAreUploadedAfterARestartAndCountInTheReport()
        {
            var channel = new Channel(new Guid("c0000000-0000-0000-0000-000000000001"), Guid.Empty, "News", null, null, null, false, false, true, 0, false);
            var item = new ChannelFeedItem(new Guid("d0000000-0000-0000-0000-000000000001"), Guid.Empty, channel.Id, "News", null, "New stand", null, false, 0,
                DateTime.UtcNow, false, null, DateTime.UtcNow, Guid.Empty, "Alex Admin", null, null, false, false);
            string folder;
            using (var first = new CoreHost())
            {
                var analytics = CoreHost.Get<IAnalyticsController>();
                analytics.RecordChannelClick(channel, DateTime.UtcNow);
                analytics.RecordActivity(AnalyticsActivityType.StartViewingContent, item, DateTime.UtcNow);
                analytics.RecordActivity(AnalyticsActivityType.StopViewingContent, item, DateTime.UtcNow.AddSeconds(30));
                Assert.Equal(3, CoreHost.Get<IPersistentQueue<AnalyticsActivityEvent>>().Count);
                folder = first.Folder;
            }

            // The platform timer fires once, straight away.
            var timer = CoreFake<IPlatformServices>.Make((name, args) => name == nameof(IPlatformServices.StartTimer) ? ((Func<bool>)args[1])() : null);
            using var host = new CoreHost(platform: timer, restartFrom: folder);
            var queue = CoreHost.Get<IPersistentQueue<AnalyticsActivityEvent>>();
            Assert.Equal(AnalyticsActivityType.ChannelClick, queue.Peek().ActivityType);
            Assert.Equal(3, queue.Count);
            CoreHost.Get<IAnalyticsController>().StartProcessingActivity();
            for (var i = 0; i < 100 && !queue.IsEmpty; i++) await Task.Delay(50);
            Assert.True(queue.IsEmpty);

            await host.SignIn("admin@privodex.test", "Admin123!");
            Assert.True(await CoreHost.Get<IMessageBroker>().SendRequest<RefreshAnalyticsReportMessage, bool>(new RefreshAnalyticsReportMessage()));
            Assert.Equal(1, CoreHost.Get<IAnalyticsReportModel>().TotalContentViewsForPeriod);
        }
    }
}
