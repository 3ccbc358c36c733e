/*
 * Shows a small badge for a channel feed item, with its text and colors driven by a
 * ChannelFeedItemStateBadgeManager owned by the view. Each public constructor creates a binding
 * context whose data context is that manager. Once inflation finishes, the badge is styled and
 * bound. Setting FeedItem passes the item on to the manager, and binding updates then refresh the
 * badge.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;
using Android.Widget;
using PrivoDex.Core.Models.ValueObjects;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.Views;
using PrivoDex.Core.ApiLib;
using PrivoDex.Core.ApiLib.Localization;
using PrivoDex.Core.ApiLib.Converters;
using Xamarin.Essentials;
using MvvmCross.Plugin.Color.Platforms.Android.Binding;
using PrivoDex.Core.Utilities;
using PrivoDex.Core.ApiLib.Models.ValueObjects;
using PrivoDex.Controls.Droid.Extensions;

namespace PrivoDex.Droid.Views.Renderers
{
	public class ChannelFeedItemStateBadgeView : LinearLayout, IMvxBindingContextOwner
    {
        IAppColorTheme Colors => AppConfigManager.Current.RemoteConfig.Colors;

		/// <summary>
		/// The manager is the badge's own data context; the bindings read HighlightStateBadge and
		/// StateBadgeText from it.
		/// </summary>
		readonly ChannelFeedItemStateBadgeManager _stateBadgeManager = new ChannelFeedItemStateBadgeManager();

		public ChannelFeedItemStateBadgeView(Context context) :
			base(context)
		{
			Initialize(context);
		}

		public ChannelFeedItemStateBadgeView(Context context, IAttributeSet attrs) :
			base(context, attrs)
		{
			Initialize(context);
		}

		public ChannelFeedItemStateBadgeView(Context context, IAttributeSet attrs, int defStyle) :
			base(context, attrs, defStyle)
		{
			Initialize(context);
		}

		public ChannelFeedItem FeedItem
		{
			get { return _stateBadgeManager.Item; }
			set {
				// Assigning the same item again is skipped, so the manager is not updated without
				// a real change.
				if (_stateBadgeManager.Item == value)
					return;

				_stateBadgeManager.Item = value;
			}
		}

		public IMvxBindingContext BindingContext { get; set; }

		protected ChannelFeedItemStateBadgeView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}
        
        protected override void OnFinishInflate()
        {
            base.OnFinishInflate();

            TextView stateBadgeTextView = FindViewById<TextView>(Resource.Id.StateLabel);

			stateBadgeTextView.TextSize = AppFontSizes.XXS;
            stateBadgeTextView.SetCustomTypeFace();
			stateBadgeTextView.SetTextColor(Colors.AppPrimaryContrastColor.ToPlatformColor());
            // The localized label and secondary background give a first look; the bindings below
            // can replace both.
            stateBadgeTextView.Text = LocalizationResources.FeedItemNewBadgeLabel;

			Background = new ColorDrawable(Colors.AppSecondaryColor.ToPlatformColor());

			var bindingSet = this.CreateBindingSet<ChannelFeedItemStateBadgeView, ChannelFeedItemStateBadgeManager>();
            // The background switches between the secondary and gray colors as HighlightStateBadge
            // changes.
            bindingSet.Bind(this).For(view => view.Background).To(manager => manager.HighlightStateBadge).WithConversion(new ToggleValueConverter<Drawable>(new ColorDrawable(Colors.AppSecondaryColor.ToPlatformColor()), new ColorDrawable(Colors.AppGrayColor.ToPlatformColor())));
			// The text color follows the same flag, using the matching contrast color for each
			// background.
			bindingSet.Bind(stateBadgeTextView).For(textView => textView.BindTextColor()).To(manager => manager.HighlightStateBadge).WithConversion(new ToggleValueConverter<Color>(Colors.AppSecondaryContrastColor.ToPlatformColor(), Colors.AppGrayContrastColor.ToPlatformColor()));
            // The label text comes from the manager, replacing the static label set above.
            bindingSet.Bind(stateBadgeTextView).To(manager => manager.StateBadgeText);
            bindingSet.Apply();
        }
		void Initialize(Context context)
		{
			// The manager becomes the data context here rather than coming from a parent, so the
			// badge works on its own.
			BindingContext = new MvxAndroidBindingContext(context, context as IMvxLayoutInflaterHolder);
			BindingContext.DataContext = _stateBadgeManager;
		}
	}
}
