/*
 * Shows a followed user with an avatar, name, description and three count badges for posts,
 * followers and following. OnFinishInflate styles the views, stores the badges in fields, and then
 * calls SetBinding so each badge's Count follows the User in the current binding context. Dispose
 * releases those badges and the binding context on its first call; later calls return early.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Text.Method;
using Android.Util;
using Android.Webkit;
using Android.Widget;
using FFImageLoading.Cross;
using PrivoDex.Controls.Droid;
using PrivoDex.Controls.Droid.Extensions;
using PrivoDex.Core.ApiLib;
using PrivoDex.Core.Constants;
using PrivoDex.Core.Extensions;
using PrivoDex.Core.Models.ValueObjects;
using PrivoDex.Core.Utilities;
using PrivoDex.Core.ViewModels;
using PrivoDex.Droid.Resources;
using PrivoDex.Droid.ViewModels;
using PrivoDex.Droid.Views.Renderers;
using MvvmCross;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Commands;
using MvvmCross.Converters;
using MvvmCross.Logging;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Plugin.Color.Platforms.Android;
using Org.W3c.Dom.Xpath;
using Xamarin.Essentials;
using Color = Android.Graphics.Color;

namespace PrivoDex.Droid.Views.ViewCells
{
    [Register("privodex.droid.views.viewcells.FollowedUserViewCell")]
    public class FollowedUserViewCell : LinearLayout, IMvxBindingContextOwner
    {
        /// <summary>
        /// Kept as fields because SetBinding needs them after lookup and Dispose releases them.
        /// </summary>
        private CountBadgeView _postCount;
        private CountBadgeView _followerCount;
        private CountBadgeView _followingCount;

        /// <summary>
        /// Guards Dispose so its cleanup runs at most once.
        /// </summary>
        private bool _disposed;

        private Core.ApiLib.Models.ValueObjects.IAppColorTheme Colors => AppConfigManager.Current.RemoteConfig.Colors;

        public FollowedUserViewCell(Context context) : this(context, null)
        {
        }

        public FollowedUserViewCell(Context context, IAttributeSet attrs) : this(context, attrs, 0)
        {
        }

        /// <summary>
        /// Takes the binding context that is current during inflation; SetBinding builds its
        /// binding set on it.
        /// </summary>
        public FollowedUserViewCell(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            BindingContext = MvxAndroidBindingContextHelpers.Current();
        }

        public IMvxBindingContext BindingContext { get; set; }

        /// <summary>
        /// Used by the Android runtime when it wraps an existing Java object.
        /// </summary>
        protected FollowedUserViewCell(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {

        }

        protected override void OnFinishInflate()
        {
            base.OnFinishInflate();

            var avatarView = FindViewById<FFImageLoading.Cross.MvxCachedImageView>(Resource.Id.UserAvatar);
            // Width and height share one dimension, so the avatar decodes square before the circle
            // crop.
            avatarView.DownsampleWidth = Context.Resources.GetDimension(Resource.Dimension.FollowedUserAvatarSize);
            avatarView.DownsampleHeight = Context.Resources.GetDimension(Resource.Dimension.FollowedUserAvatarSize);
            avatarView.LoadingPlaceholderImagePath = "res:defaultuserprofile.png";
            avatarView.ErrorPlaceholderImagePath = "res:defaultuserprofile.png";
            avatarView.Transformations.Add(new FFImageLoading.Transformations.CircleTransformation());

            var nameTextView = FindViewById<TextView>(Resource.Id.UserName);
            nameTextView.TextSize = (float)AppFontSizes.S;
            nameTextView.SetTypeface(nameTextView.Typeface, TypefaceStyle.Bold);
            nameTextView.SetTextColor(Colors.DefaultTextColor.ToPlatformColor());
            nameTextView.SetCustomTypeFace(TypefaceStyle.Bold);

            var descriptionTextView = FindViewById<TextView>(Resource.Id.UserDescription);
            descriptionTextView.TextSize = (float)AppFontSizes.S;
            descriptionTextView.SetCustomTypeFace(TypefaceStyle.Normal);
            descriptionTextView.SetTextColor(Colors.DefaultTextColor.ToPlatformColor());

            // Each badge gets its localized title here; its count arrives later through the
            // binding.
            _postCount = FindViewById<CountBadgeView>(Resource.Id.PostCount);
            _postCount.Title = Core.ApiLib.Localization.LocalizationResources.PostCountBadgeTitle;
            _postCount.SetCustomTypeFace(TypefaceStyle.Normal);

            _followerCount = FindViewById<CountBadgeView>(Resource.Id.FollowersCount);
            _followerCount.Title = Core.ApiLib.Localization.LocalizationResources.FollowerCountBadgeTitle;
            _followerCount.SetCustomTypeFace(TypefaceStyle.Normal);

            _followingCount = FindViewById<CountBadgeView>(Resource.Id.FollowingCount);
            _followingCount.Title = Core.ApiLib.Localization.LocalizationResources.FollowingCountBadgeTitle;
            _followingCount.SetCustomTypeFace(TypefaceStyle.Normal);

            // Must run after all three badges are found, because the binding set targets these
            // fields.
            SetBinding();
        }

        protected override void Dispose(bool disposing)
        {
            // A second call returns at once, so neither the badges nor the base are disposed
            // twice.
            if (_disposed)
            {
                return;
            }

            _disposed = true;

            // Managed cleanup runs only when disposing is true; when it is false, only the base
            // call below runs.
            if (disposing)
            {
                _postCount?.Dispose();
                _postCount = null;
                _followerCount?.Dispose();
                _followerCount = null;
                _followingCount?.Dispose();
                _followingCount = null;

                // Clearing the binding context drops the cell's hold on the data it was bound to.
                BindingContext = null;
            }

            // Reached on the first call whether disposing is true or false, after any fields have
            // been cleared.
            base.Dispose(disposing);
        }

        private void SetBinding()
        {
            // The set's source type is User, so the cell's data context is expected to be a User,
            // and each badge's Count follows one of its three counts.
            var set = this.CreateBindingSet<FollowedUserViewCell, User>();
            set.Bind(_postCount).For(badge => badge.Count).To(m => m.PostCount);
            set.Bind(_followerCount).For(badge => badge.Count).To(m => m.FollowerCount);
            set.Bind(_followingCount).For(badge => badge.Count).To(m => m.FollowingCount);
            // None of the bindings take effect until Apply.
            set.Apply();
        }
    }
}
