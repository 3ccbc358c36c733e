// Stand-in for the remaining AndroidX pieces the app uses: ConstraintLayout/ConstraintSet (constraints
// are recorded, sizes applied to layout params, no layout), CardView, SwipeRefreshLayout,
// NestedScrollView, ContextCompat, ShareCompat and FileProvider.
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace AndroidX.ConstraintLayout.Widget
{
    [Register("androidx/constraintlayout/widget/ConstraintLayout")]
    public class ConstraintLayout : ViewGroup
    {
        public ConstraintLayout(Context context) : base(context) { }
        public ConstraintLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public ConstraintLayout(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) { }
        protected ConstraintLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams() => new LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
        public override ViewGroup.LayoutParams GenerateLayoutParams(IAttributeSet attrs) => new LayoutParams(Context, attrs);
        protected override ViewGroup.LayoutParams GenerateLayoutParams(ViewGroup.LayoutParams p) => new LayoutParams(p);
        protected override bool CheckLayoutParams(ViewGroup.LayoutParams p) => p is LayoutParams;

        [Register("androidx/constraintlayout/widget/ConstraintLayout$LayoutParams")]
        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
            public LayoutParams(ViewGroup.LayoutParams source) : base(source)
            {
                // Only DimensionRatio is copied from another ConstraintLayout.LayoutParams; the
                // real copy constructor carries every constraint field.
                if (source is LayoutParams c) DimensionRatio = c.DimensionRatio;
            }
            public LayoutParams(Context c, IAttributeSet attrs) : base(c, attrs) { DimensionRatio = XmlAttributeSet.Get(attrs, "layout_constraintDimensionRatio"); }
            public string DimensionRatio { get; set; }
        }
    }

    /// <summary>Records constraints per view id; ApplyTo copies constrained sizes to the children's layout params.</summary>
    [Register("androidx/constraintlayout/widget/ConstraintSet")]
    public class ConstraintSet : Java.Lang.Object
    {
        public const int ParentId = 0;
        public const int Left = 1, Right = 2, Top = 3, Bottom = 4, Baseline = 5, Start = 6, End = 7;
        public const int MatchConstraint = 0, WrapContent = -2;
        public const int MatchConstraintSpread = 0, MatchConstraintWrap = 1, MatchConstraintPercent = 2;
        public const int Horizontal = 0, Vertical = 1;

        sealed class Constraint
        {
            public int? Width, Height, DefaultWidth, DefaultHeight;
            public string DimensionRatio;
            public ViewStates? Visibility;
            public readonly Dictionary<int, (int TargetId, int TargetSide, int Margin)> Connections = new Dictionary<int, (int, int, int)>();
        }

        readonly Dictionary<int, Constraint> _constraints = new Dictionary<int, Constraint>();

        Constraint Get(int id) => _constraints.TryGetValue(id, out var c) ? c : _constraints[id] = new Constraint();

        /// <summary>
        /// Only widths and heights are taken; the real Clone copies each child's full constraint
        /// layout params and throws when a child has no id.
        /// </summary>
        public void Clone(ConstraintLayout layout)
        {
            _constraints.Clear();
            for (int i = 0; i < layout.ChildCount; i++)
            {
                var child = layout.GetChildAt(i);
                var c = Get(child.Id);
                if (child.LayoutParameters != null) { c.Width = child.LayoutParameters.Width; c.Height = child.LayoutParameters.Height; }
            }
        }

        public void Connect(int startId, int startSide, int endId, int endSide) => Connect(startId, startSide, endId, endSide, 0);
        public void Connect(int startId, int startSide, int endId, int endSide, int margin) => Get(startId).Connections[startSide] = (endId, endSide, margin);
        public void ConstrainWidth(int viewId, int width) => Get(viewId).Width = width;
        public void ConstrainHeight(int viewId, int height) => Get(viewId).Height = height;
        public void ConstrainDefaultWidth(int viewId, int width) => Get(viewId).DefaultWidth = width;
        public void ConstrainDefaultHeight(int viewId, int height) => Get(viewId).DefaultHeight = height;
        public void SetDimensionRatio(int viewId, string ratio) => Get(viewId).DimensionRatio = ratio;

        /// <summary>
        /// Connections, margins and default sizes are recorded but never applied here, unlike the
        /// real ApplyTo, which writes them into each child's layout params.
        /// </summary>
        public void ApplyTo(ConstraintLayout layout)
        {
            for (int i = 0; i < layout.ChildCount; i++)
            {
                var child = layout.GetChildAt(i);
                if (!_constraints.TryGetValue(child.Id, out var c)) continue;
                var lp = child.LayoutParameters as ConstraintLayout.LayoutParams ?? new ConstraintLayout.LayoutParams(child.LayoutParameters ?? new ViewGroup.LayoutParams(-2, -2));
                if (c.Width.HasValue) lp.Width = c.Width.Value;
                if (c.Height.HasValue) lp.Height = c.Height.Value;
                if (c.DimensionRatio != null) lp.DimensionRatio = c.DimensionRatio;
                child.LayoutParameters = lp;
                if (c.Visibility.HasValue) child.Visibility = c.Visibility.Value;
            }
        }
    }
}

