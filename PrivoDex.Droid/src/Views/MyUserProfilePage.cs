/*
 * Builds the signed-in user's profile page for MyUserProfileViewModel. After the view is created,
 * SetupView styles the profile container, avatar, text views and buttons with remote-config
 * colors, app font sizes and localized strings. It keeps the three count badges in fields and, as
 * its last step, binds them. Post, follower and following counts come from the view model's
 * Profile. Follower and following badges are shown or hidden by IsFollowingEnabled, while the post
 * badge has no visibility binding. Dispose releases the badges once.
 */
using System;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using FFImageLoading.Cross;
using PrivoDex.Controls.Droid.Controls;
using PrivoDex.Controls.Droid.Extensions;
using PrivoDex.Controls.Droid.Framework.Attributes;
using PrivoDex.Core.ApiLib;
using PrivoDex.Core.ApiLib.Localization;
using PrivoDex.Core.ApiLib.Models.ValueObjects;
using PrivoDex.Core.ViewModels;
using PrivoDex.Droid.Views.Renderers;
using MvvmCross.Base;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Xamarin.Essentials;

namespace PrivoDex.Droid.Views
{
    [Preserve(AllMembers = true)]
    [ViewPagerFragmentPresentation(Tag = "ViewPager")]
    [Register("MyUserProfilePage")]
    public class MyUserProfilePage : ContentFragment<MyUserProfileViewModel>
    {
        /// <summary>
        /// Only the badges are kept as fields, because SetBindings targets them and Dispose
        /// releases them. The other views stay local to SetupView.
        /// </summary>
        private CountBadgeView _postCount;
        private CountBadgeView _followerCount;
        private CountBadgeView _followingCount;

        /// <summary>
        /// Makes Dispose run its body once; later calls return early.
        /// </summary>
        private bool _disposed;
        
        /// <summary>
        /// Expression-bodied, so every use reads the current remote-config colors rather than a
        /// copy taken at construction.
        /// </summary>
        private IAppColorTheme Colors => AppConfigManager.RemoteConfig.Colors;
        
        public MyUserProfilePage() : base(Resource.Layout.MyUserProfilePage)
        {
        }

        /// <summary>
        /// JNI constructor for wrapping an existing Java-side instance. It does no setup of its
        /// own.
        /// </summary>
        protected MyUserProfilePage(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            
            SetupView();
        }
        
        protected override void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            _disposed = true;
            if (disposing)
            {
                // Null-conditional calls let Dispose run even when SetupView never assigned the
                // badges.
                _postCount?.Dispose();
                _postCount = null;
                _followerCount?.Dispose();
                _followerCount = null;
                _followingCount?.Dispose();
                _followingCount = null;
            }

            base.Dispose(disposing);
        }
        
