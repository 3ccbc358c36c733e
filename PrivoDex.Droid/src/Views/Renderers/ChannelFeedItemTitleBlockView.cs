/*
 * Lays out the title block of a channel feed item: a bold HTML title, a round author avatar and an
 * italic author name. The constructor takes the binding context active during inflation. When
 * inflation finishes, SetupView styles the child views found by id. SetBindings then wires a tap
 * on the author area to the data context's command for showing the author's profile.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using FFImageLoading.Cross;
using PrivoDex.Core.ApiLib;
using PrivoDex.Core.ApiLib.Models.ValueObjects;
using PrivoDex.Core.ApiLib.Utilities;
using PrivoDex.Core.ApiLib.Utilities.Platform;
using PrivoDex.Core.Utilities;
using PrivoDex.Core.ViewModels;
using PrivoDex.Controls.Droid.Extensions;
using PrivoDex.Droid.Extensions;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.Views;
using Xamarin.Essentials;
using FFImageLoading.Transformations;

namespace PrivoDex.Droid.Views.Renderers
{
    public class ChannelFeedItemTitleBlockView : LinearLayout, IMvxBindingContextOwner
    {
        IAppColorTheme Colors => AppConfigManager.Current.RemoteConfig.Colors;

        public ChannelFeedItemTitleBlockView(Context context)
            : this(context, null)
        {
        }

        public ChannelFeedItemTitleBlockView(Context context, IAttributeSet attrs)
            : this(context, attrs, 0)
        {
        }

        public ChannelFeedItemTitleBlockView(Context context, IAttributeSet attrs, int defStyle)
            : base(context, attrs, defStyle)
        {
            // Shares the inflating parent's binding context, so SetBindings resolves against a
            // ChannelFeedItemTitleBlockDataContext supplied from outside.
            this.BindingContext = BindingContext = MvxAndroidBindingContextHelpers.Current();
        }

        #region IMvxBindingContextOwner's members

        public IMvxBindingContext BindingContext { get; set; }
        #endregion

        protected ChannelFeedItemTitleBlockView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        #region API

        protected override void OnFinishInflate()
        {
            base.OnFinishInflate();

            SetupView();
            // Styling comes before binding; both need the child views that exist only once
            // inflation has finished.
            SetBindings();
        }
        #endregion

        #region Helpers

        void SetupView()
        {
            TextView htmlText = FindViewById<TextView>(Resource.Id.HtmlText);
            MvxCachedImageView authorAvatar = FindViewById<MvxCachedImageView>(Resource.Id.AuthorAvatar);
            TextView authorName = FindViewById<TextView>(Resource.Id.AuthorName);

            htmlText.TextSize = AppFontSizes.XL;
            htmlText.SetTextColor(Colors.DefaultTextColor.ToPlatformColor());
            htmlText.SetTypeface(htmlText.Typeface, TypefaceStyle.Bold);
            htmlText.SetCustomTypeFace(TypefaceStyle.Bold);

            // Downsampling to the avatar dimension decodes the picture at the size it is drawn,
            // not at full resolution.
            authorAvatar.DownsampleWidth = this.Context.Resources.GetDimension(Resource.Dimension.ChannelFeedItemContentDetailAuthorAvatarSize);
            authorAvatar.DownsampleHeight = this.Context.Resources.GetDimension(Resource.Dimension.ChannelFeedItemContentDetailAuthorAvatarSize);
            // The same default profile image is shown while loading and when loading fails.
            authorAvatar.LoadingPlaceholderImagePath = "res:defaultuserprofile.png";
            authorAvatar.ErrorPlaceholderImagePath = "res:defaultuserprofile.png";
            // The circle transformation crops the avatar into a round shape.
            authorAvatar.Transformations.Add(new CircleTransformation());

            authorName.TextSize = AppFontSizes.S;
            authorName.SetCustomTypeFace();
            authorName.SetTextColor(Colors.AppGrayColor.ToPlatformColor());
            authorName.SetTypeface(authorName.Typeface, TypefaceStyle.Italic);
            authorName.SetCustomTypeFace(TypefaceStyle.Italic);
        }

        void SetBindings()
        {
            View authorContainer = FindViewById<View>(Resource.Id.AuthorContainer);
            var bindingSet = this.CreateBindingSet<ChannelFeedItemTitleBlockView, ChannelFeedItemTitleBlockDataContext>();

            // The whole author container is the tap target, so tapping either the avatar or the
            // name runs ShowAuthorProfileCommand.
            bindingSet.Bind(authorContainer).For(view => view.BindClick()).To(vm => vm.ShowAuthorProfileCommand);

            bindingSet.Apply();
        }
        #endregion
    }
}
