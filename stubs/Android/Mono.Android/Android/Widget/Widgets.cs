// Stand-in for the other android.widget views and layouts: ImageView/ImageButton, ProgressBar,
// LinearLayout, FrameLayout, RelativeLayout, ScrollView, PopupWindow, MediaController,
// RemoteViews, AdapterView. They keep their state; layouts do not measure or place children.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public enum Orientation { Horizontal = 0, Vertical = 1 }

    [Flags]
    public enum ShowDividers { None = 0, Beginning = 1, Middle = 2, End = 4 }

    public enum LayoutRules
    {
        LeftOf = 0, RightOf = 1, Above = 2, Below = 3, AlignBaseline = 4, AlignLeft = 5, AlignTop = 6,
        AlignRight = 7, AlignBottom = 8, AlignParentLeft = 9, AlignParentTop = 10, AlignParentRight = 11,
        AlignParentBottom = 12, CenterInParent = 13, CenterHorizontal = 14, CenterVertical = 15,
        StartOf = 16, EndOf = 17, AlignStart = 18, AlignEnd = 19, AlignParentStart = 20, AlignParentEnd = 21,
    }

    [Register("android/widget/ImageView")]
    public class ImageView : View
    {
        public ImageView(Context context) : base(context) { }
        public ImageView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public ImageView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected ImageView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        internal override void ReadAttributes(IAttributeSet attrs)
        {
            base.ReadAttributes(attrs);
            var src = XmlAttributeSet.Get(attrs, "src");
            if (src != null && src.StartsWith("@")) SetImageResource(ResourceIdRegistry.ResolveReference(src, attrs));
        }

        public virtual Drawable Drawable { get; private set; }
        public virtual void SetImageDrawable(Drawable drawable) => Drawable = drawable;
        /// <summary>
        /// Keeps only the resource id in a plain Drawable, while Android's ImageView loads the
        /// drawable from resources.
        /// </summary>
        public virtual void SetImageResource(int resId) => Drawable = resId == 0 ? null : new Drawable { ResourceId = resId };
        public virtual void SetImageBitmap(Bitmap bm) => Drawable = bm == null ? null : new BitmapDrawable(bm);
        ScaleType _scaleType = ScaleType.FitCenter;
        public void SetScaleType(ScaleType scaleType) => _scaleType = scaleType;
        public bool AdjustViewBounds { get; private set; }
        public void SetAdjustViewBounds(bool adjustViewBounds) => AdjustViewBounds = adjustViewBounds;
        public ColorStateList ImageTintList { get; set; }
        public PorterDuff.Mode ImageTintMode { get; set; }

        /// <summary>
        /// Only three scale types exist here, while Android also defines Matrix, FitXy, FitStart,
        /// FitEnd and CenterInside.
        /// </summary>
        [Register("android/widget/ImageView$ScaleType")]
        public sealed class ScaleType : Java.Lang.Object
        {
            ScaleType(string name) { Name = name; }
            public string Name { get; }
            public override string ToString() => Name;
            public static ScaleType Center { get; } = new ScaleType("CENTER");
            public static ScaleType CenterCrop { get; } = new ScaleType("CENTER_CROP");
            public static ScaleType FitCenter { get; } = new ScaleType("FIT_CENTER");
        }
    }

    [Register("android/widget/ImageButton")]
    public class ImageButton : ImageView
    {
        public ImageButton(Context context) : base(context) { Clickable = true; Focusable = true; }
        public ImageButton(Context context, IAttributeSet attrs) : base(context, attrs) { Clickable = true; Focusable = true; }
    }

    [Register("android/widget/ProgressBar")]
    public class ProgressBar : View
    {
        int _progress;
        public ProgressBar(Context context) : base(context) { }
        public ProgressBar(Context context, IAttributeSet attrs) : base(context, attrs) { }

        internal override void ReadAttributes(IAttributeSet attrs)
        {
            base.ReadAttributes(attrs);
            var indeterminate = XmlAttributeSet.Get(attrs, "indeterminate");
            if (indeterminate != null) Indeterminate = indeterminate == "true";
            if (int.TryParse(XmlAttributeSet.Get(attrs, "max"), out var max)) Max = max;
            if (int.TryParse(XmlAttributeSet.Get(attrs, "progress"), out var progress)) Progress = progress;
        }

        /// <summary>
        /// An indeterminate bar still takes the value here, while Android ignores progress set
        /// while the bar is indeterminate.
        /// </summary>
        public virtual int Progress { get => _progress; set => _progress = Math.Max(Min, Math.Min(Max, value)); }
        /// <summary>
        /// The animate flag is ignored and the value is set at once, while Android animates the
        /// change when it is true.
        /// </summary>
        public void SetProgress(int progress, bool animate) => Progress = progress;
        /// <summary>
        /// Setting Max leaves Progress unchanged here, while Android lowers the progress when the
        /// new maximum is below it.
        /// </summary>
        public int Max { get; set; } = 100;
        public int Min { get; set; }
        public bool Indeterminate { get; set; } = true;
        public ColorStateList ProgressTintList { get; set; }
        public ColorStateList IndeterminateTintList { get; set; }
        public PorterDuff.Mode IndeterminateTintMode { get; set; }
    }

    [Register("android/widget/LinearLayout")]
    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context) { }
        public LinearLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public LinearLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        public LinearLayout(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) { }
        protected LinearLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        internal override void ReadAttributes(IAttributeSet attrs)
        {
            base.ReadAttributes(attrs);
            if (XmlAttributeSet.Get(attrs, "orientation") == "vertical") Orientation = Orientation.Vertical;
        }

        public Orientation Orientation { get; set; } = Orientation.Horizontal;
        public GravityFlags Gravity { get; private set; }
        public void SetGravity(GravityFlags gravity) => Gravity = gravity;
        public ShowDividers ShowDividers { get; set; }
        public Drawable DividerDrawable { get; private set; }
        public void SetDividerDrawable(Drawable divider) => DividerDrawable = divider;

        protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams() =>
            Orientation == Orientation.Horizontal
                ? new LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent)
                : new LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
        public override ViewGroup.LayoutParams GenerateLayoutParams(IAttributeSet attrs) => new LayoutParams(Context, attrs);
        protected override ViewGroup.LayoutParams GenerateLayoutParams(ViewGroup.LayoutParams p) => new LayoutParams(p);
        protected override bool CheckLayoutParams(ViewGroup.LayoutParams p) => p is LayoutParams;

        [Register("android/widget/LinearLayout$LayoutParams")]
        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
            public LayoutParams(int width, int height, float weight) : base(width, height) { Weight = weight; }
            public LayoutParams(ViewGroup.LayoutParams source) : base(source)
            {
                if (source is LayoutParams l) { Weight = l.Weight; Gravity = l.Gravity; }
            }
            public LayoutParams(Context c, IAttributeSet attrs) : base(c, attrs)
            {
                if (float.TryParse(XmlAttributeSet.Get(attrs, "layout_weight"), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var w)) Weight = w;
            }
            public float Weight { get; set; }
            public GravityFlags Gravity { get; set; } = (GravityFlags)(-1);
        }
    }

    [Register("android/widget/FrameLayout")]
    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context) { }
        public FrameLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public FrameLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected FrameLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams() => new LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
        public override ViewGroup.LayoutParams GenerateLayoutParams(IAttributeSet attrs) => new LayoutParams(Context, attrs);
        protected override ViewGroup.LayoutParams GenerateLayoutParams(ViewGroup.LayoutParams p) => new LayoutParams(p);
        protected override bool CheckLayoutParams(ViewGroup.LayoutParams p) => p is LayoutParams;

        [Register("android/widget/FrameLayout$LayoutParams")]
        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
            public LayoutParams(ViewGroup.LayoutParams source) : base(source)
            {
                if (source is LayoutParams l) Gravity = l.Gravity;
            }
            /// <summary>
            /// Reads no layout_gravity from the attributes, so Gravity stays -1, unlike Android,
            /// which reads it from XML.
            /// </summary>
            public LayoutParams(Context c, IAttributeSet attrs) : base(c, attrs) { }
            public GravityFlags Gravity { get; set; } = (GravityFlags)(-1);
        }
    }

    [Register("android/widget/RelativeLayout")]
    public class RelativeLayout : ViewGroup
    {
        public RelativeLayout(Context context) : base(context) { }
        public RelativeLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public RelativeLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected RelativeLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams() => new LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
        public override ViewGroup.LayoutParams GenerateLayoutParams(IAttributeSet attrs) => new LayoutParams(Context, attrs);
        protected override ViewGroup.LayoutParams GenerateLayoutParams(ViewGroup.LayoutParams p) => new LayoutParams(p);
        protected override bool CheckLayoutParams(ViewGroup.LayoutParams p) => p is LayoutParams;

        [Register("android/widget/RelativeLayout$LayoutParams")]
        public new class LayoutParams : MarginLayoutParams
        {
            readonly int[] _rules = new int[22];
            public LayoutParams(int width, int height) : base(width, height) { }
            public LayoutParams(ViewGroup.LayoutParams source) : base(source)
            {
                if (source is LayoutParams l) Array.Copy(l._rules, _rules, _rules.Length);
            }
            /// <summary>
            /// Reads no layout rules such as layout_below from the attributes, unlike Android,
            /// which fills them from XML, so only AddRule sets them here.
            /// </summary>
            public LayoutParams(Context c, IAttributeSet attrs) : base(c, attrs) { }

            public void AddRule(LayoutRules verb) => _rules[(int)verb] = -1;
            public void AddRule(LayoutRules verb, int subject) => _rules[(int)verb] = subject;
        }
    }

    [Register("android/widget/ScrollView")]
    public class ScrollView : FrameLayout
    {
        public ScrollView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public int ScrollX { get; private set; }
        public int ScrollY { get; private set; }
        /// <summary>
        /// Clamps only at 0 from below, while Android also limits the scroll to the child's size;
        /// the Smooth variants below jump at once instead of animating.
        /// </summary>
        public void ScrollTo(int x, int y) { ScrollX = Math.Max(0, x); ScrollY = Math.Max(0, y); }
        public void ScrollBy(int x, int y) => ScrollTo(ScrollX + x, ScrollY + y);
        public void SmoothScrollTo(int x, int y) => ScrollTo(x, y);
        public void SmoothScrollBy(int dx, int dy) => ScrollBy(dx, dy);

        /// <summary>Moves the rectangle from the descendant's coordinates into this view's, summing child offsets.</summary>
        public void OffsetDescendantRectToMyCoords(View descendant, Rect rect)
        {
            // The scroll offsets of the views along the way are not subtracted here, and a view
            // that is not a descendant just walks to the root, where Android throws
            // IllegalArgumentException.
            for (var v = descendant; v != null && v != this; v = v.Parent as View)
                rect.Offset(v.Left, v.Top);
        }
    }

    /// <summary>A popup: while shown it is listed in <see cref="ShowingPopups"/> with its content view,
    /// which is then attached to the popup's window.</summary>
    [Register("android/widget/PopupWindow")]
    public class PopupWindow : Java.Lang.Object
    {
        static readonly List<PopupWindow> _showing = new List<PopupWindow>();

        public PopupWindow(Context context) { Context = context; }
        public PopupWindow(Context context, IAttributeSet attrs) { Context = context; }
        protected PopupWindow(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public static IReadOnlyList<PopupWindow> ShowingPopups { get { lock (_showing) return _showing.ToList(); } }

        public Context Context { get; }
        public View ContentView { get; set; }
        public View Anchor { get; private set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public bool Focusable { get; set; }
        public Drawable Background { get; private set; }
        public bool IsShowing { get; private set; }
        public event EventHandler DismissEvent;

        public void ShowAsDropDown(View anchor) => ShowAsDropDown(anchor, 0, 0);
        /// <summary>
        /// The offsets are ignored, and the popup is only recorded as showing rather than placed
        /// below the anchor as Android does.
        /// </summary>
        public void ShowAsDropDown(View anchor, int xoff, int yoff) { Anchor = anchor; Show(); }
        void Show()
        {
            if (IsShowing) return;
            IsShowing = true;
            lock (_showing) _showing.Add(this);
            ContentView?.SetWindowRoot(true);
        }
        public virtual void Dismiss()
        {
            if (!IsShowing) return;
            IsShowing = false;
            lock (_showing) _showing.Remove(this);
            ContentView?.SetWindowRoot(false);
            DismissEvent?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>Media controls: Show/Hide toggle IsShowing; the player control is kept.</summary>
    [Register("android/widget/MediaController")]
    public class MediaController : FrameLayout
    {
        public MediaController(Context context) : base(context) { }
        public MediaController(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected MediaController(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public bool IsShowing { get; private set; }
        public IMediaPlayerControl MediaPlayer { get; private set; }
        public View AnchorView { get; private set; }
        public virtual void SetMediaPlayer(IMediaPlayerControl player) => MediaPlayer = player;
        public virtual void SetAnchorView(View view) => AnchorView = view;
        /// <summary>
        /// The controls stay showing until Hide, while Android's Show hides them again after a
        /// default timeout of about three seconds.
        /// </summary>
        public virtual void Show() => IsShowing = true;
        public virtual void Hide() => IsShowing = false;

        [Register("android/widget/MediaController$MediaPlayerControl", DoNotGenerateAcw = true)]
        public interface IMediaPlayerControl
        {
            int AudioSessionId { get; }
            int BufferPercentage { get; }
            int CurrentPosition { get; }
            int Duration { get; }
            bool IsPlaying { get; }
            bool CanPause();
            bool CanSeekBackward();
            bool CanSeekForward();
            void Pause();
            void SeekTo(int pos);
            void Start();
        }
    }

    /// <summary>Notification layouts of the binding part; values set are kept by view id.</summary>
    [Register("android/widget/RemoteViews")]
    public class RemoteViews : Java.Lang.Object
    {
    }

    [Register("android/widget/AdapterView")]
    public abstract class AdapterView : ViewGroup
    {
        protected AdapterView(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }
}
