/*
 * Styles a channel feed item cell after inflation by first looking up nine child views. The
 * channel icon and the item thumbnail then get their own downsample sizes and bundled
 * placeholders. The text views get font sizes, styles and theme colours, the duration badge gets a
 * solid background, and the bookmark badge is tinted. Colours are read from the remote theme at
 * each use, and no data is bound here.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;
using Android.Widget;
using FFImageLoading.Cross;
using FFImageLoading.Transformations;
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
	/// <summary>
	/// The registered Java name lets layout XML and the Android runtime refer to this class.
	/// </summary>
	[Register ("privodex.droid.views.viewcells.ChannelFeedItemViewCell")]
	public class ChannelFeedItemViewCell : LinearLayout
	{
		IAppColorTheme Colors => AppConfigManager.Current.RemoteConfig.Colors;
		public ChannelFeedItemViewCell(Context context) : base(context)
		{
		}

		public ChannelFeedItemViewCell(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}

		public ChannelFeedItemViewCell(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
		{
		}

		protected ChannelFeedItemViewCell(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}

		protected override void OnFinishInflate()
		{
			base.OnFinishInflate();
			// All lookups run first and need the inflated children; a missing id leaves a null
			// that throws at its first setter below.
			var channelIcon = FindViewById<MvxCachedImageView>(Resource.Id.ChannelIcon);
			var channelName = FindViewById<TextView>(Resource.Id.ChannelName);
			var modifiedDate = FindViewById<TextView>(Resource.Id.PublishedDate);
			var feedItemThumbnail = FindViewById<MvxCachedImageView>(Resource.Id.FeedItemThumbnail);
			var playableMediaMinuteBadgeBackground = FindViewById<RelativeLayout>(Resource.Id.PlayableMediaBadgeBackground);
			var playabledMediaDuration = FindViewById<TextView>(Resource.Id.TotalPlayableMediaDuration);
			var title = FindViewById<TextView>(Resource.Id.Title);
			var authorName = FindViewById<TextView>(Resource.Id.AuthorName);
			var bookmarkBagde = FindViewById <ImageView>(Resource.Id.BookmarkBadge);

			// GetDimension returns the dimension resource in pixels, so the icon is downsampled to
			// its on-screen size rather than decoded at full resolution.
			channelIcon.DownsampleWidth = Context.Resources.GetDimension(Resource.Dimension.ChannelFeedItemChannelIconSize);
			channelIcon.DownsampleHeight = Context.Resources.GetDimension(Resource.Dimension.ChannelFeedItemChannelIconSize);
			// The res: prefix points FFImageLoading at a bundled image, shown while loading and
			// again if the load fails.
			channelIcon.LoadingPlaceholderImagePath = "res:defaultchannelicon104.png";
			channelIcon.ErrorPlaceholderImagePath = "res:defaultchannelicon104.png";

			channelName.TextSize = (float)AppFontSizes.XS;
			channelName.SetCustomTypeFace(TypefaceStyle.Normal);
			channelName.SetTextColor(Colors.DefaultTextColor.ToPlatformColor());

			modifiedDate.TextSize = (float)AppFontSizes.XS;
			modifiedDate.SetCustomTypeFace(TypefaceStyle.Normal);
			modifiedDate.SetTextColor(Colors.DefaultTextColor.ToPlatformColor());


			feedItemThumbnail.DownsampleWidth = Context.Resources.GetDimension(Resource.Dimension.ChannelFeedItemThumbnailSize);
			feedItemThumbnail.DownsampleHeight = Context.Resources.GetDimension(Resource.Dimension.ChannelFeedItemThumbnailSize);
			feedItemThumbnail.LoadingPlaceholderImagePath = "res:feeditemplaceholder104.png";
			feedItemThumbnail.ErrorPlaceholderImagePath = "res:feeditemplaceholder104.png";

			// Replaces any background set in the layout with a solid fill of the theme's warn
			// colour.
			playableMediaMinuteBadgeBackground.Background = new ColorDrawable(Colors.AppWarnColor.ToPlatformColor());

			playabledMediaDuration.TextSize = (float)AppFontSizes.S;
			playabledMediaDuration.SetCustomTypeFace(TypefaceStyle.Normal);

			title.TextSize = (float)AppFontSizes.S;
			// Bold is applied to the current typeface and is also passed to the custom typeface
			// call.
			title.SetTypeface(title.Typeface, TypefaceStyle.Bold);
			title.SetCustomTypeFace(TypefaceStyle.Bold);
			title.SetTextColor(Colors.DefaultTextColor.ToPlatformColor());

			authorName.TextSize = (float)AppFontSizes.S;
			authorName.SetTypeface(title.Typeface, TypefaceStyle.Italic);
			authorName.SetTextColor(Colors.AppGrayColor.ToPlatformColor());
			authorName.SetCustomTypeFace(TypefaceStyle.Italic);

			bookmarkBagde.Drawable.SetColorFilterSrcAtop(Colors.AppSecondaryColor.ToPlatformColor(), true);
		}
	}
}