        private void SetupView()
        {
            var profileContainerView = FindViewById<View>(Resource.Id.ProfileContainerView);
            // Plain primary-color background. The texts and badges below use the primary contrast
            // color so they read against it.
            profileContainerView.Background = new ColorDrawable(Colors.AppPrimaryColor.ToPlatformColor());

            var userAvatarImageView = FindViewById<MvxCachedImageView>(Resource.Id.UserAvatar);
            // Width and height both use the avatar size dimension (in pixels), so the image is
            // downsampled to a square of that size.
            userAvatarImageView.DownsampleWidth = Context.Resources.GetDimension(Resource.Dimension.UserFeedAvatarSize);
            userAvatarImageView.DownsampleHeight = Context.Resources.GetDimension(Resource.Dimension.UserFeedAvatarSize);
            // Loading and error share one default picture, so a failed avatar looks the same as
            // one still loading.
            userAvatarImageView.LoadingPlaceholderImagePath = "res:defaultuserprofile.png";
            userAvatarImageView.ErrorPlaceholderImagePath = "res:defaultuserprofile.png";

            var userNameTextView = FindViewById<TextView>(Resource.Id.UserName);
            // The font size value is cast to float because TextView.TextSize takes a float size in
            // scaled pixels.
            userNameTextView.TextSize = (float)AppFontSizes.L;
            userNameTextView.SetCustomTypeFace();
            userNameTextView.SetTextColor(Colors.AppPrimaryContrastColor.ToPlatformColor());

            var userEmailTextView = FindViewById<TextView>(Resource.Id.UserEmail);
            userEmailTextView.TextSize = (float)AppFontSizes.S;
            userEmailTextView.SetCustomTypeFace();
            userEmailTextView.SetTextColor(Colors.AppPrimaryContrastColor.ToPlatformColor());

            var userDescriptionTextView = FindViewById<TextView>(Resource.Id.UserDescription);
            userDescriptionTextView.TextSize = (float)AppFontSizes.S;
            userDescriptionTextView.SetCustomTypeFace();
            userDescriptionTextView.SetTextColor(Colors.AppPrimaryContrastColor.ToPlatformColor());

            // The three buttons only get size, typeface and localized text here; this class binds
            // no command to them.
            var editProfileButton = FindViewById<Button>(Resource.Id.EditProfileButton);
            editProfileButton.TextSize = (float)AppFontSizes.S;
            editProfileButton.SetCustomTypeFace();
            editProfileButton.Text = LocalizationResources.EditUserProfileButtonTitle;

            var changePasswordButton = FindViewById<Button>(Resource.Id.ChangePasswordButton);
            changePasswordButton.TextSize = (float)AppFontSizes.S;
            changePasswordButton.SetCustomTypeFace();
            changePasswordButton.Text = LocalizationResources.ChangePasswordButtonTitle;

            var deleteAccountButton = FindViewById<Button>(Resource.Id.DeleteButton);
            deleteAccountButton.TextSize = (float)AppFontSizes.S;
            deleteAccountButton.SetCustomTypeFace();
            deleteAccountButton.Text = LocalizationResources.DeleteAccountButtonTitle;

            Title = LocalizationResources.UserProfilePageTitle;

            // Each badge gets its localized title, contrast text color and typeface here. Its
            // Count arrives only through SetBindings.
            _postCount = FindViewById<CountBadgeView>(Resource.Id.PostCount);
            _postCount.Title = LocalizationResources.PostCountBadgeTitle;
            _postCount.TextColor = Colors.AppPrimaryContrastColor.ToPlatformColor();
            _postCount.SetCustomTypeFace();

            _followerCount = FindViewById<CountBadgeView>(Resource.Id.FollowerCount);
            _followerCount.Title = LocalizationResources.FollowerCountBadgeTitle;
            _followerCount.TextColor = Colors.AppPrimaryContrastColor.ToPlatformColor();
            _followerCount.SetCustomTypeFace();

            _followingCount = FindViewById<CountBadgeView>(Resource.Id.FollowingCount);
            _followingCount.Title = LocalizationResources.FollowingCountBadgeTitle;
            _followingCount.TextColor = Colors.AppPrimaryContrastColor.ToPlatformColor();
            _followingCount.SetCustomTypeFace();
            
            // Called last, because the bindings target the badge fields assigned just above.
            SetBindings();
        }

        private void SetBindings()
        {
            var set = this.CreateBindingSet<MyUserProfilePage, MyUserProfileViewModel>();
            // Counts are bound through the Profile path, so each badge shows the count on whatever
            // Profile the view model holds.
            set.Bind(_postCount).For(badge => badge.Count).To(vm => vm.Profile.PostCount);
            set.Bind(_followerCount).For(badge => badge.Count).To(vm => vm.Profile.FollowerCount);
            // Follower and following badges share IsFollowingEnabled through the Visibility
            // converter, so they show or hide together.
            set.Bind(_followerCount).For(badge => badge.Visibility).To(vm => vm.IsFollowingEnabled)
                .WithConversion("Visibility");
            set.Bind(_followingCount).For(badge => badge.Count).To(vm => vm.Profile.FollowingCount);
            set.Bind(_followingCount).For(badge => badge.Visibility).To(vm => vm.IsFollowingEnabled)
                .WithConversion("Visibility");
            // The bindings declared on the set take effect only once Apply is called.
            set.Apply();
        }
    }
}
