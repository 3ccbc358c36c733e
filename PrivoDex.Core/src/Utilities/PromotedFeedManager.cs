/*
 * Builds bindable view state for a channel feed. It wraps the source collection in a filtered view
 * sorted in descending order with FeedItemComparer, can lift the first sorted item out as a
 * promoted item, and exposes the remaining items as Feed together with a flag for showing an
 * empty-list message. Setting Source builds that view and subscribes to it. After that, every view
 * change, every change to CanShowPromotedItem or EmptyListMessage and every RequestUpdate call
 * re-runs Update. Update copies the view under its SyncRoot and recomputes PromotedItem,
 * ShowPromotedItem, Feed and ShowEmptyListMessage. LimitItems and SetFilter use the view directly,
 * so Source must be set before they are used.
 */
using PrivoDex.Core.Collections;
using PrivoDex.Core.Comparers;
using PrivoDex.Core.Models.ValueObjects;
using MvvmCross.ViewModels;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

namespace PrivoDex.Core.Utilities
{
    public class PromotedFeedManager : MvxNotifyPropertyChanged
    {
        private bool _canShowPromotedItem;
        /// <summary>
        /// Feed starts as an empty list, not null, so the SequenceEqual check in Update works on
        /// its first run.
        /// </summary>
        private IReadOnlyList<ChannelFeedItem> _feed = new List<ChannelFeedItem>();
        private ChannelFeedItem _promotedItem;
        private SynchronizedFilterAndSortCollection<ChannelFeedItem> _sortedItems;
        private ISynchronizedObservableCollection<ChannelFeedItem> _source;
        private bool _showPromotedItem;
        private bool _showEmptyListMessage;
        private string _emptyListMessage;

        /// <summary>
        /// The setter is public, but every Update overwrites it with the computed promoted item.
        /// </summary>
        public ChannelFeedItem PromotedItem
        {
            get => _promotedItem;
            set
            {
                if (Equals(value, _promotedItem))
                {
                    return;
                }

                _promotedItem = value;
                RaisePropertyChanged(nameof(PromotedItem));
            }
        }

        /// <summary>
        /// The private setter compares references, so it raises a notification whenever a new list
        /// is assigned. Update only assigns a new list when the contents differ.
        /// </summary>
        public IReadOnlyList<ChannelFeedItem> Feed
        {
            get => _feed;
            private set
            {
                if (ReferenceEquals(_feed, value))
                {
                    return;
                }

                _feed = value;
                RaisePropertyChanged(nameof(Feed));
            }
        }

        public ISynchronizedObservableCollection<ChannelFeedItem> Source
        {
            get => _source;
            // Replacing the source discards the old view and builds a new one with the same
            // comparer and sort direction. Any earlier LimitItems or filter settings belonged to
            // the old view and do not carry over.
            set
            {
                if (Equals(value, _source))
                {
                    return;
                }

                _source = value;

                if (_sortedItems != null)
                {
                    // Unsubscribing from the old view stops its changes from triggering Update on
                    // this manager.
                    _sortedItems.CollectionChanged -= SortedItemsOnCollectionChanged;
                }

                // UpdatedDate is passed to the view as the item field to watch, alongside the
                // descending comparer.
                var fieldsToWatch = new List<string> { nameof(ChannelFeedItem.UpdatedDate) };

                _sortedItems = new SynchronizedFilterAndSortCollection<ChannelFeedItem>(_source, fieldsToWatch)
                {
                    Comparer = new FeedItemComparer(),
                    IsSorted = true,
                    SortDescending = true
                };

                _sortedItems.CollectionChanged += SortedItemsOnCollectionChanged;

                // Update runs right away, so Feed reflects the new source before any change event
                // arrives. Source's own notification is raised afterwards.
                Update();

                RaisePropertyChanged(nameof(Source));
            }
        }

        /// <summary>
        /// This passes straight through to the view and throws if Source has not been set yet.
        /// </summary>
        public int LimitItems
        {
            get => _sortedItems.LimitItems;
            set
            {
                _sortedItems.LimitItems = value;
            }
        }

