/*
 * A bindable channel store contract over a synchronized observable collection. It offers queries
 * for top-level channels, the sub-channels of a channel and a publish hierarchy, plus bulk upsert,
 * removal and reset.
 */
using System.Collections.Generic;

using PrivoDex.Core.Collections;
using PrivoDex.Core.Models.ValueObjects;
using MvvmCross.ViewModels;

namespace PrivoDex.Core.Models
{
    public interface IChannelModel : IMvxNotifyPropertyChanged
    {
        ISynchronizedObservableCollection<Channel> Channels { get; }

        IEnumerable<Channel> GetTopLevelChannels();

        IEnumerable<Channel> GetSubChannels(Channel item);

        IEnumerable<Channel> GetPublishChannelHierarchy();

        void Reset();

        IEnumerable<Channel> UpsertChannels(IEnumerable<Channel> channels);

        void RemoveChannel(Channel channel);

        void RemoveChannels(IEnumerable<Channel> channels);
    }
}
