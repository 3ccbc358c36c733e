/*
 * Holds one channel feed post as a bindable object. Each settable property keeps its value in a
 * private field and returns early when the new value equals the stored one. Otherwise it raises
 * PropertyChanged for itself, so bound views refresh only on real changes. The constructor fills
 * identity, channel, author and publishing details, and likes, comments, viewing state, content
 * and offline state are set afterwards through properties. OfflineState drives the read-only
 * IsAvailableOffline, the two feature flags are read live from the remote configuration, and the
 * comparer methods treat two items as equal when their Id values match.
 */
using PrivoDex.Core.Utilities;
using MvvmCross.ViewModels;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace PrivoDex.Core.Models.ValueObjects
{
    public class ChannelFeedItem : MvxNotifyPropertyChanged, IFeedItem
    {
        /// <summary>
        /// Backing fields for the notifying properties below; each is written only through its
        /// property setter, so assignments go through the equality guard and the change
        /// notification.
        /// </summary>
        private Guid _channelId;
        private Guid _authorUserId;

        private string _promotedImageUrl;
        private string _channelName;
        private string _channelIconUrl;
        private string _title;
        private string _thumbnailUrl;
        private string _authorName;
        private string _authorAvatarUrl;
        private string _appShareCode;
        private bool _isLiked;
        private bool _isUnliked;
        private bool _isViewed;
        private bool _hasPlayableMedia;
        private bool _isHighPriority;
        private bool _isUpdated;
        private bool _hasNewComment;
        private bool _isAvailableOffline;
        private bool _isBookmarked;
        private bool _isForcedPopup;
        private bool _publishedWithNotification;
        private int _likeCount;
        private int _unlikeCount;
        private int _totalPlayableMediaDuration;
        private int _commentCount;
        private DateTime _updatedDate;
        private DateTime _viewed;
        private ChannelFeedItemContent _content;
        private ChannelFeedItemOfflineState _offlineState;
        private IList<User> _likeUsers;
        private IList<User> _unlikeUsers;

        /// <summary>
        /// Builds a minimal item that carries only its Id, account, channel id and channel name.
        /// Every other text field is null, all flags are false, duration is 0, both dates are
        /// default(DateTime) and AuthorUserId is Guid.Empty, so a title block built from it would
        /// report no author.
        /// </summary>
        public static ChannelFeedItem CreatePlaceholder(Guid id, Guid accountId, Guid channelId, string channelName)
        {
            return new ChannelFeedItem(id, accountId, channelId, channelName, null, null, null, false, 0, default(DateTime),  false, null, default(DateTime), default(Guid), null, null, null, false, false);
        }

        /// <summary>
        /// Defaults to 1.0, equal width and height; as an auto-property, changing it raises no
        /// PropertyChanged.
        /// </summary>
        public double ThumbnailAspectRatio { get; set; } = 1.0;

        /// <summary>
        /// Assigns through the property setters, so the same equality guards apply. Because the
        /// fields already hold false, IsViewed, IsUpdated and HasNewComment start false without
        /// firing anything. Likes, comments, content, Viewed and OfflineState stay at their
        /// defaults until set afterwards, and publishedDate becomes the immutable Timestamp.
        /// </summary>
        public ChannelFeedItem(Guid id, Guid accountId, Guid channelId, string channelName, string channelIconUrl, string title, string thumbnailUrl, bool hasPlayableMedia, int totalPlayableMediaDuration, DateTime publishedDate, bool isHighPriority, string promotedImageUrl, DateTime updatedDate, Guid authorUserId, string authorName, string authorAvatarUrl, string appShareCode, bool isForcedPopup, bool publishedWithNotification)
        {
            Id = id;
            AccountId = accountId;
            ChannelId = channelId;
            ChannelName = channelName;
            ChannelIconUrl = channelIconUrl;
            Title = title;
            ThumbnailUrl = thumbnailUrl;
            AuthorUserId = authorUserId;
            AuthorName = authorName;
            AuthorAvatarUrl = authorAvatarUrl;
            Timestamp = publishedDate;
            IsViewed = false;
            HasPlayableMedia = hasPlayableMedia;
            TotalPlayableMediaDuration = totalPlayableMediaDuration;
            IsHighPriority = isHighPriority;
            PromotedImageUrl = promotedImageUrl;
            IsUpdated = false;
            UpdatedDate = updatedDate;
            HasNewComment = false;
            AppShareCode = appShareCode;
            IsForcedPopup = isForcedPopup;
            PublishedWithNotification = publishedWithNotification;
        }

        /// <summary>
        /// Fixed at construction; it is the only value that Equals and GetHashCode below look at.
        /// </summary>
        public Guid Id { get; }

        /// <summary>
        /// Plain auto-property: unlike most properties in this class, changing it raises no
        /// PropertyChanged.
        /// </summary>
        public Guid AccountId { get; set; }

        public Guid ChannelId
        {
            get => _channelId;
            set
            {
                // Returning on an equal value keeps PropertyChanged from firing when nothing
                // changed; the other notifying setters follow the same pattern.
                if(_channelId == value)
                {
                    return;
                }

                _channelId = value;
                RaisePropertyChanged();
            }
        }

        public string ChannelName
        {
            get => _channelName;
            set
            {
                // Strings compare by value, so assigning an equal string from a different instance
                // raises nothing.
                if(_channelName == value)
                {
                    return;
                }

                _channelName = value;
                RaisePropertyChanged();
            }
        }

        public string ChannelIconUrl
        {
            get => _channelIconUrl;
            set
            {
                if(_channelIconUrl == value)
                {
                    return;
                }

                _channelIconUrl = value;
                RaisePropertyChanged();
            }
        }

        public string Title
        {
            get => _title;
            set
            {
                if(_title == value)
                {
                    return;
                }

                _title = value;
                RaisePropertyChanged();
            }
        }

        public string ThumbnailUrl
        {
            get
            {
                return _thumbnailUrl;
            }
            set
            {
                if (_thumbnailUrl == value)
                {
                    return;
                }

                _thumbnailUrl = value;
                RaisePropertyChanged();
            }
        }

        public string PromotedImageUrl
        {
            get => _promotedImageUrl;
            set
            {
                if (value == _promotedImageUrl)
                {
                    return;
                }

                _promotedImageUrl = value;
                RaisePropertyChanged();
            }
        }

        public Guid AuthorUserId
        {
            get => _authorUserId;
            set
            {
                if (_authorUserId == value)
                {
                    return;
                }

                _authorUserId = value;
                RaisePropertyChanged();
            }
        }

        public string AuthorName
        {
            get => _authorName;
            set
            {
                if (value == _authorName)
                {
                    return;
                }

                _authorName = value;
                RaisePropertyChanged();
            }
        }

        public string AuthorAvatarUrl
        {
            get => _authorAvatarUrl;
            set
            {
                if(_authorAvatarUrl == value)
                {
                    return;
                }

                _authorAvatarUrl = value;
                RaisePropertyChanged();
            }
        }

        public string AppShareCode
        {
            get { return _appShareCode; }
            set
            {
                if (_appShareCode == value) { return; }
                _appShareCode = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Set once from the constructor's publishedDate and read-only afterwards, whereas
        /// UpdatedDate stays settable.
        /// </summary>
        public DateTime Timestamp { get;  }

        /// <summary>
        /// Stored independently of IsUnliked, LikeCount and LikeUsers; setting one of them does not
        /// update the others.
        /// </summary>
        public bool IsLiked
        {
            get => _isLiked;
            set
            {
                if(_isLiked == value)
                {
                    return;
                }

                _isLiked = value;
                RaisePropertyChanged();
            }
        }

        public bool IsUnliked
        {
            get => _isUnliked;
            set
            {
                if (_isUnliked == value)
                {
                    return;
                }

                _isUnliked = value;
                RaisePropertyChanged();
            }
        }

        public IList<User> LikeUsers
        {
            get { return _likeUsers; }
            set
            {
                // Lists compare by reference, so adding or removing users in the current list
                // raises no notification; only assigning a different list instance does.
                if(_likeUsers == value)
                {
                    return;
                }

                _likeUsers = value;
                RaisePropertyChanged();
            }
        }

        public IList<User> UnlikeUsers
        {
            get { return _unlikeUsers; }
            set
            {
                if(_unlikeUsers == value)
                {
                    return;
                }

                _unlikeUsers = value;
                RaisePropertyChanged();
            }
        }

        public bool IsBookmarked
        {
            get { return _isBookmarked; }
            set
            {
                if(_isBookmarked == value)
                {
                    return;
                }

                _isBookmarked = value;
                RaisePropertyChanged();
            }
        }

        public bool IsForcedPopup
        {
            get { return _isForcedPopup; }
            set
            {
                if (_isForcedPopup == value) { return; }
                _isForcedPopup = value;
                RaisePropertyChanged();
            }
        }

        public bool PublishedWithNotification
        {
            get { return _publishedWithNotification; }
            set
            {
                if (_publishedWithNotification == value) { return; }
                _publishedWithNotification = value;
                RaisePropertyChanged();
            }
        }

        public int LikeCount
        {
            get => _likeCount;
            set
            {
                if(_likeCount == value)
                {
                    return;
                }

                _likeCount = value;
                RaisePropertyChanged();
            }
        }

        public int UnlikeCount
        {
            get => _unlikeCount;
            set
            {
                if (_unlikeCount == value)
                {
                    return;
                }

                _unlikeCount = value;
                RaisePropertyChanged();
            }
        }

        public bool IsViewed
        {
            get => _isViewed;
            set
            {
                if(_isViewed == value)
                {
                    return;
                }

                _isViewed = value;
                RaisePropertyChanged();
            }
        }

        public ChannelFeedItemContent Content
        {
            get => _content;
            set
            {
                // Compared by reference; editing the blocks of the existing content object does
                // not raise a Content change.
                if(_content == value)
                {
                    return;
                }

                _content = value;
                RaisePropertyChanged();
            }
        }

        public bool HasPlayableMedia
        {
            get => _hasPlayableMedia;
            set
            {
                if(_hasPlayableMedia == value)
                {
                    return;
                }

                _hasPlayableMedia = value;
                RaisePropertyChanged();
            }
        }

        public int TotalPlayableMediaDuration
        {
            get => _totalPlayableMediaDuration;
            set
            {
                if(_totalPlayableMediaDuration == value)
                {
                    return;
                }

                _totalPlayableMediaDuration = value;
                RaisePropertyChanged();
            }
        }

        public int CommentCount
        {
            get => _commentCount;
            set
            {
                if(_commentCount == value)
                {
                    return;
                }

                _commentCount = value;
                RaisePropertyChanged();
            }
        }

        public DateTime UpdatedDate
        {
            get { return _updatedDate; }
            set
            {
                if(_updatedDate == value) { return; }
                _updatedDate = value;
                RaisePropertyChanged();
            }
        }

        public bool IsHighPriority
        {
            get { return _isHighPriority; }
            set
            {
                if(_isHighPriority == value) { return; }
                _isHighPriority = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// The constructor never sets it, so it reads default(DateTime) until assigned.
        /// </summary>
        public DateTime Viewed
        {
            get { return _viewed; }
            set {
                if (Equals(_viewed, value)) { return; }
                _viewed = value;
                RaisePropertyChanged();
            }
        }

        public bool IsUpdated
        {
            get { return _isUpdated; }
            set
            {
                if(_isUpdated == value) { return; }
                _isUpdated = value;
                RaisePropertyChanged();
            }
        }

        public bool IsAvailableOffline
        {
            get { return _isAvailableOffline;  }
            // Private setter: the value is derived only from OfflineState, so outside code changes
            // it by setting OfflineState.
            private set
            {
                if(_isAvailableOffline == value) { return; }
                _isAvailableOffline = value;
                RaisePropertyChanged();
            }
        }

        public ChannelFeedItemOfflineState OfflineState
        {
            get { return _offlineState;  }
            set
            {
                if(_offlineState == value) { return; }
                _offlineState = value;
                RaisePropertyChanged();
                // Runs after OfflineState's own notification. Only the Offline state counts as
                // available and any other state clears the flag, and IsAvailableOffline then
                // raises its own notification only when the flag actually flips.
                IsAvailableOffline = value == ChannelFeedItemOfflineState.Offline;
            }
        }

        public bool HasNewComment
        {
            get { return _hasNewComment; }
            set {
                if(_hasNewComment == value) { return; }
                _hasNewComment = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Read from the current remote configuration on every get; no PropertyChanged is raised
        /// when that configuration changes, so bindings see a new value only when they read again.
        /// </summary>
        public bool IsCommentingEnabled
        {
            get => AppConfigManager.Current.RemoteConfig.IsCommentingEnabled;
        }

        public bool IsLikeEnabled
        {
            get => AppConfigManager.Current.RemoteConfig.IsLikeEnabled;
        }

        /// <summary>
        /// Plain auto-property with no change notification.
        /// </summary>
        public bool HasPortraitThumbnail { get; set; }

        /// <summary>
        /// Comparer-style equality over two feed items by Id alone, so items that differ in every
        /// other field still compare equal. A null argument throws, because Id is read without a
        /// check.
        /// </summary>
        public bool Equals(IFeedItem x, IFeedItem y)
        {
            return x.Id == y.Id;
        }

        /// <summary>
        /// Hashes only the Id so it agrees with Equals above. For example, two items with the same
        /// Id but different titles give the same hash and compare equal.
        /// </summary>
        public int GetHashCode(IFeedItem obj)
        {
            return obj.Id.GetHashCode();
        }
    }
}
