using System.ComponentModel;

using PrivoDex.Core.Models.ValueObjects;

using MvvmCross.Commands;
using MvvmCross.ViewModels;

namespace PrivoDex.Core.ViewModels
{
    public interface IUserFeedProfileViewModel : INotifyPropertyChanged, INotifyPropertyChanging, IMvxNotifyPropertyChanged
    {
        /// <summary>
        /// Gets the user that this channel feed is for
        /// </summary>
        User SelectedUser
        { get; }

        /// <summary>
        /// Gets the command to trigger the follow / unfollow action for the content author
        /// </summary>
        IMvxCommand ToggleFollowUserCommand
        { get; }

        /// <summary>
        /// Gets a value indicating whether the current authenticated user can follows the content author
        /// </summary>
        bool CanFollowUser
        { get; }

        /// <summary>
        /// Gets a value indicating whether the can follow the content author (i.e. would the UI allow following)
        /// </summary>
        bool IsFollowingEnabled
        { get; }
    }
}
