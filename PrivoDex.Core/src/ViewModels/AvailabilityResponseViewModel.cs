/*
 * Shows two lists of users passed in as a navigation parameter, one of users marked available and
 * one of users not available, and lets the user copy both as formatted text. Prepare moves the
 * lists onto bindable properties. The copy command builds the text, switches the button title from
 * "Copy" to "Copied!", then passes the text to the Xamarin.Essentials clipboard.
 */
using System.Collections.Generic;
using System.Linq;
using PrivoDex.Core.ApiLib.Controllers;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using PrivoDex.Core.ApiLib.ViewModels;
using PrivoDex.Core.Models.ValueObjects;
using Xamarin.Essentials;

namespace PrivoDex.Core.ViewModels
{
    /// <summary>
    /// Carries the two lists into Prepare, which stores these same list references.
    /// </summary>
    public class AvailabilityResponseViewModelParameter
    {
        public AvailabilityResponseViewModelParameter(IList<User> likeUsers, IList<User> unlikeUsers)
        {
            LikeUsers = likeUsers;
            UnlikeUsers = unlikeUsers;
        }

        public IList<User> LikeUsers { get; }
        public IList<User> UnlikeUsers { get; }
    }

    public class AvailabilityResponseViewModel : BaseNetworkStatusMonitoringViewModel<AvailabilityResponseViewModelParameter>
    {
        IMvxNavigationService _navigationService;

        IList<User> _likeUsers;
        IList<User> _unlikeUsers;
        string _copyButtonTitle;

        public AvailabilityResponseViewModel(INetworkStatusController networkStatusController) : base(networkStatusController)
        {
            CopyButtonTitle = "Copy";
        }

        public override void Prepare(AvailabilityResponseViewModelParameter parameter)
        {
            LikeUsers = parameter.LikeUsers;
            UnlikeUsers = parameter.UnlikeUsers;
        }


        #region Properties


        public IList<User> LikeUsers
        {
            get => _likeUsers;
            set
            {
                _likeUsers = value;
                RaisePropertyChanged(nameof(LikeUsers));
            }
        }

        public IList<User> UnlikeUsers
        {
            get => _unlikeUsers;
            set
            {
                _unlikeUsers = value;
                RaisePropertyChanged(nameof(UnlikeUsers));
            }
        }


        #endregion


        #region Command Properties


        /// <summary>
        /// The argument is evaluated first, so the text is built and the title changes before the
        /// clipboard write starts.
        /// </summary>
        public IMvxCommand CopyNamesToClipboardCommand => new MvxCommand(() => Clipboard.SetTextAsync(CopyResponsesToClipboard()));


        #endregion


        public string CopyButtonTitle
        {
            get => _copyButtonTitle;
            set
            {
                _copyButtonTitle = value;
                RaisePropertyChanged(nameof(CopyButtonTitle));
            }
        }


        #region Helpers


        string CopyResponsesToClipboard()
        {
            // Users are formatted as "Name (Email)" and joined by newlines. With one available
            // user "A" whose email is "a@e" and no unavailable users, the result is "Available:\nA
            // (a@e)\n\nNot Available:\nNo Responses". An empty available list adds "No
            // Responses\n", giving one extra blank line.
            var clipboardText = "Available:\n" +
                (LikeUsers.Any() ? string.Join("\n", LikeUsers.Select(u => $"{u.Name} ({u.Email})")) : "No Responses\n") +
                "\n\nNot Available:\n" +
                (UnlikeUsers.Any() ? string.Join("\n", UnlikeUsers.Select(u => $"{u.Name} ({u.Email})")) : "No Responses");

            // The title stays "Copied!" afterwards, since nothing in this class sets it back.
            CopyButtonTitle = "Copied!";

            return clipboardText;
        }


        #endregion
    }
}
