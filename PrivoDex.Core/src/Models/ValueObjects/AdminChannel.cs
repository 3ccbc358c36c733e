/*
 * Carries one channel's admin-editable settings as a bindable object. Id and ParentChannelId are
 * fixed at construction. Every settable property except CreatedBy raises a change notification
 * only when its value changes. Permissions is excluded from JSON, so a serialized copy carries the
 * settings with an empty permission list. The three access flags are separate fields, and nothing
 * here keeps exactly one of them set.
 */
using System;
using PrivoDex.Core.Collections;
using MvvmCross.ViewModels;
using Newtonsoft.Json;

namespace PrivoDex.Core.Models.ValueObjects
{
    // A channel as the account admin manages it: access level, icon, order and per-user permissions.
    // Editing works on a JSON clone; the permissions are fetched afresh for the clone.
    public class AdminChannel : MvxNotifyPropertyChanged, IOrderedObject
    {
        private string _name;
        private string _iconUrl;
        private Guid? _iconSourceId;
        private string _hyperlinkUrl;
        private int _orderIndex;
        private bool _isPublic;
        private bool _isSecure;
        private bool _isPrivate;

        /// <summary>
        /// Only the ids are set. Every other property starts at its default (null, 0 or false)
        /// until it is assigned.
        /// </summary>
        public AdminChannel(Guid id, Guid? parentChannelId)
        {
            Id = id;
            ParentChannelId = parentChannelId;
        }

        public Guid Id { get; }

        // Null for a top-level channel.
        public Guid? ParentChannelId { get; }

        /// <summary>
        /// Has no change notification, so bindings are not refreshed when it is assigned.
        /// </summary>
        public Guid CreatedBy { get; set; }

        /// <summary>
        /// Get-only with an initializer, so the collection is never replaced; callers fill or clear
        /// it in place. After JSON deserialization it starts empty.
        /// </summary>
        [JsonIgnore]
        public SynchronizedObservableCollection<AdminChannelPermission> Permissions { get; } = new SynchronizedObservableCollection<AdminChannelPermission>();

        public string Name
        {
            get => _name;
            set
            {
                if (_name == value)
                {
                    return;
                }

                _name = value;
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

        public Guid? IconSourceId
        {
            get => _iconSourceId;
            set
            {
                // Guid? == is true when both values are null, so setting null twice raises
                // nothing.
                if (_iconSourceId == value)
                {
                    return;
                }

                _iconSourceId = value;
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

        /// <summary>
        /// Required by IOrderedObject. The setter changes only this channel and does not renumber
        /// its siblings.
        /// </summary>
        public int OrderIndex
        {
            get => _orderIndex;
            set
            {
                if (_orderIndex == value)
                {
                    return;
                }

                _orderIndex = value;
                RaisePropertyChanged();
            }
        }

        // Open to guests as well as signed-in users.
        public bool IsPublic
        {
            get => _isPublic;
            set
            {
                if (_isPublic == value)
                {
                    return;
                }

                _isPublic = value;
                RaisePropertyChanged();
            }
        }

        // Open to every signed-in user of the account.
        public bool IsSecure
        {
            get => _isSecure;
            set
            {
                if (_isSecure == value)
                {
                    return;
                }

                _isSecure = value;
                RaisePropertyChanged();
            }
        }

        // Open only to the users given view permission.
        public bool IsPrivate
        {
            get => _isPrivate;
            set
            {
                if (_isPrivate == value)
                {
                    return;
                }

                _isPrivate = value;
                RaisePropertyChanged();
            }
        }
    }
}
