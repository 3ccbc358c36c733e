/*
 * Describes the user store. Callers read Users and CurrentUser and change the store through the
 * upsert, remove and reset methods, with change notifications for binding.
 */
using System;
using System.Collections.Generic;
using PrivoDex.Core.Collections;
using PrivoDex.Core.Models.ValueObjects;
using MvvmCross.ViewModels;

namespace PrivoDex.Core.Models
{
    // The users of the current account and the signed-in user.
    public interface IUserModel : IMvxNotifyPropertyChanged
    {
        ISynchronizedObservableCollection<User> Users { get; }

        User CurrentUser { get; set; }

        bool IsCurrentUserAdmin { get; }

        User GetUser(Guid userId);

        /// <summary>
        /// In UserModel, returns true when the user was added or any compared field changed.
        /// </summary>
        bool UpsertUser(User user);

        /// <summary>
        /// In UserModel, returns the incoming users that were added or changed.
        /// </summary>
        IEnumerable<User> UpsertUsers(IEnumerable<User> users);

        void RemoveUsers(IEnumerable<User> users);

        void Reset();
    }
}
