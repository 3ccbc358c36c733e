// Stand-in for Android's android.view.View (Mono.Android binding): a plain object that keeps its
// state (id, tag, visibility, enabled, alpha, layout params, parent, focus, listeners) and is told
// when it is attached to a window or detached from it. Nothing is drawn.
using System;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;

namespace Android.Views
{
    public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }

    public interface IViewParent
    {
        IViewParent Parent { get; }
    }

    [Register("android/view/View")]
    public partial class View : Java.Lang.Object
    {
        static int _nextGeneratedId = 1;
        ViewStates _visibility = ViewStates.Visible;
        bool _enabled = true;
        bool _focused, _windowRoot;
        IOnClickListener _clickListener;

        public View(Context context) { Context = context; }
        public View(Context context, IAttributeSet attrs) : this(context, attrs, 0) { }
        public View(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs, defStyleAttr, 0) { }
        public View(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes)
        {
            Context = context;
            if (attrs != null)
                ReadAttributes(attrs);
        }
        protected View(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        /// <summary>Applies the layout XML attributes this view understands; subclasses add theirs.</summary>
        internal virtual void ReadAttributes(IAttributeSet attrs)
        {
            var id = attrs.IdAttribute;
            if (!string.IsNullOrEmpty(id))
                Id = ResourceIdRegistry.ResolveReference(id, attrs);
            var visibility = XmlAttributeSet.Get(attrs, "visibility");
            if (visibility != null)
                Visibility = visibility == "gone" ? ViewStates.Gone : visibility == "invisible" ? ViewStates.Invisible : ViewStates.Visible;
            var enabled = XmlAttributeSet.Get(attrs, "enabled");
            if (enabled != null)
                Enabled = enabled != "false";
            var tag = XmlAttributeSet.Get(attrs, "tag");
            if (tag != null)
                Tag = new Java.Lang.String(tag);
            var alpha = XmlAttributeSet.Get(attrs, "alpha");
            if (alpha != null && float.TryParse(alpha, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var a))
                Alpha = a;
            var description = XmlAttributeSet.Get(attrs, "contentDescription");
            if (description != null)
                ContentDescription = description;
            var background = XmlAttributeSet.Get(attrs, "background");
            if (background != null && background.StartsWith("#"))
                Background = new ColorDrawable(Color.ParseColor(background));
            var clickable = XmlAttributeSet.Get(attrs, "clickable");
            if (clickable != null)
                Clickable = clickable == "true";
        }

        public Context Context { get; private set; }
        public virtual Android.Content.Res.Resources Resources => Context?.Resources;

        public virtual int Id { get; set; } = -1;
        public virtual Java.Lang.Object Tag { get; set; }

        public virtual ViewStates Visibility
        {
            get => _visibility;
            set
            {
                if (_visibility == value) return;
                _visibility = value;
                OnVisibilityChanged(this, value);
            }
        }
        protected virtual void OnVisibilityChanged(View changedView, ViewStates visibility) { }

        public virtual bool Enabled
        {
            get => _enabled;
            set => _enabled = value;
        }
        public virtual bool Clickable { get; set; }
        public virtual bool Focusable { get; set; }
        public virtual bool FocusableInTouchMode { get; set; }
        public virtual bool Selected { get; set; }

        public virtual float Alpha { get; set; } = 1f;
        public virtual float ScaleX { get; set; } = 1f;
        public virtual float ScaleY { get; set; } = 1f;
        public virtual float Elevation { get; set; }
        public virtual bool ClipToOutline { get; set; }
        public Android.Animation.StateListAnimator StateListAnimator { get; set; }
        public Java.Lang.ICharSequence ContentDescriptionFormatted { get; set; }
        public string ContentDescription
        {
            get => ContentDescriptionFormatted?.ToString();
            set => ContentDescriptionFormatted = value == null ? null : new Java.Lang.String(value);
        }

        public virtual Drawable Background { get; set; }
        public void SetBackgroundColor(Color color) => Background = new ColorDrawable(color);

        public virtual ViewGroup.LayoutParams LayoutParameters { get; set; }
        public IViewParent Parent { get; internal set; }
        public View RootView
        {
            get
            {
                var v = this;
                while (v.Parent is View p) v = p;
                return v;
            }
        }

        // Layout: no layout pass runs, so sizes stay as last set by Layout/Measure.
        public int Left { get; private set; }
        public int Top { get; private set; }
        public int Right { get; private set; }
        public int Bottom { get; private set; }
        public int Width => Right - Left;
        public int Height => Bottom - Top;
        public int MinimumWidth { get; private set; }
        public int MinimumHeight { get; private set; }
        public void SetMinimumWidth(int w) => MinimumWidth = w;
        public void SetMinimumHeight(int h) => MinimumHeight = h;
        public int PaddingLeft { get; private set; }
        public int PaddingTop { get; private set; }
        public int PaddingRight { get; private set; }
        public int PaddingBottom { get; private set; }
        public virtual void SetPadding(int left, int top, int right, int bottom)
        {
            PaddingLeft = left; PaddingTop = top; PaddingRight = right; PaddingBottom = bottom;
        }

        protected virtual void OnSizeChanged(int w, int h, int oldw, int oldh) { }
        /// <summary>
        /// This stub has no scrolling, so the rectangle always starts at 0,0; Android offsets it by
        /// the view's scroll position.
        /// </summary>
        public void GetDrawingRect(Rect outRect) => outRect.Set(0, 0, Width, Height);
        /// <summary>
        /// Empty in this stub, so nothing is redrawn; Android schedules a redraw of the view.
        /// </summary>
        public virtual void Invalidate() { }
        /// <summary>
        /// Empty in this stub, so no measure or layout pass follows; Android schedules one up the
        /// parent chain.
        /// </summary>
        public virtual void RequestLayout() { }

        /// <summary>Called by LayoutInflater once all children of this view were inflated.</summary>
        protected internal virtual void OnFinishInflate() { }
        protected internal virtual void OnAttachedToWindow() { }
        protected internal virtual void OnDetachedFromWindow() { }

        /// <summary>Makes this view the root of a window (a window's decor, a shown popup's content)
        /// or stops it being one: it and its descendants are attached to or detached from the window.</summary>
        internal void SetWindowRoot(bool root)
        {
            if (_windowRoot == root) return;
            _windowRoot = root;
            if (root) DispatchAttachedToWindow(); else DispatchDetachedFromWindow();
        }
        internal virtual void DispatchAttachedToWindow() => OnAttachedToWindow();
        internal virtual void DispatchDetachedFromWindow() => OnDetachedFromWindow();

        /// <summary>
        /// The counter starts at 1 and is incremented before use, so the first id is 0x00100002 and
        /// later ones count up from there. Android hands out ids starting at 1 and wraps them below
        /// 0x00FFFFFF.
        /// </summary>
        public static int GenerateViewId() => System.Threading.Interlocked.Increment(ref _nextGeneratedId) + 0x00100000;

        // Finding views
        public T FindViewById<T>(int id) where T : View => FindViewById(id) as T;
        public View FindViewById(int id) => id == -1 ? null : FindViewTraversal(v => v.Id == id);
        public View FindViewWithTag(Java.Lang.Object tag) =>
            tag == null ? null : FindViewTraversal(v => v.Tag != null && (v.Tag.Equals(tag) || v.Tag.ToString() == tag.ToString()));
        internal virtual View FindViewTraversal(Func<View, bool> match) => match(this) ? this : null;

        // Focus
        public bool IsFocused => _focused;
        public virtual bool HasFocus => _focused;
        public event EventHandler<FocusChangeEventArgs> FocusChange;
        public IOnFocusChangeListener OnFocusChangeListener { get; set; }
        public virtual bool RequestFocus()
        {
            if (Visibility != ViewStates.Visible) return false;
            if (!Focusable && !FocusableInTouchMode) return RequestChildFocus();
            if (_focused) return true;
            RootView.FindFocus()?.ClearFocus();
            SetFocused(true);
            return true;
        }
        internal virtual bool RequestChildFocus() => false;
        public virtual void ClearFocus()
        {
            if (_focused) SetFocused(false);
        }
        void SetFocused(bool focused)
        {
            _focused = focused;
            OnFocusChanged(focused, FocusSearchDirection.Forward, null);
            FocusChange?.Invoke(this, new FocusChangeEventArgs(focused));
            OnFocusChangeListener?.OnFocusChange(this, focused);
        }
        protected virtual void OnFocusChanged(bool gainFocus, FocusSearchDirection direction, Rect previouslyFocusedRect) { }
        public View FindFocus() => FindViewTraversal(v => v._focused);

        /// <summary>
        /// This stub always gives null, even while the view is attached; Android gives the attached
        /// window's token.
        /// </summary>
        public Android.OS.IBinder WindowToken => null;
        public bool IsAttachedToWindow => RootView._windowRoot;

        // Posting to the UI thread
        public bool Post(Action action) => new Android.OS.Handler(Android.OS.Looper.MainLooper).Post(action);
        public bool PostDelayed(Action action, long delayMillis) => new Android.OS.Handler(Android.OS.Looper.MainLooper).PostDelayed(action, delayMillis);

        public ViewPropertyAnimator Animate() => new ViewPropertyAnimator(this);

        // Click, long click and touch
        public event EventHandler Click;
        public event EventHandler<LongClickEventArgs> LongClick;
        public event EventHandler<TouchEventArgs> Touch;

        public void SetOnClickListener(IOnClickListener l)
        {
            _clickListener = l;
            if (l != null) Clickable = true;
        }
        public bool HasOnClickListeners => _clickListener != null || Click != null;

        /// <summary>Raises the click listeners as a tap would; returns false when nothing listens.</summary>
        public virtual bool PerformClick()
        {
            var handled = false;
            if (_clickListener != null) { _clickListener.OnClick(this); handled = true; }
            if (Click != null) { Click(this, EventArgs.Empty); handled = true; }
            return handled;
        }

        public interface IOnClickListener { void OnClick(View v); }
        public interface IOnFocusChangeListener { void OnFocusChange(View v, bool hasFocus); }

        public class LongClickEventArgs : EventArgs
        {
            public bool Handled { get; set; }
        }
        public class TouchEventArgs : EventArgs
        {
            public MotionEvent Event { get; }
        }
        public class FocusChangeEventArgs : EventArgs
        {
            public FocusChangeEventArgs(bool hasFocus) { HasFocus = hasFocus; }
            public bool HasFocus { get; }
        }
    }

    public enum FocusSearchDirection { Backward = 1, Forward = 2, Left = 17, Up = 33, Right = 66, Down = 130 }
}
