/*
 * Follows one feed item and derives three bindable badge values from its viewed, high-priority,
 * updated and new-comment flags. Setting Item moves the PropertyChanged subscription to the new
 * item and recomputes at once. After that, only changes to those four flags trigger a recompute.
 * Each badge setter raises change notifications only when its value actually changes.
 */
using System.ComponentModel;
using PrivoDex.Core.ApiLib.Localization;
using PrivoDex.Core.Models.ValueObjects;
using MvvmCross.ViewModels;

namespace PrivoDex.Core.Utilities
{
    public class ChannelFeedItemStateBadgeManager : MvxNotifyPropertyChanged
    {
        private ChannelFeedItem _item;
        private bool _showPriorityBadge;
        private bool _highlightStateBadge;
        private string _stateBadgeText;

        public ChannelFeedItem Item
        {
            get => _item;
            set
            {
                // Assigning the same item again does nothing, which avoids subscribing to its
                // events twice.
                if (_item == value)
                {
                    return;
                }

                if (_item != null)
                {
                    _item.PropertyChanged -= Item_PropertyChanged;
                }

                _item = value;

                // Setting null unsubscribes but leaves the last badge values as they were.
                if (_item != null)
                {
                    _item.PropertyChanged += Item_PropertyChanged;
                    // The state is resolved before Item's change is raised, so listeners already
                    // see badges that match the new item.
                    ResolveState();
                }

                RaisePropertyChanged(nameof(Item));
            }
        }

        /// <summary>
        /// Its setter is public, but the next resolve overwrites any value set from outside.
        /// </summary>
        public bool ShowPriorityBadge
        {
            get => _showPriorityBadge;
            set
            {
                if (_showPriorityBadge == value)
                {
                    return;
                }

                _showPriorityBadge = value;
                RaisePropertyChanged(nameof(ShowPriorityBadge));
            }
        }

        public bool HighlightStateBadge
        {
            get => _highlightStateBadge;
            private set
            {
                if (_highlightStateBadge == value)
                {
                    return;
                }

                _highlightStateBadge = value;
                RaisePropertyChanged(nameof(HighlightStateBadge));
            }
        }

        public string StateBadgeText
        {
            get => _stateBadgeText;
            private set
            {
                if (_stateBadgeText == value)
                {
                    return;
                }

                _stateBadgeText = value;
                RaisePropertyChanged(nameof(StateBadgeText));
            }
        }

        private void ResolveState(string propertyName = null)
        {
            var item = Item;
            if (item == null)
            {
                return;
            }

            // A null name means a full recompute; changes to any other property are ignored.
            if (propertyName == null || propertyName == nameof(item.IsViewed) || propertyName == nameof(item.IsHighPriority) || propertyName == nameof(item.IsUpdated) || propertyName == nameof(item.HasNewComment))
            {
                ShowPriorityBadge = item.IsHighPriority && !item.IsViewed;
                // A new comment counts only once the item has been viewed; an unviewed item shows
                // the New state instead.
                var hasNewComment = item.HasNewComment && item.IsViewed;
                HighlightStateBadge = !item.IsViewed || item.IsUpdated || hasNewComment;
                // Label precedence: Viewed when nothing is highlighted, then NewComment, then
                // Updated, else New. Example: not viewed and updated gives a highlighted Updated
                // label; viewed with a new comment gives NewComment; viewed and nothing else gives
                // Viewed.
                if (!HighlightStateBadge)
                {
                    StateBadgeText = LocalizationResources.FeedItemViewedBadgeLabel;
                    return;
                }

                if (hasNewComment)
                {
                    StateBadgeText = LocalizationResources.FeedItemNewCommentBadgeLabel;
                    return;
                }

                if (item.IsUpdated)
                {
                    StateBadgeText = LocalizationResources.FeedItemUpdatedBadgeLabel;
                    return;
                }

                StateBadgeText = LocalizationResources.FeedItemNewBadgeLabel;
            }
        }

        private void Item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            ResolveState(e.PropertyName);
        }
    }
}
