/*
 * Keeps every known user in one synchronized backing list and exposes a view of it filtered to
 * users whose AccountId equals the base model's ContentLibraryId. UpsertUser and UpsertUsers lock
 * the backing list and add users whose id is unknown. For known ids they copy changed fields into
 * the stored instance instead of replacing it, so references held elsewhere see the new values.
 * The filter is rebuilt whenever the content scope changes. Reset empties the list and clears the
 * current user.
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
    public class UserModel : ContentScopeAwareModel, IUserModel
    {
        /// <summary>
        /// Holds users of every account. Users only filters this list, so upserts search here to
        /// find a stored user even when the filter hides it.
        /// </summary>
        private readonly SynchronizedObservableCollection<User> _users;
        private User _currentUser;

        public UserModel(IAppContentScopeConstraint contentScopeConstraint)
            : base(contentScopeConstraint)
        {
            _users = new SynchronizedObservableCollection<User>();

            // The view is built over _users and is never replaced, so the casts in
            // UpdateUserFilter always succeed.
            Users = new SynchronizedFilterAndSortCollection<User>(_users);
            // Sets the filter straight away, so users of other libraries are hidden from the first
            // read.
            UpdateUserFilter();
        }

        public ISynchronizedObservableCollection<User> Users { get; }

        public User CurrentUser
        {
            get => _currentUser;
            set
            {
                _currentUser = value;
                // The setter has no equality check, so both notifications fire on every
                // assignment. IsCurrentUserAdmin is derived from CurrentUser, so it needs its own
                // notification.
                RaisePropertyChanged(nameof(CurrentUser));
                RaisePropertyChanged(nameof(IsCurrentUserAdmin));
            }
        }

        /// <summary>
        /// Returns false when no user is signed in.
        /// </summary>
        public bool IsCurrentUserAdmin => CurrentUser?.IsAdmin ?? false;

        public User GetUser(Guid userId)
        {
            lock (Users.SyncRoot)
            {
                // Searches the filtered view, so a user who belongs to another library returns
                // null even while held in _users.
                return Users.FirstOrDefault(u => u.Id == userId);
            }
        }

        public bool UpsertUser(User user)
        {
            lock (_users.SyncRoot)
            {
                // Matches by Id rather than by reference, so a fresh instance with a known id
                // updates the stored one.
                var userEntry = _users.FirstOrDefault(u => u.Id.Equals(user.Id));

                if (userEntry != null)
                {
                    // Returns false when every compared field already matched, so callers can skip
                    // work for unchanged users.
                    return UpdateUser(user, userEntry);
                }
                else
                {
                    _users.Add(user);
                    return true;
                }
            }
        }

        public IEnumerable<User> UpsertUsers(IEnumerable<User> users)
        {
            lock (_users.SyncRoot)
            {
                // Collected before UpdateUsers runs. Updates only change fields and never
                // membership, so this list stays correct.
                var newUsers = users.Where(user => !_users.Contains(user, new IdentifiableObjectComparer<User>())).ToList();
                var updatedUsers = UpdateUsers(users);
                // Example: incoming A (unknown), B (stored, name changed) and C (stored,
                // identical) give newUsers [A], updatedUsers [B] and a result of [A, B].
                var modifiedUsers = newUsers.Union(updatedUsers, new IdentifiableObjectComparer<User>()).ToList();

                // When the list is empty, the new users are set with ReplaceWith; otherwise they
                // are appended with AddRange.
                if (_users.Any())
                {
                    _users.AddRange(newUsers);
                }
                else
                {
                    _users.ReplaceWith(newUsers);
                }

                // Holds the incoming instances. For updated users these are not the stored
                // objects, whose fields were copied instead.
                return modifiedUsers;
            }
        }

        public void RemoveUsers(IEnumerable<User> users)
        {
            lock (_users.SyncRoot)
            {
                // CurrentUser is left untouched even when it is among the removed users.
                _users.RemoveItems(users);
            }
        }

        public void Reset()
        {
            lock (_users.SyncRoot)
            {
                _users.Clear();
            }

            // Runs after the lock is released, so the CurrentUser notifications fire without the
            // list lock held.
            CurrentUser = null;
        }

        protected override void OnContentScopeChanged()
        {
            // The content library changed, so Users is filtered again to show only the new
            // library's users.
            UpdateUserFilter();
        }

        private void UpdateUserFilter()
        {
            ((SynchronizedFilterAndSortCollection<User>)Users).Filter = (user) =>
            {
                // Reads ContentLibraryId each time the filter runs, not when the lambda is
                // created.
                return user.AccountId.Equals(ContentLibraryId);
            };
            ((SynchronizedFilterAndSortCollection<User>)Users).Refresh();
        }

        private IEnumerable<User> UpdateUsers(IEnumerable<User> source)
        {
            // The inner join on Id pairs each incoming user with its stored match; unmatched users
            // are left to UpsertUsers to add. The last ToList forces UpdateUser to run now, inside
            // the caller's lock, instead of later when the result is enumerated.
            return source.Join(_users, sourceItem => sourceItem.Id, targetItem => targetItem.Id,
                          (sourceItem, targetItem) => new { Source = sourceItem, Target = targetItem })
                         .ToList()
                         .Where(item => UpdateUser(item.Source, item.Target))
                         .Select(item => item.Source).ToList();
        }

        /// <summary>
        /// Copies each differing field from source to target and returns true if any differed. Id
        /// is never compared. A field of User that is not listed here is never updated by an
        /// upsert.
        /// </summary>
        private bool UpdateUser(User source, User target)
        {
            var userChange = false;

            if (source.AccountId != target.AccountId)
            {
                target.AccountId = source.AccountId;
                userChange = true;
            }

            if (source.Name != target.Name)
            {
                target.Name = source.Name;
                userChange = true;
            }

            if (source.Email != target.Email)
            {
                target.Email = source.Email;
                userChange = true;
            }

            if (source.Description != target.Description)
            {
                target.Description = source.Description;
                userChange = true;
            }

            if (source.ProfilePictureUrl != target.ProfilePictureUrl)
            {
                target.ProfilePictureUrl = source.ProfilePictureUrl;
                userChange = true;
            }

            if (source.AllowPasswordChange != target.AllowPasswordChange)
            {
                target.AllowPasswordChange = source.AllowPasswordChange;
                userChange = true;
            }

            if (source.IsAdmin != target.IsAdmin)
            {
                target.IsAdmin = source.IsAdmin;
                userChange = true;
            }

            if (source.IsFollowedByMe != target.IsFollowedByMe)
            {
                target.IsFollowedByMe = source.IsFollowedByMe;
                userChange = true;
            }

            if (source.IsDeleted != target.IsDeleted)
            {
                target.IsDeleted = source.IsDeleted;
                userChange = true;
            }

            if (source.IsLoyaltyCardStaff != target.IsLoyaltyCardStaff)
            {
                target.IsLoyaltyCardStaff = source.IsLoyaltyCardStaff;
                userChange = true;
            }

            // The counts are compared too, so a changed post or follower count alone marks the
            // user as modified.
            if (source.PostCount != target.PostCount)
            {
                target.PostCount = source.PostCount;
                userChange = true;
            }

            if (source.FollowerCount != target.FollowerCount)
            {
                target.FollowerCount = source.FollowerCount;
                userChange = true;
            }

            if (source.FollowingCount != target.FollowingCount)
            {
                target.FollowingCount = source.FollowingCount;
                userChange = true;
            }

            return userChange;
        }
    }
}
