/*
 * Holds admin channels in a synchronized observable collection, upserting them by Id and handing
 * out detached copies for editing. An edited copy only reaches the stored channel when it is
 * passed back to UpsertChannel, which overwrites the matched channel's editable fields in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrivoDex.Core.Collections;
using PrivoDex.Core.Models.ValueObjects;
using PrivoDex.Core.Services.Interfaces.Providers;
using PrivoDex.Core.Settings;
using MvvmCross.ViewModels;
using Newtonsoft.Json;

namespace PrivoDex.Core.Models
{
    public class AdminChannelModel
        : MvxNotifyPropertyChanged,
          IAdminChannelModel
    {
        public SynchronizedObservableCollection<AdminChannel> Channels { get; } = new SynchronizedObservableCollection<AdminChannel>();

        public AdminChannel CloneChannelForEditing(Guid channelId)
        {
            // A JSON round trip gives a deep copy whose edits stay out of Channels; if no channel
            // has the Id, null is serialised and null comes back.
            var channelToEdit = Channels.FirstOrDefault(c => c.Id.Equals(channelId));
            var serializedChannel = JsonConvert.SerializeObject(channelToEdit);
            var channelToEditClone = JsonConvert.DeserializeObject<AdminChannel>(serializedChannel);

            return channelToEditClone;
        }


        public void RemoveChannel(AdminChannel channel)
        {
            Channels.Remove(channel);
        }

        public void RemoveChannels(IEnumerable<AdminChannel> channels)
        {
            foreach (var channel in channels)
            {
                RemoveChannel(channel);
            }
        }

        public void Reset()
        {
            Channels.Clear();
        }

        public void UpsertChannel(AdminChannel channel)
        {
            var existingChannel = Channels.FirstOrDefault(t => t.Id.Equals(channel.Id));

            if (existingChannel != null)
            {
                // Copies onto the stored instance so existing bindings on it keep working; no
                // change report is produced.
                UpdateChannel(channel, existingChannel);
            }
            else
            {
                Channels.Add(channel);
            }
        }

        public void UpsertChannels(IEnumerable<AdminChannel> channels)
        {
            foreach (var feedModel in channels)
            {
                UpsertChannel(feedModel);
            }
        }

        public AdminChannel FindChannel(Guid channelId)
        {
            var existingChannel = Channels.FirstOrDefault(channel => channel.Id.Equals(channelId));

            return existingChannel;
        }

        /// <summary>
        /// Returns one past the highest OrderIndex among channels with the same parent, where a
        /// null parent selects channels without one; e.g. siblings at 0, 1 and 4 give 5, and no
        /// siblings give 0.
        /// </summary>
        public int GetNextOrderIndex(Guid? parentChannelId)
        {
            if (!Channels.Any())
                return 0;

            var filteredChannels = Channels
               .Where(c => c.ParentChannelId == parentChannelId)
               .OrderByDescending(c => c.OrderIndex)
               .ToList();

            if (!filteredChannels.Any())
                return 0;

            var maxOrderIndex = filteredChannels.First().OrderIndex + 1;

            return maxOrderIndex;
        }

        /// <summary>
        /// Only these eight members are overwritten; Id, ParentChannelId and anything else keep the
        /// target's values.
        /// </summary>
        private void UpdateChannel(AdminChannel source, AdminChannel target)
        {
            target.IconSourceId = source.IconSourceId;
            target.IconUrl = source.IconUrl;
            target.IsPublic = source.IsPublic;
            target.IsSecure = source.IsSecure;
            target.IsPrivate = source.IsPrivate;
            target.Name = source.Name;
            target.OrderIndex = source.OrderIndex;
            target.HyperlinkUrl = source.HyperlinkUrl;
        }
    }
}
