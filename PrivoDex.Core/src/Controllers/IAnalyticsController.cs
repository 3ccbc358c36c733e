/*
 * Defines the kinds of activity that analytics can record, and the controller contract that
 * records them. Each activity is tied to a feed item and an event time, and can also carry a
 * content block id and an untyped parameter; channel clicks have their own method. Start and stop
 * methods bracket processing, and earlier state is restored from the persistent store.
 */
using System;
using System.Threading.Tasks;
using PrivoDex.Core.Models.ValueObjects;

namespace PrivoDex.Core.Controllers
{
    public enum AnalyticsActivityType
    {
        StartViewingContent,
        StopViewingContent,
        ViewElement,
        StartPlayingMedia,
        StopPlayingMedia,
        ViewDocument,
        ChannelClick,
    }

    public interface IAnalyticsController
    {
        void StartProcessingActivity();
        void StopProcessingActivity();
        void RecordActivity(AnalyticsActivityType activityType, ChannelFeedItem item, DateTime eventTime);
        void RecordActivity(AnalyticsActivityType activityType, ChannelFeedItem item, DateTime eventTime, Guid contentBlockId, object param = null);
        void RecordChannelClick(Channel channel, DateTime eventTime);
        Task RestoreFromPersistentStore();
    }
}
