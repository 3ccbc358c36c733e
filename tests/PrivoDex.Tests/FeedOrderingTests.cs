/*
 * Tests PromotedFeedManager directly, with no phone: items are built in code, placed in a
 * SynchronizedObservableCollection given as Source, and Feed and PromotedItem are checked. The
 * constructor registers an inline main-thread dispatcher in a newly initialized MvvmCross IoC
 * container, so work dispatched to the main thread runs on the calling thread.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MvvmCross;
using MvvmCross.Base;
using MvvmCross.IoC;
using PrivoDex.Core.Collections;
using PrivoDex.Core.Models.ValueObjects;
using PrivoDex.Core.Utilities;
using Xunit;

namespace PrivoDex.Tests
{
    public class FeedOrderingTests
    {
        public FeedOrderingTests()
        {
            MvxIoCProvider.Initialize().RegisterSingleton<IMvxMainThreadAsyncDispatcher>(new MvxInlineMainThreadDispatcher());
        }

        private static ChannelFeedItem Item(string title, int minutesAgo)
        {
            // A fixed base time makes order depend only on minutesAgo; 20, for example, gives
            // 11:40 UTC, used as both created and updated date.
            var when = new DateTime(2026, 12, 1, 12, 0, 0, DateTimeKind.Utc).AddMinutes(-minutesAgo);
            return new ChannelFeedItem(Guid.NewGuid(), Guid.Empty, Guid.NewGuid(), "News", null, title, null, false, 0,
                when, false, null, when, Guid.NewGuid(), "Author", null, null, false, false);
        }

        [Fact]
        public void FeedListsNewestUpdateFirstAndPromotesTheLatestUpdated()
        {
            var source = new SynchronizedObservableCollection<ChannelFeedItem>();
            var middle = Item("middle", 20);
            source.Add(Item("old", 60));
            source.Add(middle);
            source.Add(Item("new", 5));

            var feed = new PromotedFeedManager { Source = source };
            // Setting Source alone already yields the feed sorted newest update first.
            Assert.Equal(new[] { "new", "middle", "old" }, feed.Feed.Select(i => i.Title));

            feed.CanShowPromotedItem = true;
            // Middle moves to 12:40, the latest update, so with promotion allowed it becomes the
            // promoted item and leaves the list.
            middle.UpdatedDate = middle.UpdatedDate.AddHours(1);
            feed.RequestUpdate();
            Assert.Equal("middle", feed.PromotedItem.Title);
            Assert.Equal(new[] { "new", "old" }, feed.Feed.Select(i => i.Title));
        }

        [Fact]
        public void FilterAndLimitApplyAfterSorting()
        {
            var source = new SynchronizedObservableCollection<ChannelFeedItem>();
            for (var i = 0; i < 5; i++)
            {
                source.Add(Item("item " + i, i * 10));
            }

            var feed = new PromotedFeedManager { Source = source };
            feed.LimitItems = 2;
            feed.RequestUpdate();
            // A limit of 2 keeps the two newest of the five items.
            Assert.Equal(new[] { "item 0", "item 1" }, feed.Feed.Select(i => i.Title));

            feed.SetFilter(i => i.Title != "item 0");
            feed.RequestUpdate();
            // The filter drops item 0 before the limit applies, so the limit keeps item 1 and item
            // 2.
            Assert.Equal(new[] { "item 1", "item 2" }, feed.Feed.Select(i => i.Title));
        }

        [Fact]
        public void AnItemArrivingWhileAnotherThreadsChangeIsBeingShownIsAdded()
        {
            var source = new SynchronizedObservableCollection<ChannelFeedItem>();
            var feed = new PromotedFeedManager { Source = source };
            using var showing = new ManualResetEventSlim();
            using var shown = new ManualResetEventSlim();
            var calls = 0;
            source.CollectionChanged += (sender, args) =>
            {
                // Only the first change event blocks; every later one returns at once.
                if (Interlocked.Increment(ref calls) > 1) return;
                showing.Set();
                shown.Wait();
            };

            // The first add runs on another thread and stays inside its change handler until the
            // second add has finished.
            var first = Task.Run(() => source.Add(Item("first", 10)));
            showing.Wait();
            source.Add(Item("second", 5));
            shown.Set();
            first.Wait();
            feed.RequestUpdate();
            // Both items must be listed, newest first.
            Assert.Equal(new[] { "second", "first" }, feed.Feed.Select(i => i.Title));
        }
    }
}
