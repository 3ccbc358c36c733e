/*
 * Styles a channel list cell once its XML children exist. The icon gets an automation id, a
 * downsample size and bundled placeholders. The name gets a small bold font in the theme's default
 * text colour. No data is bound here.
 */
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using FFImageLoading.Cross;
using FFImageLoading.Views;
using PrivoDex.AutomationLib;
using PrivoDex.Controls.Droid.Extensions;
using PrivoDex.Core.ApiLib;
using PrivoDex.Core.ApiLib.Models.ValueObjects;
using PrivoDex.Core.Utilities;
using System;
using Xamarin.Essentials;

namespace PrivoDex.Droid.Views.ViewCells
{
	[Register ("privodex.droid.views.viewcells.ChannelViewCell")]
	public class ChannelViewCell : LinearLayout
	{
		/// <summary>
		/// Re-read on every access, so each styling call uses whatever colour theme the current
		/// remote config holds at that moment.
		/// </summary>
		IAppColorTheme Colors => AppConfigManager.Current.RemoteConfig.Colors;
		/// <summary>
		/// Chains through the two-argument constructor with null attributes, which passes a default
		/// style of 0 to the base.
		/// </summary>
		public ChannelViewCell (Context context) : this(context, null)
		{
		}

		public ChannelViewCell (Context context, IAttributeSet attrs) : base(context, attrs, 0)
		{
		}

		public ChannelViewCell (Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
		{
		}

		/// <summary>
		/// Runs after the children are inflated, the earliest point FindViewById can find them; if
		/// an id is missing, the null result makes the next setter throw.
		/// </summary>
		protected override void OnFinishInflate()
		{
			base.OnFinishInflate();

			var channelIcon = FindViewById<MvxCachedImageView>(Resource.Id.ChannelIcon);
			channelIcon.ContentDescription = AutomationIds.ChannelThumbnail;
			channelIcon.DownsampleWidth = Context.Resources.GetDimension(Resource.Dimension.ChannelIconSize);
			channelIcon.DownsampleHeight = Context.Resources.GetDimension(Resource.Dimension.ChannelIconSize);
			channelIcon.LoadingPlaceholderImagePath = "res:defaultchannelicon104.png";
			channelIcon.ErrorPlaceholderImagePath = "res:defaultchannelicon104.png";

			var channelName = FindViewById<TextView>(Resource.Id.ChannelName);
			channelName.TextSize = (float)AppFontSizes.S;
			channelName.SetTypeface(channelName.Typeface, TypefaceStyle.Bold);
			channelName.SetCustomTypeFace(TypefaceStyle.Bold);
			channelName.SetTextColor(Colors.DefaultTextColor.ToPlatformColor());
		}

		/// <summary>
		/// Lets the Android runtime wrap an existing Java instance of this view in a managed
		/// object.
		/// </summary>
		protected ChannelViewCell (IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}
	}
}
