/*
 * A bindable store of admin channels in a SynchronizedObservableCollection, with upsert, removal,
 * lookup by id and reset. CloneChannelForEditing and FindChannel both take a channel id, and
 * GetNextOrderIndex takes a nullable parent channel id.
 */
using System;
using System.Collections.Generic;

using PrivoDex.Core.Collections;
using PrivoDex.Core.Models.ValueObjects;
using MvvmCross.ViewModels;

namespace PrivoDex.Core.Models
{
    public interface IAdminChannelModel : IMvxNotifyPropertyChanged
    {
        SynchronizedObservableCollection<AdminChannel> Channels { get; }

        AdminChannel CloneChannelForEditing(Guid channelId);

        void UpsertChannel(AdminChannel channel);

        void UpsertChannels(IEnumerable<AdminChannel> channels);

        void RemoveChannel(AdminChannel channel);

        void RemoveChannels(IEnumerable<AdminChannel> channels);

        AdminChannel FindChannel(Guid channelId);

        int GetNextOrderIndex(Guid? parentChannelId);

        void Reset();
    }
}
