/*
 * Holds a channel as a bindable object. Id and IsUniAppChannel are fixed at construction, and
 * every other stored property except AccountId raises a change notification only when its value
 * changes. The constructor writes backing fields directly, so creating a channel raises no
 * notifications. ParentChannelId, LevelIndex, SingleRelatedContentItemId, HasSubChannels and
 * HasPublishedContent keep their defaults until assigned. HasParent is computed from
 * ParentChannelId, whose setter notifies for both.
 */
using System;
using MvvmCross.ViewModels;

namespace PrivoDex.Core.Models.ValueObjects
{
    // A channel of the content library as the reader sees it. Sub-channels point at their parent;
    // a top-level channel has an empty ParentChannelId.
    public class Channel : MvxNotifyPropertyChanged, IIdentifiableObject, IOrderedObject
    {
        private string _name;
        private string _description;
        private string _iconUrl;
        private string _hyperlinkUrl;
        private bool _userCanPublish;
        private bool _userCanPriorityPublish;
        private bool _hasEnabledPushNotifications;
        private int _orderIndex;
        private int _levelIndex;
        private Guid _parentChannelId;
        private Guid _singleRelatedContentItemId;
        private bool _hasSubChannels;
        private bool _hasPublishedContent;

        /// <summary>
        /// Parameters go straight into backing fields without validation, so null strings stay null
        /// and no notifications are raised.
        /// </summary>
        public Channel(Guid id, Guid accountId, string name, string description, string iconUrl, string hyperlinkUrl, bool userCanPublish, bool userCanPriorityPublish, bool hasEnabledPushNotifications, int orderIndex, bool isUniAppChannel)
        {
            Id = id;
            AccountId = accountId;
            _name = name;
            _description = description;
            _iconUrl = iconUrl;
            _hyperlinkUrl = hyperlinkUrl;
            _userCanPublish = userCanPublish;
            _userCanPriorityPublish = userCanPriorityPublish;
            _hasEnabledPushNotifications = hasEnabledPushNotifications;
            _orderIndex = orderIndex;
            IsUniAppChannel = isUniAppChannel;
        }

        public Guid Id { get; }

        // Channels stored before uni-app support have none and are given the library's id.
        public Guid AccountId { get; set; }

        // Channels of the uni-app rather than of the selected account.
        public bool IsUniAppChannel { get; }

        /// <summary>
        /// Example: a channel whose ParentChannelId was never assigned reports HasParent false and
        /// LevelIndex 0.
        /// </summary>
        public bool HasParent => ParentChannelId != Guid.Empty;

        public string Name
        {
            get => _name;
            set
            {
                // Ordinal comparison, so null to null counts as no change and raises nothing.
                if (_name == value)
                {
                    return;
                }

                _name = value;
                RaisePropertyChanged();
            }
        }

        public string Description
        {
            get => _description;
            set
            {
                if (_description == value)
                {
                    return;
                }

                _description = value;
                RaisePropertyChanged();
            }
        }

        public string IconUrl
        {
            get => _iconUrl;
            set
            {
                if (_iconUrl == value)
                {
                    return;
                }

                _iconUrl = value;
                RaisePropertyChanged();
            }
        }

        public string HyperlinkUrl
        {
            get => _hyperlinkUrl;
            set
            {
                if (_hyperlinkUrl == value)
                {
                    return;
                }

                _hyperlinkUrl = value;
                RaisePropertyChanged();
            }
        }

        public bool UserCanPublish
        {
            get => _userCanPublish;
            set
            {
                if (_userCanPublish == value)
                {
                    return;
                }

                _userCanPublish = value;
                RaisePropertyChanged();
            }
        }

        public bool UserCanPriorityPublish
        {
            get => _userCanPriorityPublish;
            set
            {
                if (_userCanPriorityPublish == value)
                {
                    return;
                }

                _userCanPriorityPublish = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// The setter only stores the flag and notifies; anything that reacts to it happens in
        /// listeners.
        /// </summary>
        public bool HasEnabledPushNotifications
        {
            get => _hasEnabledPushNotifications;
            set
            {
                if (_hasEnabledPushNotifications == value)
                {
                    return;
                }

                _hasEnabledPushNotifications = value;
                RaisePropertyChanged();
            }
        }

        public int OrderIndex
        {
            get => _orderIndex;
            set
            {
                // Changes only this channel's position; sibling indexes are not adjusted.
                if (_orderIndex == value)
                {
                    return;
                }

                _orderIndex = value;
                RaisePropertyChanged();
            }
        }

        // Depth in the channel tree; 0 for a top-level channel.
        public int LevelIndex
        {
            get => _levelIndex;
            set
            {
                if (_levelIndex == value)
                {
                    return;
                }

                _levelIndex = value;
                RaisePropertyChanged();
            }
        }

        public Guid ParentChannelId
        {
            get => _parentChannelId;
            set
            {
                if (_parentChannelId == value)
                {
                    return;
                }

                _parentChannelId = value;
                RaisePropertyChanged();
                // HasParent has no field or setter, so this extra notification is what refreshes
                // bindings to it.
                RaisePropertyChanged(nameof(HasParent));
            }
        }

        // The content item a channel opens directly instead of a feed, or Guid.Empty.
        public Guid SingleRelatedContentItemId
        {
            get => _singleRelatedContentItemId;
            set
            {
                if (_singleRelatedContentItemId == value)
                {
                    return;
                }

                _singleRelatedContentItemId = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// A stored flag that is set independently; nothing here updates it when sub-channels are
        /// added or removed.
        /// </summary>
        public bool HasSubChannels
        {
            get => _hasSubChannels;
            set
            {
                if (_hasSubChannels == value)
                {
                    return;
                }

                _hasSubChannels = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Like HasSubChannels, this is stored rather than computed, so it changes only when it is
        /// assigned.
        /// </summary>
        public bool HasPublishedContent
        {
            get => _hasPublishedContent;
            set
            {
                if (_hasPublishedContent == value)
                {
                    return;
                }

                _hasPublishedContent = value;
                RaisePropertyChanged();
            }
        }
    }
}
