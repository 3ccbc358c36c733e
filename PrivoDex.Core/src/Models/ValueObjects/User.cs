/*
 * Bindable user model. Id is fixed by the constructor and AccountId is a plain settable property.
 * Every other property is backed by a private field, and its setter raises an MvvmCross
 * property-changed notification only when the value actually differs. Bound views therefore
 * refresh only on real changes, and assigning the same value again raises no event.
 */
using System;
using MvvmCross.ViewModels;

namespace PrivoDex.Core.Models.ValueObjects
{
    public class User : MvxNotifyPropertyChanged, IIdentifiableObject
    {
        private string _email;
        private string _name;
        private string _description;
        private string _profilePictureUrl;
        private bool _allowPasswordChange;
        private bool _isAdmin;
        private bool _isFollowedByMe;
        private bool _isDeleted;    
        private bool _isLoyaltyCardStaff;
        private int _postCount;
        private int _followerCount;
        private int _followingCount;
        
        public User(Guid userId, Guid accountId)
        {
            Id = userId;
            AccountId = accountId;
        }
        
        /// <summary>
        /// Id has no setter, so a user's identity cannot change after construction.
        /// </summary>
        public Guid Id { get; }
        
        /// <summary>
        /// AccountId raises no change notification, unlike the other settable properties, so
        /// bindings do not see later updates to it.
        /// </summary>
        public Guid AccountId { get; set; }

        public string Email 
        { 
            get => _email;
            set
            {
                // String == compares values, so assigning an equal string, or null over null,
                // leaves the field untouched and raises nothing.
                if (_email == value) return;
                _email = value;
                // nameof keeps the notified name in step with the property if it is renamed; every
                // other setter follows the same check, assign, notify order.
                RaisePropertyChanged(nameof(Email));            
            }
        }
        
        public string Name 
        { 
            get => _name;
            set
            {
                if (_name == value) return;
                _name = value;
                RaisePropertyChanged(nameof(Name));            
            }
        }        
        
        public string Description
        {
            get => _description;
            set
            {
                if (_description == value) return;
                _description = value;
                RaisePropertyChanged(nameof(Description));            
            }
        }

        public string ProfilePictureUrl
        {
            get => _profilePictureUrl;
            set
            {
                if (_profilePictureUrl == value) return;
                _profilePictureUrl = value;
                RaisePropertyChanged(nameof(ProfilePictureUrl));                
            }
        }
        
        public bool AllowPasswordChange
        {
            get => _allowPasswordChange;
            set
            {
                if (_allowPasswordChange == value) return;
                _allowPasswordChange = value;
                RaisePropertyChanged(nameof(AllowPasswordChange));                
            }
        }
        
        public bool IsAdmin
        {
            get => _isAdmin;
            set
            {
                if (_isAdmin == value) return;
                _isAdmin = value;
                RaisePropertyChanged(nameof(IsAdmin));                
            }
        }
        
        public bool IsFollowedByMe
        {
            get => _isFollowedByMe;
            set
            {
                if (_isFollowedByMe == value) return;
                _isFollowedByMe = value;
                RaisePropertyChanged(nameof(IsFollowedByMe));
            }
        }

        public bool IsDeleted
        {
            get => _isDeleted;
            set
            {
                // The deleted flag is only stored and notified here; nothing in this class acts on
                // it.
                if (_isDeleted == value) return;
                _isDeleted = value;
                RaisePropertyChanged(nameof(IsDeleted));
            }
        }
        
        public bool IsLoyaltyCardStaff
        {
            get => _isLoyaltyCardStaff;
            set
            {
                if (_isLoyaltyCardStaff == value) return;
                _isLoyaltyCardStaff = value;
                RaisePropertyChanged(nameof(IsLoyaltyCardStaff));
            }
        }
        
        public int PostCount
        {
            get => _postCount;
            set
            {
                // Counts are stored as given, with no range check, so zero and negative values are
                // accepted and notified like any other change.
                if (_postCount == value) return;
                _postCount = value;
                RaisePropertyChanged(nameof(PostCount));
            }
        }
        
        public int FollowerCount
        {
            get => _followerCount;
            set
            {
                if (_followerCount == value) return;
                _followerCount = value;
                RaisePropertyChanged(nameof(FollowerCount));
            }
        }
        
        public int FollowingCount
        {
            get => _followingCount;
            set
            {
                if (_followingCount == value) return;
                _followingCount = value;
                RaisePropertyChanged(nameof(FollowingCount));
            }
        }
    }
}
