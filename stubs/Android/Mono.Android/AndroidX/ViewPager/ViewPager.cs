// Stand-in for AndroidX ViewPager/PagerAdapter and the fragment pager adapters: the pager asks its
// adapter for the pages around the current one (OffscreenPageLimit) and raises PageSelected when
// the current page changes; nothing is laid out.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace AndroidX.ViewPager.Widget
{
    [Register("androidx/viewpager/widget/PagerAdapter")]
    public abstract class PagerAdapter : Java.Lang.Object
    {
        public const int PositionUnchanged = -1;
        public const int PositionNone = -2;
        internal event EventHandler DataSetChanged;

        protected PagerAdapter() { }
        protected PagerAdapter(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public abstract int Count { get; }
        public abstract bool IsViewFromObject(View view, Java.Lang.Object @object);
        /// <summary>
        /// Throws .NET NotSupportedException here, as does DestroyItem, whereas the real
        /// PagerAdapter throws Java's UnsupportedOperationException with these messages.
        /// </summary>
        public virtual Java.Lang.Object InstantiateItem(ViewGroup container, int position) => throw new NotSupportedException("Required method instantiateItem was not overridden");
        public virtual void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object) => throw new NotSupportedException("Required method destroyItem was not overridden");
        public virtual void SetPrimaryItem(ViewGroup container, int position, Java.Lang.Object @object) { }
        public virtual void StartUpdate(ViewGroup container) { }
        public virtual void FinishUpdate(ViewGroup container) { }
        public virtual int GetItemPosition(Java.Lang.Object @object) => PositionUnchanged;
        public virtual void NotifyDataSetChanged() => DataSetChanged?.Invoke(this, EventArgs.Empty);
    }

    [Register("androidx/viewpager/widget/ViewPager")]
    public class ViewPager : ViewGroup
    {
        readonly List<(int Position, Java.Lang.Object Object)> _items = new List<(int, Java.Lang.Object)>();
        readonly List<IOnPageChangeListener> _listeners = new List<IOnPageChangeListener>();
        PagerAdapter _adapter;
        int _currentItem, _offscreenPageLimit = 1;
        Java.Lang.Object _primary;

        public ViewPager(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public event EventHandler<PageSelectedEventArgs> PageSelected;
        /// <summary>
        /// Never raised here, and its arguments carry no state; the real pager reports dragging,
        /// settling and idle.
        /// </summary>
        public event EventHandler<PageScrollStateChangedEventArgs> PageScrollStateChanged;

        public PagerAdapter Adapter
        {
            get => _adapter;
            set
            {
                if (_adapter != null)
                {
                    _adapter.DataSetChanged -= Adapter_DataSetChanged;
                    _adapter.StartUpdate(this);
                    foreach (var (position, obj) in _items) _adapter.DestroyItem(this, position, obj);
                    _adapter.FinishUpdate(this);
                    _items.Clear();
                    _primary = null;
                }
                _adapter = value;
                _currentItem = 0;
                if (_adapter != null)
                {
                    _adapter.DataSetChanged += Adapter_DataSetChanged;
                    // Pages are created at once here, while a real ViewPager that has not yet been
                    // laid out defers populating until its first layout.
                    Populate();
                }
            }
        }

        public int CurrentItem
        {
            get => _currentItem;
            set => SetCurrentItem(value, true);
        }

        public int OffscreenPageLimit
        {
            get => _offscreenPageLimit;
            set
            {
                _offscreenPageLimit = Math.Max(1, value);
                Populate();
            }
        }

        /// <summary>The view of the page that is currently shown, or null.</summary>
        public View CurrentPageView
        {
            get
            {
                if (_adapter == null || _primary == null) return null;
                for (int i = 0; i < ChildCount; i++)
                    if (_adapter.IsViewFromObject(GetChildAt(i), _primary)) return GetChildAt(i);
                return null;
            }
        }

        public void SetCurrentItem(int item, bool smoothScroll)
        {
            if (_adapter == null || _adapter.Count <= 0) return;
            item = Math.Max(0, Math.Min(_adapter.Count - 1, item));
            var changed = item != _currentItem;
            _currentItem = item;
            Populate();
            if (!changed) return;
            PageSelected?.Invoke(this, new PageSelectedEventArgs(item));
            foreach (var l in _listeners.ToArray()) l.OnPageSelected(item);
        }

        void Adapter_DataSetChanged(object sender, EventArgs e)
        {
            _adapter.StartUpdate(this);
            for (int i = _items.Count - 1; i >= 0; i--)
            {
                var (position, obj) = _items[i];
                // When GetItemPosition moves the current page, the current item stays at its old
                // index here; the real pager follows the page to its new position.
                var newPosition = _adapter.GetItemPosition(obj);
                if (newPosition == PagerAdapter.PositionUnchanged) continue;
                _items.RemoveAt(i);
                if (newPosition == PagerAdapter.PositionNone)
                {
                    _adapter.DestroyItem(this, position, obj);
                    if (obj == _primary) _primary = null;
                }
                else
                    _items.Add((newPosition, obj));
            }
            _adapter.FinishUpdate(this);
            if (_currentItem >= _adapter.Count) _currentItem = Math.Max(0, _adapter.Count - 1);
            Populate();
        }

        void Populate()
        {
            if (_adapter == null) return;
            var count = _adapter.Count;
            _adapter.StartUpdate(this);
            var first = Math.Max(0, _currentItem - _offscreenPageLimit);
            var last = Math.Min(count - 1, _currentItem + _offscreenPageLimit);
            for (int i = _items.Count - 1; i >= 0; i--)
            {
                var (position, obj) = _items[i];
                if (position >= first && position <= last) continue;
                _items.RemoveAt(i);
                _adapter.DestroyItem(this, position, obj);
            }
            for (int position = first; position <= last; position++)
                if (!_items.Any(it => it.Position == position))
                    _items.Add((position, _adapter.InstantiateItem(this, position)));
            var current = _items.FirstOrDefault(it => it.Position == _currentItem).Object;
            _primary = current;
            if (current != null) _adapter.SetPrimaryItem(this, _currentItem, current);
            _adapter.FinishUpdate(this);
        }

        [Register("androidx/viewpager/widget/ViewPager$OnPageChangeListener", DoNotGenerateAcw = true)]
        public interface IOnPageChangeListener
        {
            /// <summary>
            /// The real listener also declares OnPageScrolled and OnPageScrollStateChanged.
            /// </summary>
            void OnPageSelected(int position);
        }

        public class PageSelectedEventArgs : EventArgs
        {
            public PageSelectedEventArgs(int position) { Position = position; }
            public int Position { get; }
        }

        public class PageScrollStateChangedEventArgs : EventArgs
        {
        }
    }
}

namespace AndroidX.Fragment.App
{
    /// <summary>Pages are fragments added to the pager (by its id) through the given manager.</summary>
    [Register("androidx/fragment/app/FragmentStatePagerAdapter")]
    public abstract class FragmentStatePagerAdapter : AndroidX.ViewPager.Widget.PagerAdapter
    {
        public const int BehaviorSetUserVisibleHint = 0, BehaviorResumeOnlyCurrentFragment = 1;
        readonly FragmentManager _manager;
        FragmentTransaction _transaction;
        Fragment _primary;

        protected FragmentStatePagerAdapter(FragmentManager fm) : this(fm, BehaviorSetUserVisibleHint) { }
        /// <summary>
        /// The behavior is ignored, so visibility always goes through menu visibility and
        /// UserVisibleHint; the real adapter with BehaviorResumeOnlyCurrentFragment caps the
        /// fragments' lifecycle instead.
        /// </summary>
        protected FragmentStatePagerAdapter(FragmentManager fm, int behavior) { _manager = fm; }
        protected FragmentStatePagerAdapter(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public abstract Fragment GetItem(int position);

        public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
        {
            // GetItem runs for every page and no saved state is restored; the real adapter reuses
            // a fragment it still holds and restores the state it saved when the page was
            // destroyed.
            var fragment = GetItem(position);
            if (container.Id == -1) throw new Java.Lang.IllegalStateException($"ViewPager with adapter {this} requires a view id");
            fragment.SetMenuVisibility(false);
            fragment.UserVisibleHint = false;
            (_transaction ??= _manager.BeginTransaction()).Add(container.Id, fragment);
            return fragment;
        }

        public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object)
        {
            if (@object is Fragment f) (_transaction ??= _manager.BeginTransaction()).Remove(f);
            if (@object == _primary) _primary = null;
        }

        public override void SetPrimaryItem(ViewGroup container, int position, Java.Lang.Object @object)
        {
            var fragment = @object as Fragment;
            if (fragment == _primary) return;
            if (_primary != null)
            {
                _primary.SetMenuVisibility(false);
                _primary.UserVisibleHint = false;
            }
            if (fragment != null)
            {
                fragment.SetMenuVisibility(true);
                fragment.UserVisibleHint = true;
            }
            _primary = fragment;
        }

        public override void FinishUpdate(ViewGroup container)
        {
            var t = _transaction;
            _transaction = null;
            t?.CommitNowAllowingStateLoss();
        }

        public override bool IsViewFromObject(View view, Java.Lang.Object @object) => (@object as Fragment)?.View == view;
    }
}
