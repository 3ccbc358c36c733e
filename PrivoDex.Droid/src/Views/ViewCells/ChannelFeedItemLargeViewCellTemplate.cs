/*
 * Builds a large channel feed card in code as a ConstraintLayout. The card has a bold title, an
 * author line, a row with a channel icon, channel name and published date, a preview thumbnail
 * with an optional play overlay and duration label, and a right-aligned row of badges. The
 * layout-building constructors first set the binding context and color theme. InitializeLayout
 * then creates the children, applies their constraints, hides the optional parts and binds the
 * public properties to a ChannelFeedItem through MvvmCross. Each property writes straight into its
 * child view and skips the write when the value is unchanged, and Dispose releases the child
 * wrappers only once.
 */
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.ConstraintLayout.Widget;
using AndroidX.Core.Content;
using Java.Lang;
using PrivoDex.Controls.Droid.Extensions;
using PrivoDex.Core.ApiLib;
using PrivoDex.Core.ApiLib.Models.ValueObjects;
using PrivoDex.Core.ApiLib.Utilities;
using PrivoDex.Droid.Views.Renderers;
using MvvmCross;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Xamarin.Essentials;
namespace PrivoDex.Droid.Views.ViewCells
{
    /// <summary>
    /// Exposes the class to Java under this name, so the Android runtime and layout inflation can
    /// create it by that name.
    /// </summary>
    [Register("privodex.droid.views.viewcells.ChannelFeedItemLargeViewCellTemplate")]
    public class ChannelFeedItemLargeViewCellTemplate: ConstraintLayout, IMvxBindingContextOwner
    {
        #region Fields
        /// <summary>
        /// Ratio string passed unchanged to ConstraintSet.SetDimensionRatio for the thumbnail, for
        /// example "H,1:1"; it comes from the styled attribute or the string constructor and must
        /// be set before InitializeLayout runs.
        /// </summary>
        string _previewThumbnailAspectRatio;
        TextView _itemTitleTextView;
        TextView _authorTextView;
        TextView _channelTitleTextView;
        TextView _publishedDateTextView;
        TextView _playableMediaDurationTextView;
        FFImageLoading.Cross.MvxCachedImageView _channelIconImageView;
        FFImageLoading.Cross.MvxCachedImageView _previewThumbnailImageView;
        RelativeLayout _playableMediaOverlayView;
        View _badgeStackView;
        ChannelFeedItemStateBadgeView _stateBadgeView;
        ImageView _bookmarkBadgeImageView;
        OfflineContentBadgeView _offlineBadgeView;
        CommentBadgeView _commentBadgeView;
        LikeBadgeView _likeBadgeView;
        /// <summary>
        /// Backing state for HasPlayableMedia and IsBookmarked. InitializeLayout keeps these in
        /// step with the Visibility of the views they control.
        /// </summary>
        bool _hasPlayableMedia;
        bool _isBookmarked;
        /// <summary>
        /// Set on the first Dispose call so later calls return at once instead of disposing
        /// already-nulled children.
        /// </summary>
        bool _disposed;
        #endregion
        #region Properties
        /// <summary>
        /// Recomputed on every read: 30 dp converted to pixels and truncated by the int cast, so a
        /// conversion result of 78.75 becomes 78. The same value sizes the icon's layout params,
        /// its downsampling and its constraint.
        /// </summary>
        int ChannelIconSize => (int) ContextExtensions.ConvertDpToPx(Context, 30);
        /// <summary>
        /// Resolved once in the constructors. Every Add method reads its colors from here, so it
        /// must be assigned before InitializeLayout.
        /// </summary>
        protected IAppColorTheme AppColorTheme { get; }
        #endregion
        #region Constructors
        public ChannelFeedItemLargeViewCellTemplate (Context context) : this (context, null) { }
        public ChannelFeedItemLargeViewCellTemplate (Context context, IAttributeSet attrs) : this(context, attrs, 0) { }
        public ChannelFeedItemLargeViewCellTemplate (Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs, defStyleAttr, 0) { }
        /// <summary>
        /// Inflation path: reads the thumbnail ratio from the styled attribute, then builds the
        /// same layout as the code-only constructor.
        /// </summary>
        public ChannelFeedItemLargeViewCellTemplate (Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes)
            : base (context, attrs, defStyleAttr, defStyleRes)
        {
            TypedArray a = context.ObtainStyledAttributes (attrs, Resource.Styleable.ChannelFeedItemLargeViewCellTemplate);
            try
            {
                // A missing attribute yields null from GetString, which falls back to "H,1:1", a
                // square thumbnail.
                _previewThumbnailAspectRatio = a.GetString(Resource.Styleable.ChannelFeedItemLargeViewCellTemplate_PreviewThumbnailAspectRatio)!
                    ?? "H,1:1";
             }finally
            {
                // The TypedArray is recycled in finally, so it is returned even if reading the
                // attribute throws.
                a.Recycle();
            }
            // Must be set before InitializeLayout, because AddBadgeStackView casts it to
            // IMvxAndroidBindingContext to inflate the badges and SetBindings builds its binding
            // set on it.
            BindingContext = MvxAndroidBindingContextHelpers.Current();
            AppColorTheme = Mvx.IoCProvider.Resolve<IAppConfigManager>().RemoteConfig.Colors;
            InitializeLayout();
        }
        /// <summary>
        /// Code-only constructor for callers that pass the thumbnail ratio directly, for example
        /// "H,16:9", instead of through XML attributes.
        /// </summary>
        public ChannelFeedItemLargeViewCellTemplate (string previewThumbnailAspectRatio, Context context)
            : base (context)
        {
            _previewThumbnailAspectRatio = previewThumbnailAspectRatio;
            BindingContext = MvxAndroidBindingContextHelpers.Current();
            AppColorTheme = Mvx.IoCProvider.Resolve<IAppConfigManager>().RemoteConfig.Colors;
            InitializeLayout();
        }
        /// <summary>
        /// Runtime handle constructor. It runs neither InitializeLayout nor the binding setup, so
        /// on this path every child field stays null and BindingContext is unset.
        /// </summary>
        protected ChannelFeedItemLargeViewCellTemplate (System.IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer)
            : base (javaReference, transfer) { }
        #endregion
        #region Properties
        /// <summary>
        /// Current MvvmCross context of this view. Its DataContext is the ChannelFeedItem that
        /// SetBindings reads from.
        /// </summary>
        public IMvxBindingContext BindingContext { get; set; }
        /// <summary>
        /// Bound to the item's Title. As with the other text properties, the setter returns early
        /// when the new text equals the current text, so repeated binding updates do not rewrite
        /// the view.
        /// </summary>
        public string ItemTitle
        {
            get => _itemTitleTextView.Text;
            set
            {
                if (_itemTitleTextView.Text == value)
                {
                    return;
                }
                _itemTitleTextView.Text = value;
            }
        }
        public string Author
        {
            get => _authorTextView.Text;
            set
            {
                if (_authorTextView.Text == value)
                {
                    return;
                }
                _authorTextView.Text = value;
            }
        }
        /// <summary>
        /// Bound through a converter to the item's ChannelIconUrl. An equal path is not reassigned
        /// to the cached image view.
        /// </summary>
        public string ChannelIconImagePath
        {
            get => _channelIconImageView.ImagePath;
            set
            {
                if (_channelIconImageView.ImagePath == value)
                {
                    return;
                }
                _channelIconImageView.ImagePath = value;
            }
        }
        public string ChannelTitle
        {
            get => _channelTitleTextView.Text;
            set
            {
                if (_channelTitleTextView.Text == value)
                {
                    return;
                }
                _channelTitleTextView.Text = value;
            }
        }
        public string PublishedDate
        {
            get => _publishedDateTextView.Text;
            set
            {
                if (_publishedDateTextView.Text == value)
                {
                    return;
                }
                _publishedDateTextView.Text = value;
            }
        }
        /// <summary>
        /// Bound through a converter to ThumbnailUrl. Unchanged paths are not reassigned to the
        /// image view.
        /// </summary>
        public string PreviewThumbnailImagePath
        {
            get => _previewThumbnailImageView.ImagePath;
            set
            {
                if (_previewThumbnailImageView.ImagePath == value)
                {
                    return;
                }
                _previewThumbnailImageView.ImagePath = value;
            }
        }
        /// <summary>
        /// Shows or hides the whole play overlay on the thumbnail. Gone, rather than Invisible,
        /// also removes it from layout.
        /// </summary>
        public bool HasPlayableMedia
        {
            get => _hasPlayableMedia;
            set
            {
                if (_hasPlayableMedia == value)
                {
                    return;
                }
                _hasPlayableMedia = value;
                _playableMediaOverlayView.Visibility = _hasPlayableMedia ? ViewStates.Visible: ViewStates.Gone;
            }
        }
        public string PlayableMediaDuration
        {
            get => _playableMediaDurationTextView.Text;
            set
            {
                if (_playableMediaDurationTextView.Text == value)
                {
                    return;
                }
                _playableMediaDurationTextView.Text = value;
            }
        }
        /// <summary>
        /// Shows or hides the bookmark icon in the badge row. Because it uses Gone, the
        /// neighbouring badges close the gap.
        /// </summary>
        public bool IsBookmarked
        {
            get => _isBookmarked;
            set
            {
                if (_isBookmarked == value)
                {
                    return;
                }
                _isBookmarked = value;
                _bookmarkBadgeImageView.Visibility = _isBookmarked ? ViewStates.Visible : ViewStates.Gone;
            }
        }
        #endregion
        #region Methods
        protected override void Dispose (bool disposing)
        {
            // A second call returns here, so child views are never disposed twice.
            if (_disposed)
            {
                return;
            }
            _disposed = true;
            // Child wrappers are only released when disposing from managed code. Each field is
            // nulled after disposal, so any later property access fails fast instead of reaching a
            // disposed object.
            if (disposing)
            {
                _itemTitleTextView.Dispose ();
                _itemTitleTextView = null;
                _authorTextView.Dispose ();
                _authorTextView = null;
                _channelIconImageView.Dispose ();
                _channelIconImageView = null;
                _channelTitleTextView.Dispose ();
                _channelTitleTextView = null;
                _publishedDateTextView.Dispose ();
                _publishedDateTextView = null;
                _previewThumbnailImageView.Dispose ();
                _previewThumbnailImageView = null;
                _playableMediaOverlayView.Dispose ();
                _playableMediaOverlayView = null;
                _playableMediaDurationTextView.Dispose ();
                _playableMediaDurationTextView = null;
                _badgeStackView.Dispose();
                _badgeStackView = null;
                _stateBadgeView.Dispose();
                _stateBadgeView = null;
                _bookmarkBadgeImageView.Dispose();
                _bookmarkBadgeImageView = null;
                _offlineBadgeView.Dispose();
                _offlineBadgeView = null;
                _commentBadgeView.Dispose();
                _commentBadgeView = null;
                _likeBadgeView.Dispose();
                _likeBadgeView = null;
            }
            // Base disposal runs on the first call whether or not disposing is true.
            base.Dispose (disposing);
        }
        /// <summary>
        /// Runs once per layout-building constructor. Every child must exist and have an Id before
        /// ApplyConstraints references it, and the views must exist before SetBindings pushes
        /// values into them.
        /// </summary>
        void InitializeLayout()
        {
            AddItemTitleTextView();
            AddAuthorTextView();
            AddChannelIconImageView();
            AddChannelTitleTextView();
            AddPublishedDateTextView();
            AddPreviewThumbnailImageView();
            AddPlayableMediaOverlayView();
            AddBadgeStackView();
            // Called only after all Add methods, since the constraint set refers to the Ids of
            // every constrained child.
            ApplyConstraints();
            // The setters skip equal values and the fields default to false. Without setting the
            // views to Gone here, a bound false would be ignored and the overlay and bookmark icon
            // would stay visible.
            _hasPlayableMedia = false;
            _playableMediaOverlayView.Visibility = ViewStates.Gone;
            _isBookmarked = false;
            _bookmarkBadgeImageView.Visibility = ViewStates.Gone;
            // Bindings are applied last, so the first bound values replace the placeholder texts
            // set during creation.
            SetBindings();
        }
        void AddItemTitleTextView()
        {
            // Full width and wrap height, Ellipsized at the end. The placeholder text is replaced
            // once bindings apply.
            _itemTitleTextView = new TextView(Context)
            {
                Id = View.GenerateViewId(),
                Text = "ItemTitleTextView",
                TextSize = (float) AppFontSizes.L,
                Ellipsize = global::Android.Text.TextUtils.TruncateAt.End,
                LayoutParameters = new ConstraintLayout.LayoutParams(-1, -2),
            };
            // At most three lines; longer titles end in an ellipsis.
            _itemTitleTextView.SetMaxLines(3);
            // Bold is applied to the current typeface first, and SetCustomTypeFace then receives
            // that bold style through Typeface.Style. The same sequence is used for every text
            // view here.
            _itemTitleTextView.SetTypeface(_itemTitleTextView.Typeface, TypefaceStyle.Bold);
            _itemTitleTextView.SetTextColor(AppColorTheme.DefaultTextColor.ToPlatformColor());
            _itemTitleTextView.SetCustomTypeFace(_itemTitleTextView.Typeface.Style);
            AddView(_itemTitleTextView);
        }
        void AddAuthorTextView()
        {
            // One italic gray line beneath the title, bound through the "ByAuthor" converter.
            _authorTextView = new TextView(Context)
            {
                Id = View.GenerateViewId(),
                Text = "AuthorTextView",
                TextSize = (float) AppFontSizes.S,
                Ellipsize = global::Android.Text.TextUtils.TruncateAt.End,
                LayoutParameters = new ConstraintLayout.LayoutParams(-1, -2),
            };
            _authorTextView.SetSingleLine(true);
            _authorTextView.SetTypeface(_authorTextView.Typeface, TypefaceStyle.Italic);
            _authorTextView.SetTextColor(AppColorTheme.AppGrayColor.ToPlatformColor());
            _authorTextView.SetCustomTypeFace(_authorTextView.Typeface.Style);
            AddView(_authorTextView);
        }
        void AddChannelIconImageView()
        {
            // Icon downsampled to its displayed pixel size. The same placeholder is shown while
            // loading and on error.
            _channelIconImageView = new FFImageLoading.Cross.MvxCachedImageView(Context)
            {
                Id = View.GenerateViewId(),
                DownsampleWidth = ChannelIconSize,
                DownsampleHeight = ChannelIconSize,
                LoadingPlaceholderImagePath = "res:defaultchannelicon104.png",
                ErrorPlaceholderImagePath = "res:defaultchannelicon104.png",
                LayoutParameters = new ConstraintLayout.LayoutParams(ChannelIconSize, ChannelIconSize),
            };
            // CenterCrop fills the square icon bounds, cropping non-square images.
            _channelIconImageView.SetAdjustViewBounds(true);
            _channelIconImageView.SetScaleType(ImageView.ScaleType.CenterCrop);
            AddView(_channelIconImageView);
        }
        void AddChannelTitleTextView()
        {
            // A width of 0 lets the constraints size it, so the channel name takes the space
            // between the icon and the date and ellipsizes when the space is too narrow.
            _channelTitleTextView = new TextView(Context)
            {
                Id = View.GenerateViewId(),
                Text = "ChannelTitleTextView",
                TextSize = (float) AppFontSizes.S,
                Ellipsize = global::Android.Text.TextUtils.TruncateAt.End,
                Gravity = GravityFlags.CenterVertical,
                LayoutParameters = new ConstraintLayout.LayoutParams(0, -2),
            };
            _channelTitleTextView.SetSingleLine(true);
            _channelTitleTextView.SetTypeface(_channelTitleTextView.Typeface, TypefaceStyle.Normal);
            _channelTitleTextView.SetTextColor(AppColorTheme.DefaultTextColor.ToPlatformColor());
            _channelTitleTextView.SetCustomTypeFace(_channelTitleTextView.Typeface.Style);
            AddView(_channelTitleTextView);
        }
        void AddPublishedDateTextView()
        {
            // Wrap-content width, so the date keeps its natural size and the channel title shrinks
            // instead.
            _publishedDateTextView = new TextView(Context)
            {
                Id = View.GenerateViewId(),
                Text = "PublishedDateTextView",
                TextSize = (float) AppFontSizes.XS,
                Gravity = GravityFlags.CenterVertical,
                LayoutParameters = new ConstraintLayout.LayoutParams(-2, -2),
            };
            _publishedDateTextView.SetSingleLine(true);
            _publishedDateTextView.SetTypeface(_publishedDateTextView.Typeface, TypefaceStyle.Normal);
            _publishedDateTextView.SetTextColor(AppColorTheme.DefaultTextColor.ToPlatformColor());
            _publishedDateTextView.SetCustomTypeFace(_publishedDateTextView.Typeface.Style);
            AddView(_publishedDateTextView);
        }
        void AddPreviewThumbnailImageView()
        {
            // Downsampled to a 1000 dp square. Width is match parent, and the 0 height is resolved
            // from the dimension ratio in ApplyConstraints.
            _previewThumbnailImageView = new FFImageLoading.Cross.MvxCachedImageView(Context)
            {
                Id = View.GenerateViewId(),
                DownsampleWidth = (int) ContextExtensions.ConvertDpToPx(Context, 1000),
                DownsampleHeight = (int) ContextExtensions.ConvertDpToPx(Context, 1000),
                LoadingPlaceholderImagePath = "res:feeditemplaceholder104.png",
                ErrorPlaceholderImagePath = "res:feeditemplaceholder104.png",
                LayoutParameters = new ConstraintLayout.LayoutParams(-1, 0),
            };
            // CenterCrop fills whatever box the ratio produces, cropping images with a different
            // shape.
            _previewThumbnailImageView.SetAdjustViewBounds(true);
            _previewThumbnailImageView.SetScaleType(ImageView.ScaleType.CenterCrop);
            AddView(_previewThumbnailImageView);
        }
        /// <summary>
        /// Builds the overlay container and its two corner elements and assigns both
        /// _playableMediaOverlayView and _playableMediaDurationTextView, which the properties and
        /// Dispose use.
        /// </summary>
        public void AddPlayableMediaOverlayView()
        {
            // Width 0 so constraints stretch it to the thumbnail's width. Wrap height keeps it a
            // bottom strip sized by its tallest child.
            _playableMediaOverlayView = new RelativeLayout(Context)
            {
                Id = View.GenerateViewId(),
                LayoutParameters = new ConstraintLayout.LayoutParams(0, -2),
            };
            AddView(_playableMediaOverlayView);
            // 40 dp square in the warn color, pinned to the overlay's bottom-left corner.
            var playableMediaOverlayViewIconBackgroundView = new RelativeLayout(Context)
            {
                Id = View.GenerateViewId(),
                Background = new ColorDrawable(AppColorTheme.AppWarnColor.ToPlatformColor()),
                LayoutParameters = new RelativeLayout.LayoutParams((int) ContextExtensions.ConvertDpToPx(Context, 40), (int) ContextExtensions.ConvertDpToPx(Context, 40)),
            };
            (playableMediaOverlayViewIconBackgroundView.LayoutParameters as RelativeLayout.LayoutParams)!.AddRule(LayoutRules.AlignParentLeft);
            (playableMediaOverlayViewIconBackgroundView.LayoutParameters as RelativeLayout.LayoutParams)!.AddRule(LayoutRules.AlignParentBottom);
            _playableMediaOverlayView.AddView(playableMediaOverlayViewIconBackgroundView);
            // 20 dp play icon centered inside the 40 dp square, leaving 10 dp on each side.
            var playableMediaOverlayViewIconView = new ImageView(Context)
            {
                Id = View.GenerateViewId(),
                LayoutParameters = new RelativeLayout.LayoutParams((int) ContextExtensions.ConvertDpToPx(Context, 20), (int) ContextExtensions.ConvertDpToPx(Context, 20)),
            };
            (playableMediaOverlayViewIconView.LayoutParameters as RelativeLayout.LayoutParams)!.AddRule(LayoutRules.CenterInParent);
            playableMediaOverlayViewIconView.SetScaleType(ImageView.ScaleType.FitCenter);
            playableMediaOverlayViewIconView.SetImageResource(Resource.Drawable.playablemediaicon20);
            playableMediaOverlayViewIconBackgroundView.AddView(playableMediaOverlayViewIconView);
            // Duration box pinned to the bottom-right corner on black at 70 percent alpha.
            var playableMediaDurationBackgroundView = new RelativeLayout(Context)
            {
                Id = View.GenerateViewId(),
                Background = new ColorDrawable(System.Drawing.Color.Black.MultiplyAlpha(0.7f).ToPlatformColor()),
                LayoutParameters = new RelativeLayout.LayoutParams(-2, -2),
            };
            (playableMediaDurationBackgroundView.LayoutParameters as RelativeLayout.LayoutParams)!.AddRule(LayoutRules.AlignParentRight);
            (playableMediaDurationBackgroundView.LayoutParameters as RelativeLayout.LayoutParams)!.AddRule(LayoutRules.AlignParentBottom);
            // 7 dp horizontal and 4 dp vertical padding around the duration text.
            playableMediaDurationBackgroundView.SetPadding((int) ContextExtensions.ConvertDpToPx(Context, 7), (int) ContextExtensions.ConvertDpToPx(Context, 4), (int) ContextExtensions.ConvertDpToPx(Context, 7), (int) ContextExtensions.ConvertDpToPx(Context, 4));
            _playableMediaOverlayView.AddView(playableMediaDurationBackgroundView);
             // White text for the dark box. "< 1m" shows until the MediaDuration binding supplies
             // a value.
             _playableMediaDurationTextView = new TextView(Context)
             {
                 Id = View.GenerateViewId(),
                 TextSize = (float) AppFontSizes.S,
                 Text = "< 1m",
                 LayoutParameters = new RelativeLayout.LayoutParams(-2, -2),
             };
             _playableMediaDurationTextView.SetTextColor(System.Drawing.Color.White.ToPlatformColor());
             _playableMediaDurationTextView.SetTypeface(_playableMediaDurationTextView.Typeface, TypefaceStyle.Normal);
             _playableMediaDurationTextView.SetCustomTypeFace(_playableMediaDurationTextView.Typeface.Style);
             playableMediaDurationBackgroundView.AddView(_playableMediaDurationTextView);
        }
        void AddBadgeStackView()
        {
            // Horizontal row across the full width. The divider drawable is inserted only between
            // badges, not at either end.
            var badgeStackView = new LinearLayout(Context)
            {
                Id = View.GenerateViewId(),
                Orientation = Orientation.Horizontal,
                ShowDividers = ShowDividers.Middle,
                LayoutParameters = new ConstraintLayout.LayoutParams(-1, -2),
            };
            // Right gravity packs the badges against the right edge, centered vertically.
            badgeStackView.SetGravity(GravityFlags.CenterVertical | GravityFlags.Right);
            badgeStackView.SetDividerDrawable(ContextCompat.GetDrawable(Context, Resource.Drawable.ChannelFeedItemHorizontalSpacing));
            AddView(badgeStackView);
            // Badges are added left to right in this order: state, bookmark, offline, comment,
            // like. The inflated layouts are bound through the current binding context, so they
            // see the same item.
            _stateBadgeView = ((IMvxAndroidBindingContext)BindingContext).BindingInflate(Resource.Layout.ChannelFeedItemStateBadgeView, badgeStackView) as ChannelFeedItemStateBadgeView;
            // Bookmark icon is 15 dp square. It has no Id because no constraint refers to it.
            _bookmarkBadgeImageView = new ImageView(Context)
            {
                LayoutParameters = new LinearLayout.LayoutParams((int) ContextExtensions.ConvertDpToPx(Context, 15), (int) ContextExtensions.ConvertDpToPx(Context, 15)),
            };
            _bookmarkBadgeImageView.SetImageResource(Resource.Drawable.bookmarkiconon15);
            // Tints the bookmark drawable with the secondary theme color.
            _bookmarkBadgeImageView.Drawable.SetColorFilterSrcAtop(AppColorTheme.AppSecondaryColor.ToPlatformColor(), true);
            badgeStackView.AddView(_bookmarkBadgeImageView);
            _offlineBadgeView = ((IMvxAndroidBindingContext)BindingContext).BindingInflate(Resource.Layout.OfflineContentBadgeView, badgeStackView) as OfflineContentBadgeView;
            _commentBadgeView =((IMvxAndroidBindingContext)BindingContext).BindingInflate(Resource.Layout.CommentBadgeView, badgeStackView) as CommentBadgeView;
            _likeBadgeView = ((IMvxAndroidBindingContext)BindingContext).BindingInflate(Resource.Layout.LikeBadgeView, badgeStackView) as LikeBadgeView;
            // Stored only after all badges are added, for use by ApplyConstraints and Dispose.
            _badgeStackView = badgeStackView;
        }
        void ApplyConstraints()
         {
            // Every child is placed in one vertical chain: title, author, icon row, thumbnail,
            // badge row. The outer views have 10 dp horizontal margins.
            var constraintSet = new ConstraintSet();
            // Title starts 10 dp below the parent's top. The badge row ends 10 dp above the
            // parent's bottom, closing the chain.
            constraintSet.Connect(_itemTitleTextView.Id, (int) ConstraintSet.Top, (int) ConstraintSet.ParentId, (int) ConstraintSet.Top, (int) ContextExtensions.ConvertDpToPx(Context, 10));
            // The title's bottom is connected to the author row's top.
            constraintSet.Connect(_itemTitleTextView.Id, (int) ConstraintSet.Bottom, _authorTextView.Id, (int) ConstraintSet.Top);
            constraintSet.Connect(_itemTitleTextView.Id, (int) ConstraintSet.Left, (int) ConstraintSet.ParentId, (int) ConstraintSet.Left, (int) ContextExtensions.ConvertDpToPx(Context, 10));
            constraintSet.Connect(_itemTitleTextView.Id, (int) ConstraintSet.Right, (int) ConstraintSet.ParentId, (int) ConstraintSet.Right, (int) ContextExtensions.ConvertDpToPx(Context, 10));
            constraintSet.ConstrainDefaultWidth(_itemTitleTextView.Id, ConstraintSet.MatchConstraintSpread);
            constraintSet.ConstrainDefaultHeight(_itemTitleTextView.Id, ConstraintSet.MatchConstraintWrap);
            constraintSet.Connect(_authorTextView.Id, (int) ConstraintSet.Top, _itemTitleTextView.Id, (int) ConstraintSet.Bottom);
            constraintSet.Connect(_authorTextView.Id, (int) ConstraintSet.Bottom, _channelIconImageView.Id, (int) ConstraintSet.Top);
            constraintSet.Connect(_authorTextView.Id, (int) ConstraintSet.Left, (int) ConstraintSet.ParentId, (int) ConstraintSet.Left, (int) ContextExtensions.ConvertDpToPx(Context, 10));
            constraintSet.Connect(_authorTextView.Id, (int) ConstraintSet.Right, (int) ConstraintSet.ParentId, (int) ConstraintSet.Right, (int) ContextExtensions.ConvertDpToPx(Context, 10));
            constraintSet.ConstrainDefaultWidth(_authorTextView.Id, ConstraintSet.MatchConstraintSpread);
            constraintSet.ConstrainDefaultHeight(_authorTextView.Id, ConstraintSet.MatchConstraintWrap);
            // The icon row sits 8 dp below the author line and is the anchor for the channel title
            // and date.
            constraintSet.Connect(_channelIconImageView.Id, (int) ConstraintSet.Top, _authorTextView.Id, (int) ConstraintSet.Bottom, (int) ContextExtensions.ConvertDpToPx(Context, 8));
            constraintSet.Connect(_channelIconImageView.Id, (int) ConstraintSet.Bottom, _previewThumbnailImageView.Id, (int) ConstraintSet.Top);
            constraintSet.Connect(_channelIconImageView.Id, (int) ConstraintSet.Left, (int) ConstraintSet.ParentId, (int) ConstraintSet.Left, (int) ContextExtensions.ConvertDpToPx(Context, 10));
            // Links icon, channel title and date left to right, with 8 dp gaps set on the
            // following connections.
            constraintSet.Connect(_channelIconImageView.Id, (int) ConstraintSet.Right, _channelTitleTextView.Id, (int) ConstraintSet.Left);
            constraintSet.ConstrainWidth(_channelIconImageView.Id, ChannelIconSize);
            constraintSet.ConstrainHeight(_channelIconImageView.Id, ChannelIconSize);
            // Top and bottom are tied to the icon, so the channel title is vertically centered on
            // the 30 dp icon row.
            constraintSet.Connect(_channelTitleTextView.Id, (int) ConstraintSet.Top, _channelIconImageView.Id, (int) ConstraintSet.Top);
            constraintSet.Connect(_channelTitleTextView.Id, (int) ConstraintSet.Bottom, _channelIconImageView.Id, (int) ConstraintSet.Bottom);
            constraintSet.Connect(_channelTitleTextView.Id, (int) ConstraintSet.Left, _channelIconImageView.Id, (int) ConstraintSet.Right, (int) ContextExtensions.ConvertDpToPx(Context, 8));
            // The title's right edge meets the date's left edge, so a long channel name is cut
            // before it reaches the date.
            constraintSet.Connect(_channelTitleTextView.Id, (int) ConstraintSet.Right, _publishedDateTextView.Id, (int) ConstraintSet.Left);
            constraintSet.ConstrainDefaultWidth(_channelTitleTextView.Id, ConstraintSet.MatchConstraintSpread);
            constraintSet.ConstrainDefaultHeight(_channelTitleTextView.Id, ConstraintSet.MatchConstraintWrap);
            constraintSet.Connect(_publishedDateTextView.Id, (int) ConstraintSet.Top, _channelIconImageView.Id, (int) ConstraintSet.Top);
            constraintSet.Connect(_publishedDateTextView.Id, (int) ConstraintSet.Bottom, _channelIconImageView.Id, (int) ConstraintSet.Bottom);
            constraintSet.Connect(_publishedDateTextView.Id, (int) ConstraintSet.Left, _channelTitleTextView.Id, (int) ConstraintSet.Right, (int) ContextExtensions.ConvertDpToPx(Context, 8));
            constraintSet.Connect(_publishedDateTextView.Id, (int) ConstraintSet.Right, (int) ConstraintSet.ParentId, (int) ConstraintSet.Right, (int) ContextExtensions.ConvertDpToPx(Context, 10));
            // The date wraps its content and is kept 10 dp from the parent's right edge.
            constraintSet.ConstrainDefaultWidth(_publishedDateTextView.Id, ConstraintSet.MatchConstraintWrap);
            constraintSet.ConstrainDefaultHeight(_publishedDateTextView.Id, ConstraintSet.MatchConstraintWrap);
            // Thumbnail sits 8 dp below the icon row and 10 dp inside each side.
            constraintSet.Connect(_previewThumbnailImageView.Id, (int) ConstraintSet.Top, _channelIconImageView.Id, (int) ConstraintSet.Bottom, (int) ContextExtensions.ConvertDpToPx(Context, 8));
            constraintSet.Connect(_previewThumbnailImageView.Id, (int) ConstraintSet.Bottom, _badgeStackView.Id, (int) ConstraintSet.Top);
            constraintSet.Connect(_previewThumbnailImageView.Id, (int) ConstraintSet.Left, (int) ConstraintSet.ParentId, (int) ConstraintSet.Left, (int) ContextExtensions.ConvertDpToPx(Context, 10));
            constraintSet.Connect(_previewThumbnailImageView.Id, (int) ConstraintSet.Right, (int) ConstraintSet.ParentId, (int) ConstraintSet.Right, (int) ContextExtensions.ConvertDpToPx(Context, 10));
            constraintSet.ConstrainDefaultWidth(_previewThumbnailImageView.Id, ConstraintSet.MatchConstraintSpread);
            constraintSet.ConstrainDefaultHeight(_previewThumbnailImageView.Id, ConstraintSet.MatchConstraintSpread);
            // With a ratio such as "H,16:9" the height follows from the width: a width of 320 px
            // gives a height of 180 px. The default "H,1:1" gives a square.
            constraintSet.SetDimensionRatio(_previewThumbnailImageView.Id, _previewThumbnailAspectRatio);
            // The overlay has no top constraint, so it hugs the thumbnail's bottom edge. Because
            // it is added after the thumbnail, it draws on top of it.
            constraintSet.Connect(_playableMediaOverlayView.Id, (int) ConstraintSet.Left, _previewThumbnailImageView.Id, (int) ConstraintSet.Left);
            constraintSet.Connect(_playableMediaOverlayView.Id, (int) ConstraintSet.Right, _previewThumbnailImageView.Id, (int) ConstraintSet.Right);
            constraintSet.Connect(_playableMediaOverlayView.Id, (int) ConstraintSet.Bottom, _previewThumbnailImageView.Id, (int) ConstraintSet.Bottom);
            constraintSet.ConstrainDefaultWidth(_playableMediaOverlayView.Id, ConstraintSet.MatchConstraintSpread);
            constraintSet.ConstrainDefaultHeight(_playableMediaOverlayView.Id, ConstraintSet.MatchConstraintWrap);
            // The badge row spans the width inside 10 dp margins and sits 8 dp below the
            // thumbnail.
            constraintSet.Connect(_badgeStackView.Id, (int) ConstraintSet.Left, (int) ConstraintSet.ParentId, (int) ConstraintSet.Left, (int) ContextExtensions.ConvertDpToPx(Context, 10));
            constraintSet.Connect(_badgeStackView.Id, (int) ConstraintSet.Right, (int) ConstraintSet.ParentId, (int) ConstraintSet.Right, (int) ContextExtensions.ConvertDpToPx(Context, 10));
            constraintSet.Connect(_badgeStackView.Id, (int) ConstraintSet.Bottom, (int) ConstraintSet.ParentId, (int) ConstraintSet.Bottom, (int) ContextExtensions.ConvertDpToPx(Context, 10));
            constraintSet.Connect(_badgeStackView.Id, (int) ConstraintSet.Top, _previewThumbnailImageView.Id, (int) ConstraintSet.Bottom, (int) ContextExtensions.ConvertDpToPx(Context, 8));
            constraintSet.ConstrainDefaultWidth(_badgeStackView.Id, ConstraintSet.MatchConstraintSpread);
            constraintSet.ConstrainDefaultHeight(_badgeStackView.Id, ConstraintSet.MatchConstraintWrap);
            // Writes all connections and sizes to the children currently attached to this layout.
            constraintSet.ApplyTo(this);
        }
        void SetBindings()
        {
            // Binds each display property to the matching ChannelFeedItem member. Each target
            // setter skips unchanged values.
            var bindingSet = this.CreateBindingSet<ChannelFeedItemLargeViewCellTemplate, Core.Models.ValueObjects.ChannelFeedItem>();
            bindingSet.Bind(this).For(viewCell => viewCell.ItemTitle).To(viewModel => viewModel.Title);
            // Quoted names select MvvmCross value converters applied to the source value before it
            // reaches the property.
            bindingSet.Bind(this).For(viewCell => viewCell.Author).To(viewModel => viewModel.AuthorName).WithConversion("ByAuthor");
            bindingSet.Bind(this).For(viewCell => viewCell.ChannelIconImagePath).To(viewModel => viewModel.ChannelIconUrl).WithConversion("DefaultAuthorAvatar");
            bindingSet.Bind(this).For(viewCell => viewCell.ChannelTitle).To(viewModel => viewModel.ChannelName);
            bindingSet.Bind(this).For(viewCell => viewCell.PublishedDate).To(viewModel => viewModel.Timestamp).WithConversion("PublishedDate");
            bindingSet.Bind(this).For(viewCell => viewCell.PreviewThumbnailImagePath).To(viewModel => viewModel.ThumbnailUrl).WithConversion("DefaultChannelFeedItemThumbnail");
            bindingSet.Bind(this).For(viewCell => viewCell.HasPlayableMedia).To(viewModel => viewModel.HasPlayableMedia);
            bindingSet.Bind(this).For(viewCell => viewCell.PlayableMediaDuration).To(viewModel => viewModel.TotalPlayableMediaDuration).WithConversion("MediaDuration");
            bindingSet.Bind(this).For(viewCell => viewCell.IsBookmarked).To(viewModel => viewModel.IsBookmarked);
            // No binding is active until Apply runs, so the views keep their initial state until
            // then.
            bindingSet.Apply();
        }
        #endregion
    }
}
