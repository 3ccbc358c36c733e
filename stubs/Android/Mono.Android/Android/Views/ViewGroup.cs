// Stand-in for Android's android.view.ViewGroup and its LayoutParams: keeps an ordered child list
// (a child added to or removed from an attached group is attached or detached); no measuring or drawing.
using System;
using System.Collections.Generic;
using System.Globalization;
using Android.Content;
using Android.Runtime;
using Android.Util;

namespace Android.Views
{
    [Register("android/view/ViewGroup")]
    public partial class ViewGroup : View, IViewParent
    {
        readonly List<View> _children = new List<View>();

        public ViewGroup(Context context) : base(context) { }
        public ViewGroup(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public ViewGroup(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        public ViewGroup(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) { }
        protected ViewGroup(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public virtual int ChildCount => _children.Count;
        public virtual View GetChildAt(int index) => index >= 0 && index < _children.Count ? _children[index] : null;

        public virtual void AddView(View child) => AddView(child, -1);
        public virtual void AddView(View child, int index) =>
            AddView(child, index, child.LayoutParameters ?? GenerateDefaultLayoutParams());
        public virtual void AddView(View child, LayoutParams @params) => AddView(child, -1, @params);
        public virtual void AddView(View child, int index, LayoutParams @params)
        {
            if (child == null) throw new ArgumentNullException(nameof(child));
            if (child.Parent != null)
                throw new Java.Lang.IllegalStateException("The specified child already has a parent. You must call removeView() on the child's parent first.");
            if (@params != null && !CheckLayoutParams(@params))
                @params = GenerateLayoutParams(@params);
            child.LayoutParameters = @params;
            if (index < 0 || index > _children.Count) _children.Add(child);
            else _children.Insert(index, child);
            child.Parent = this;
            OnViewAdded(child);
            if (IsAttachedToWindow) child.DispatchAttachedToWindow();
        }

        public virtual void RemoveView(View view)
        {
            var index = _children.IndexOf(view);
            if (index >= 0) RemoveViewAt(index);
        }
        public virtual void RemoveViewInLayout(View view) => RemoveView(view);
        public virtual void RemoveViewAt(int index)
        {
            var child = _children[index];
            if (child.IsFocused || child.FindFocus() != null) child.FindFocus()?.ClearFocus();
            _children.RemoveAt(index);
            if (IsAttachedToWindow) child.DispatchDetachedFromWindow();
            child.Parent = null;
            OnViewRemoved(child);
        }
        public virtual void RemoveAllViews()
        {
            for (int i = _children.Count - 1; i >= 0; i--) RemoveViewAt(i);
        }
        public virtual void OnViewAdded(View child) { }
        public virtual void OnViewRemoved(View child) { }

        protected virtual LayoutParams GenerateDefaultLayoutParams() => new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);
        /// <summary>
        /// This stub builds MarginLayoutParams, so margin attributes are read. Android's ViewGroup
        /// builds plain LayoutParams here, and only subclasses read margins.
        /// </summary>
        public virtual LayoutParams GenerateLayoutParams(IAttributeSet attrs) => new MarginLayoutParams(Context, attrs);
        protected virtual LayoutParams GenerateLayoutParams(LayoutParams p) => p;
        protected virtual bool CheckLayoutParams(LayoutParams p) => p != null;

        internal override View FindViewTraversal(Func<View, bool> match)
        {
            if (match(this)) return this;
            for (int i = 0; i < ChildCount; i++)
            {
                var found = GetChildAt(i)?.FindViewTraversal(match);
                if (found != null) return found;
            }
            return null;
        }

        internal override void DispatchAttachedToWindow()
        {
            base.DispatchAttachedToWindow();
            foreach (var child in _children.ToArray()) child.DispatchAttachedToWindow();
        }

        internal override void DispatchDetachedFromWindow()
        {
            foreach (var child in _children.ToArray()) child.DispatchDetachedFromWindow();
            base.DispatchDetachedFromWindow();
        }

        internal override bool RequestChildFocus()
        {
            for (int i = 0; i < ChildCount; i++)
                if (GetChildAt(i).RequestFocus()) return true;
            return false;
        }

        public override bool HasFocus => base.HasFocus || FindFocus() != null;

        [Register("android/view/ViewGroup$LayoutParams")]
        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            public const int WrapContent = -2;

            public LayoutParams(int width, int height) { Width = width; Height = height; }
            public LayoutParams(LayoutParams source) { Width = source.Width; Height = source.Height; }
            public LayoutParams(Context c, IAttributeSet attrs)
            {
                Width = ParseSize(XmlAttributeSet.Get(attrs, "layout_width"));
                Height = ParseSize(XmlAttributeSet.Get(attrs, "layout_height"));
            }

            public int Width { get; set; }
            public int Height { get; set; }

            internal static int ParseSize(string value)
            {
                // A missing size becomes WrapContent in this stub; Android throws when a layout
                // gives no layout_width or layout_height.
                if (value == null) return WrapContent;
                if (value == "match_parent" || value == "fill_parent") return MatchParent;
                if (value == "wrap_content") return WrapContent;
                return ParseDimension(value);
            }

            /// <summary>Parses "16dp", "12sp", "3px" or a number; density is taken as 1.</summary>
            internal static int ParseDimension(string value)
            {
                if (string.IsNullOrEmpty(value)) return 0;
                var number = value.TrimEnd('d', 'i', 'p', 's', 'x', 't', 'm');
                return float.TryParse(number, NumberStyles.Float, CultureInfo.InvariantCulture, out var f) ? (int)f : 0;
            }
        }

        [Register("android/view/ViewGroup$MarginLayoutParams")]
        public class MarginLayoutParams : LayoutParams
        {
            public MarginLayoutParams(int width, int height) : base(width, height) { }
            public MarginLayoutParams(LayoutParams source) : base(source)
            {
                if (source is MarginLayoutParams m) SetMargins(m.LeftMargin, m.TopMargin, m.RightMargin, m.BottomMargin);
            }
            public MarginLayoutParams(Context c, IAttributeSet attrs) : base(c, attrs)
            {
                var all = XmlAttributeSet.Get(attrs, "layout_margin");
                int m = all != null ? ParseDimension(all) : 0;
                // In this stub a side attribute overrides layout_margin, and Start and End always
                // map to left and right. In Android, layout_margin, when present, wins over every
                // per-side attribute.
                LeftMargin = Dim(attrs, "layout_marginLeft", "layout_marginStart", m);
                RightMargin = Dim(attrs, "layout_marginRight", "layout_marginEnd", m);
                TopMargin = Dim(attrs, "layout_marginTop", null, m);
                BottomMargin = Dim(attrs, "layout_marginBottom", null, m);
            }

            static int Dim(IAttributeSet attrs, string name, string alt, int fallback)
            {
                var v = XmlAttributeSet.Get(attrs, name) ?? (alt != null ? XmlAttributeSet.Get(attrs, alt) : null);
                return v != null ? ParseDimension(v) : fallback;
            }

            public int LeftMargin { get; set; }
            public int TopMargin { get; set; }
            public int RightMargin { get; set; }
            public int BottomMargin { get; set; }
            public void SetMargins(int left, int top, int right, int bottom)
            {
                LeftMargin = left; TopMargin = top; RightMargin = right; BottomMargin = bottom;
            }
        }
    }

}