namespace AndroidX.CardView.Widget
{
    [Register("androidx/cardview/widget/CardView")]
    public class CardView : FrameLayout
    {
        public CardView(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }
}

namespace AndroidX.SwipeRefreshLayout.Widget
{
    /// <summary>Pull-to-refresh: <see cref="PerformRefresh"/> acts as the user's pull.</summary>
    [Register("androidx/swiperefreshlayout/widget/SwipeRefreshLayout")]
    public class SwipeRefreshLayout : ViewGroup
    {
        public SwipeRefreshLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public event EventHandler Refresh;
        public virtual bool Refreshing { get; set; }

        public void PerformRefresh()
        {
            if (!Enabled) return;
            Refreshing = true;
            Refresh?.Invoke(this, EventArgs.Empty);
        }
    }
}

namespace AndroidX.Core.Widget
{
    [Register("androidx/core/widget/NestedScrollView")]
    public class NestedScrollView : FrameLayout
    {
        public NestedScrollView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public int ScrollX { get; private set; }
        public int ScrollY { get; private set; }
        /// <summary>
        /// Only negative values are clamped; the real NestedScrollView also caps scrolling at the
        /// content's size and animates SmoothScrollTo instead of jumping.
        /// </summary>
        public void ScrollTo(int x, int y) { ScrollX = Math.Max(0, x); ScrollY = Math.Max(0, y); }
        public void SmoothScrollTo(int x, int y) => ScrollTo(x, y);
    }
}

namespace AndroidX.Core.Content
{
    public static class ContextCompat
    {
        public static Drawable GetDrawable(Context context, int id) => context.GetDrawable(id);
        public static ColorStateList GetColorStateList(Context context, int id) => context.GetColorStateList(id);
    }

    /// <summary>Hands out content:// uris for files: content://authority/root/absolute/path.</summary>
    [Register("androidx/core/content/FileProvider")]
    public class FileProvider : ContentProvider
    {
        public FileProvider() { }

        /// <summary>
        /// Every file maps to a fixed root segment plus its absolute path; the real FileProvider
        /// resolves the paths declared in its meta-data, throws for a file outside them and encodes
        /// the path.
        /// </summary>
        public static Android.Net.Uri GetUriForFile(Context context, string authority, Java.IO.File file) =>
            Android.Net.Uri.Parse($"content://{authority}/root{file.AbsolutePath}");
    }
}

namespace AndroidX.Core.Content.Resources
{
    public static class ResourcesCompat
    {
    }
}

namespace AndroidX.Core.Graphics
{
    public static class ColorUtils
    {
    }
}

namespace AndroidX.Core.App
{
    public static class ShareCompat
    {
        /// <summary>Builds an ACTION_SEND intent and starts it through a chooser.</summary>
        [Register("androidx/core/app/ShareCompat$IntentBuilder")]
        public class IntentBuilder : Java.Lang.Object
        {
            readonly Activity _activity;
            readonly Intent _intent = new Intent(Intent.ActionSend);
            string _chooserTitle;

            IntentBuilder(Activity activity) { _activity = activity; }
            public static IntentBuilder From(Activity launchingActivity) => new IntentBuilder(launchingActivity);
            public IntentBuilder SetType(string mimeType) { _intent.SetType(mimeType); return this; }
            public IntentBuilder SetText(string text) { _intent.PutExtra(Intent.ExtraText, text); return this; }
            public IntentBuilder SetSubject(string subject) { _intent.PutExtra(Intent.ExtraSubject, subject); return this; }
            public IntentBuilder SetChooserTitle(string title) { _chooserTitle = title; return this; }
            public Intent Intent => _intent;
            public Intent CreateChooserIntent() => Intent.CreateChooser(_intent, _chooserTitle);
            public void StartChooser() => _activity.StartActivity(CreateChooserIntent());
        }
    }
}
