/*
 * Builds the header of a user feed list: avatar, description, deactivated-user overlay and label,
 * follow button, and badges for post, follower and following counts. OnFinishInflate looks up and
 * styles each child against the remote colour theme. SetBindings then binds the three badges to
 * the UserFeedViewModel's selected-user counts and to IsFollowingEnabled. Only the badges are kept
 * in fields, because the bindings and Dispose need them after inflation; the other children are
 * styled once and left to the layout.
 */
using System;
using Android.Graphics;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using System.Drawing;
using FFImageLoading.Cross;
using Android.Graphics.Drawables;
using PrivoDex.Core.ViewModels;
using MvvmCross.Binding.BindingContext;
using PrivoDex.Core.Utilities;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using PrivoDex.Core.ApiLib.Localization;
using PrivoDex.Controls.Droid.Extensions;
using Xamarin.Essentials;
using PrivoDex.Core.ApiLib.Models.ValueObjects;
using PrivoDex.Core.ApiLib;
using PrivoDex.Droid.Controls;

namespace PrivoDex.Droid.Views.Renderers
{
    [Register("privodex.droid.views.renderers.UserFeedListHeaderView")]
    public class UserFeedListHeaderView : LinearLayout, IMvxBindingContextOwner
    {
        private CountBadgeView _postCount;
        private CountBadgeView _followerCount;
        private CountBadgeView _followingCount;
        private IAppColorTheme Colors => AppConfigManager.Current.RemoteConfig.Colors;
        private bool _disposed;

        public UserFeedListHeaderView(Android.Content.Context context) : this(context, null)
        {
        }

        public UserFeedListHeaderView(Android.Content.Context context, Android.Util.IAttributeSet attrs) : this(context, attrs, 0)
        {
        }

        public UserFeedListHeaderView(Android.Content.Context context, Android.Util.IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            // Instantiate the binding context.
            BindingContext = MvxAndroidBindingContextHelpers.Current();
        }
        public IMvxBindingContext BindingContext { get; set; }
        protected UserFeedListHeaderView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// Guarded by _disposed so a second Dispose call returns at once. The badge fields are set
        /// only in OnFinishInflate, so they may still be null when disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (_disposed)
                return;
            _disposed = true;

            if (disposing)
            {
                _postCount?.Dispose();
                _postCount = null;

                _followerCount?.Dispose();
                _followerCount = null;

                _followingCount?.Dispose();
                _followingCount = null;

                BindingContext = null;
            }
            base.Dispose(disposing);
        }

        protected override void OnFinishInflate()
        {
            base.OnFinishInflate();

            //setup user avatar
            var userAvatar = FindViewById<MvxCachedImageView>(Resource.Id.UserAvatar);
            // Both downsample dimensions come from the same dimension resource, so the avatar is
            // decoded to a square of that size.
            userAvatar.DownsampleWidth = Context.Resources.GetDimension(Resource.Dimension.UserFeedAvatarSize);
            userAvatar.DownsampleHeight = Context.Resources.GetDimension(Resource.Dimension.UserFeedAvatarSize);
            // The same bundled image is shown while the avatar loads and when loading fails, so a
            // user without a usable avatar still shows a default picture.
            userAvatar.LoadingPlaceholderImagePath = "res:defaultuserprofile.png";
            userAvatar.ErrorPlaceholderImagePath = "res:defaultuserprofile.png";

            //setup user description
            var description = FindViewById<TextView>(Resource.Id.UserDescription);
            description.TextSize = AppFontSizes.S;
            description.SetTextColor(Colors.AppPrimaryContrastColor.ToPlatformColor());
            description.SetCustomTypeFace(TypefaceStyle.Normal);

            //setup deactivated user avatar overlay
            var deactivatedUserAvatarOverlay = FindViewById<View>(Resource.Id.DeactivatedUserAvatarOverlay);
            // The deactivated overlay is tinted with black at half alpha and starts Gone.
            deactivatedUserAvatarOverlay.Background.SetColorFilterSrcAtop(System.Drawing.Color.Black.MultiplyAlpha(0.5f).ToPlatformColor(), true);
            deactivatedUserAvatarOverlay.Visibility = ViewStates.Gone;

            //setup deactivated user label
            var deactivatedUserLabel = FindViewById<TextView>(Resource.Id.DeactivatedUserLabel);
            deactivatedUserLabel.TextSize = AppFontSizes.M;
            deactivatedUserLabel.SetCustomTypeFace(TypefaceStyle.Normal);

            //setup follow button
            var followButton = FindViewById<OutlinedButton>(Resource.Id.FollowButton);
            followButton.TextSize = AppFontSizes.S;
            followButton.Tint = Colors.AppPrimaryContrastColor.ToPlatformColor();
            // The corner radius is given as 5 dp and converted to pixels for the current screen
            // density before being truncated to int.
            followButton.CornerRadius = (int)Context.ConvertDpToPx(5);

            //setup header
            Background = new ColorDrawable(Colors.AppPrimaryColor.ToPlatformColor());

            // Each badge gets a localized title and the primary contrast text colour; only its
            // count and visibility are left for binding.
            _postCount = FindViewById<CountBadgeView>(Resource.Id.PostCount);
            _postCount.Title = LocalizationResources.PostCountBadgeTitle;
            _postCount.TextColor = Colors.AppPrimaryContrastColor.ToPlatformColor();
            _postCount.SetCustomTypeFace(TypefaceStyle.Normal);

            _followerCount = FindViewById<CountBadgeView>(Resource.Id.FollowerCount);
            _followerCount.Title = LocalizationResources.FollowerCountBadgeTitle;
            _followerCount.TextColor = Colors.AppPrimaryContrastColor.ToPlatformColor();
            _followerCount.SetCustomTypeFace(TypefaceStyle.Normal);

            _followingCount = FindViewById<CountBadgeView>(Resource.Id.FollowingCount);
            _followingCount.Title = LocalizationResources.FollowingCountBadgeTitle;
            _followingCount.TextColor = Colors.AppPrimaryContrastColor.ToPlatformColor();
            _followingCount.SetCustomTypeFace(TypefaceStyle.Normal);

            // Must run after the three badge fields are assigned, because the bindings target
            // those fields and they have to hold the inflated views first.
            SetBindings();
        }

        private void SetBindings()
        {
            var bindingSet = this.CreateBindingSet<UserFeedListHeaderView, UserFeedViewModel>();

            // These binding paths run through SelectedUser, so a count updates when SelectedUser
            // is replaced as well as when one of its count properties changes, provided both raise
            // change notifications.
            bindingSet.Bind(_postCount).For(badge => badge.Count).To(vm => vm.SelectedUser.PostCount);

            bindingSet.Bind(_followerCount).For(badge => badge.Count).To(vm => vm.SelectedUser.FollowerCount);
            // The MvvmCross Visibility converter turns IsFollowingEnabled into a view state, so
            // the follower and following badges are hidden when following is disabled; the post
            // count badge has no such binding.
            bindingSet.Bind(_followerCount).For(badge => badge.Visibility).To(vm => vm.IsFollowingEnabled).WithConversion("Visibility");

            bindingSet.Bind(_followingCount).For(badge => badge.Count).To(vm => vm.SelectedUser.FollowingCount);
            bindingSet.Bind(_followingCount).For(badge => badge.Visibility).To(vm => vm.IsFollowingEnabled).WithConversion("Visibility");

            bindingSet.Apply();
        }
    }
}