        public bool CanShowPromotedItem
        {
            get => _canShowPromotedItem;
            // No PropertyChanged is raised for this property itself. Update recomputes
            // PromotedItem and Feed, and those raise their own notifications.
            set
            {
                if (value == _canShowPromotedItem)
                {
                    return;
                }

                _canShowPromotedItem = value;
                Update();
            }
        }

        /// <summary>
        /// Update sets this to true exactly when a promoted item exists.
        /// </summary>
        public bool ShowPromotedItem
        {
            get => _showPromotedItem;
            set
            {
                if (value == _showPromotedItem)
                {
                    return;
                }

                _showPromotedItem = value;
                RaisePropertyChanged(nameof(ShowPromotedItem));
            }
        }

        public bool ShowEmptyListMessage
        {
            get => _showEmptyListMessage;
            private set
            {
                if (_showEmptyListMessage == value)
                {
                    return;
                }

                _showEmptyListMessage = value;
                RaisePropertyChanged(nameof(ShowEmptyListMessage));
            }
        }

        public string EmptyListMessage
        {
            get => _emptyListMessage;
            // Changing the message only re-runs Update, which decides ShowEmptyListMessage. No
            // notification is raised for EmptyListMessage itself.
            set
            {
                if (_emptyListMessage == value)
                {
                    return;
                }

                _emptyListMessage = value;
                Update();
            }
        }

        /// <summary>
        /// Update is not called here, so the feed is only recomputed when the view raises
        /// CollectionChanged or RequestUpdate is called.
        /// </summary>
        public void SetFilter(Func<ChannelFeedItem, bool> filter)
        {
            _sortedItems.Filter = filter;
        }

        /// <summary>
        /// Update is called right after Refresh, so Feed is recomputed even if Refresh raises no
        /// change event.
        /// </summary>
        public void RequestUpdate()
        {
            _sortedItems.Refresh();
            Update();
        }

        private void Update()
        {
            List<ChannelFeedItem> sortedItems;

            // Does nothing until Source has been set.
            if (_sortedItems == null)
            {
                return;
            }

            // The view is copied while its SyncRoot is held, so the snapshot does not mix states
            // if the synchronized collection changes at the same time.
            lock (_sortedItems.SyncRoot)
            {
                sortedItems = _sortedItems.ToList();
            }

            var promotedItem = GetPromotedItem(CanShowPromotedItem, sortedItems);

            var showPromotedItem = promotedItem != null;

            // For example, with sorted items [A, B, C] and promotion allowed, A becomes
            // PromotedItem and the new feed is [B, C]. With promotion off, PromotedItem is null
            // and the feed is [A, B, C]. The promoted item is removed by reference, so an equal
            // but distinct item stays in the feed.
            var newFeed = new List<ChannelFeedItem>(showPromotedItem
                                                    && sortedItems.Count > 0
                                                        ? sortedItems.Where(i => !ReferenceEquals(i, promotedItem))
                                                        : sortedItems);

            PromotedItem = promotedItem;
            ShowPromotedItem = showPromotedItem;

            // When the contents match, the existing list is kept, so bindings see no Feed change.
            // Either way, ShowEmptyListMessage is true only when the message is non-blank and Feed
            // is empty. With a single item that is promoted, Feed is empty, so the message shows
            // alongside the promoted item.
            if (Feed.SequenceEqual(newFeed))
            {
                ShowEmptyListMessage = !string.IsNullOrWhiteSpace(EmptyListMessage) && !Feed.Any();
            }
            else
            {
                Feed = newFeed;
                ShowEmptyListMessage = !string.IsNullOrWhiteSpace(EmptyListMessage) && !Feed.Any();
            }
        }

        /// <summary>
        /// Returns the first item of the descending sort, or null when promotion is disabled or the
        /// list is empty.
        /// </summary>
        private static ChannelFeedItem GetPromotedItem(bool canShowPromotedItem, List<ChannelFeedItem> sortedItems)
        {
            if (canShowPromotedItem)
            {
                return sortedItems.FirstOrDefault();
            }

            return null;
        }

        /// <summary>
        /// Every change reported by the view re-runs Update on whichever thread raised the event.
        /// </summary>
        private void SortedItemsOnCollectionChanged(object s, NotifyCollectionChangedEventArgs e)
        {
            Update();
        }
    }
}
