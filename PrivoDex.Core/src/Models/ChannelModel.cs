/*
 * Holds the app's channels and keeps them in step with incoming channel data. Writes go to a
 * private store holding channels of every account. Callers read through Channels, a view filtered
 * to the current content library, which is re-filtered when the scope changes. UpsertChannels adds
 * unknown channels and copies changed fields onto stored ones in place, so the stored instances
 * are kept. GetPublishChannelHierarchy turns the flat, filtered list into a depth-first list of
 * the channels the user can publish to, together with their ancestors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrivoDex.Core.Collections;
using PrivoDex.Core.Comparers;
using PrivoDex.Core.Models.ValueObjects;
using PrivoDex.Core.Utilities;

namespace PrivoDex.Core.Models
{
    public class ChannelModel : ContentScopeAwareModel, IChannelModel
    {
        /// <summary>
        /// Backing store with channels of every account; all changes go here, never through the
        /// filtered Channels view.
        /// </summary>
        private readonly SynchronizedObservableCollection<Channel> _channels;

        public ChannelModel(IAppContentScopeConstraint contentScopeConstraint)
            : base(contentScopeConstraint)
        {
            _channels = new SynchronizedObservableCollection<Channel>();

            // The base constructor has already stored the scope constraint that
            // UpdateChannelFilter reads, so the filter can be set here and the view never shows
            // another account's channels.
            Channels = new SynchronizedFilterAndSortCollection<Channel>(_channels);
            UpdateChannelFilter();
        }

        public ISynchronizedObservableCollection<Channel> Channels { get; }

        public IEnumerable<Channel> GetTopLevelChannels()
        {
            lock (Channels.SyncRoot)
            {
                return Channels.Where(channel => !channel.HasParent).ToList();
            }
        }

        public IEnumerable<Channel> GetSubChannels(Channel item)
        {
            lock (Channels.SyncRoot)
            {
                return Channels.Where(channel => channel.ParentChannelId == item.Id).ToList();
            }
        }

        public IEnumerable<Channel> GetPublishChannelHierarchy()
        {
            lock (Channels.SyncRoot)
            {
                var result = new List<Channel>();

                // Sorting by OrderIndex before grouping works because GroupBy keeps that order
                // inside each group, so each sibling list is already ordered. Example: siblings
                // with OrderIndex 3, 1, 2 end up as 1, 2, 3 under their parent's key.
                var groupedChannelDict = Channels.ToList().OrderBy(channel => channel.OrderIndex)
                    .GroupBy(channel => channel.ParentChannelId).ToDictionary(group => group.Key, group => group.ToList());

                // Top-level channels are keyed by Guid.Empty; with none there is no root to start
                // from, so the result is empty.
                if (!groupedChannelDict.TryGetValue(Guid.Empty, out List<Channel> topLevelChannels))
                {
                    return result;
                }

                result.AddRange(GetGroupedAndOrderedPublishChannels(groupedChannelDict, null));
                return result;
            }
        }

        public void Reset()
        {
            lock (_channels.SyncRoot)
            {
                _channels.Clear();
            }
        }

        /// <summary>
        /// Returns the channels that were new or changed, as the caller's instances; unchanged
        /// stored channels are left out. Example: stored {A}, input {A with a new Name, B} gives
        /// [B, A].
        /// </summary>
        public IEnumerable<Channel> UpsertChannels(IEnumerable<Channel> channels)
        {
            lock (_channels.SyncRoot)
            {
                // New channels are picked against the unfiltered store before UpdateChannels runs,
                // so channels of other accounts count as existing and are updated rather than
                // added twice.
                var newChannels = channels.Where(channel => !_channels.Contains(channel, new IdentifiableObjectComparer<Channel>())).ToList();
                var updatedChannels = UpdateChannels(channels);
                var upsertedChannels = newChannels.Union(updatedChannels, new IdentifiableObjectComparer<Channel>()).ToList();

                // Only the new channels are added in either branch; updated ones are already in
                // the store.
                if (_channels.Any())
                {
                    _channels.AddRange(newChannels);
                }
                else
                {
                    _channels.ReplaceWith(newChannels);
                }

                return upsertedChannels;
            }
        }

        public void RemoveChannel(Channel channel)
        {
            lock (_channels.SyncRoot)
            {
                _channels.Remove(channel);
            }
        }

        public void RemoveChannels(IEnumerable<Channel> channels)
        {
            lock (_channels.SyncRoot)
            {
                _channels.RemoveItems(channels);
            }
        }

        protected override void OnContentScopeChanged()
        {
            UpdateChannelFilter();
        }

        /// <summary>
        /// Depth-first walk: a child is kept if the user can publish to it or any of its
        /// descendants was kept, and it comes before its own kept descendants. Example: P (cannot
        /// publish) with child C (can publish) gives [P, C]; if C could not publish either and had
        /// no children, neither would appear.
        /// </summary>
        private IList<Channel> GetGroupedAndOrderedPublishChannels(Dictionary<Guid, List<Channel>> channelDict, Channel parentChannel)
        {
            var result = new List<Channel>();

            if (!channelDict.TryGetValue(parentChannel?.Id ?? Guid.Empty, out List<Channel> childChannels))
            {
                return result;
            }

            foreach (var childChannel in childChannels)
            {
                var publishChannelHierarchy = GetGroupedAndOrderedPublishChannels(channelDict, childChannel);
                if (!publishChannelHierarchy.Any() && !childChannel.UserCanPublish)
                {
                    continue;
                }

                result.Add(childChannel);
                result.AddRange(publishChannelHierarchy);
            }

            return result;
        }

        private void UpdateChannelFilter()
        {
            ((SynchronizedFilterAndSortCollection<Channel>)Channels).Filter = (channel) =>
            {
                // ContentLibraryId is read on every call, and Refresh re-applies the filter to
                // channels already held, so the view follows the current scope.
                return channel.AccountId.Equals(ContentLibraryId);
            };
            ((SynchronizedFilterAndSortCollection<Channel>)Channels).Refresh();
        }

        /// <summary>
        /// Pairs each incoming channel with the stored channel of the same Id and returns the
        /// incoming ones whose copy changed a stored field. The last ToList makes UpdateChannel run
        /// once per pair, right away inside the caller's lock, not whenever the result is
        /// enumerated.
        /// </summary>
        private IEnumerable<Channel> UpdateChannels(IEnumerable<Channel> source)
        {
            var target = _channels;

            return source.Join(target, sourceItem => sourceItem.Id, targetItem => targetItem.Id,
                           (sourceItem, targetItem) => new { Source = sourceItem, Target = targetItem })
                         .ToList()
                         .Where(item => UpdateChannel(item.Source, item.Target))
                         .Select(item => item.Source).ToList();
        }

        /// <summary>
        /// Copies each differing field from source onto the stored target in place and returns true
        /// if at least one differed. A change of UserCanPublish also raises PropertyChanged for
        /// "UserCanPublish" on the model itself.
        /// </summary>
        private bool UpdateChannel(Channel source, Channel target)
        {
            var channelVisabilityChange = false;

            if (source.Name != target.Name)
            {
                target.Name = source.Name;
                channelVisabilityChange = true;
            }

            if (source.Description != target.Description)
            {
                target.Description = source.Description;
                channelVisabilityChange = true;
            }

            if (source.ParentChannelId != target.ParentChannelId)
            {
                target.ParentChannelId = source.ParentChannelId;
                channelVisabilityChange = true;
            }

            if (source.IconUrl != target.IconUrl)
            {
                target.IconUrl = source.IconUrl;
                channelVisabilityChange = true;
            }

            if (source.HyperlinkUrl != target.HyperlinkUrl)
            {
                target.HyperlinkUrl = source.HyperlinkUrl;
                channelVisabilityChange = true;
            }

            if (source.UserCanPublish != target.UserCanPublish)
            {
                target.UserCanPublish = source.UserCanPublish;
                this.RaisePropertyChanged("UserCanPublish");
                channelVisabilityChange = true;
            }

            if (source.UserCanPriorityPublish != target.UserCanPriorityPublish)
            {
                target.UserCanPriorityPublish = source.UserCanPriorityPublish;
                channelVisabilityChange = true;
            }

            if (source.HasEnabledPushNotifications != target.HasEnabledPushNotifications)
            {
                target.HasEnabledPushNotifications = source.HasEnabledPushNotifications;
                channelVisabilityChange = true;
            }

            if (source.OrderIndex != target.OrderIndex)
            {
                target.OrderIndex = source.OrderIndex;
                channelVisabilityChange = true;
            }

            if (source.LevelIndex != target.LevelIndex)
            {
                target.LevelIndex = source.LevelIndex;
                channelVisabilityChange = true;
            }

            if (source.HasSubChannels != target.HasSubChannels)
            {
                target.HasSubChannels = source.HasSubChannels;
                channelVisabilityChange = true;
            }

            if (source.SingleRelatedContentItemId != target.SingleRelatedContentItemId)
            {
                target.SingleRelatedContentItemId = source.SingleRelatedContentItemId;
                channelVisabilityChange = true;
            }

            if (source.HasPublishedContent != target.HasPublishedContent)
            {
                target.HasPublishedContent = source.HasPublishedContent;
                channelVisabilityChange = true;
            }

            return channelVisabilityChange;
        }
    }
}
