// Stand-in for AndroidX RecyclerView: keeps its adapter and, on the layout pass after the adapter
// reports a change (while the list is attached to a window), creates (recycling by view type) and
// binds one holder per item, so every item view is a child.
// Scrolling moves a window of VisibleItemCount items that the layout manager reports as visible.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace AndroidX.RecyclerView.Widget
{
    [Register("androidx/recyclerview/widget/RecyclerView")]
    public class RecyclerView : ViewGroup
    {
        public const int NoPosition = -1;
        public const int ScrollStateIdle = 0, ScrollStateDragging = 1, ScrollStateSettling = 2;

        /// <summary>How many items the stand-in screen shows at once (for visible-position queries).</summary>
        public static int VisibleItemCount { get; set; } = 10;

        Adapter _adapter;
        LayoutManager _layoutManager;
        readonly List<ItemDecoration> _decorations = new List<ItemDecoration>();
        readonly List<OnScrollListener> _scrollListeners = new List<OnScrollListener>();
        readonly List<ViewHolder> _holders = new List<ViewHolder>();
        readonly Observer _observer;
        bool _rebuilding, _dirty, _layoutPending, _rebuildOnAttach;
        int _firstVisible;

        public RecyclerView(Context context, IAttributeSet attrs) : this(context, attrs, 0) { }
        public RecyclerView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { _observer = new Observer(this); }
        protected RecyclerView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { _observer = new Observer(this); }

        public Adapter GetAdapter() => _adapter;
        public virtual void SetAdapter(Adapter adapter) => SwapAdapter(adapter, true);
        public virtual void SwapAdapter(Adapter adapter, bool removeAndRecycleExistingViews)
        {
            if (_adapter == adapter) return;
            ClearHolders(recycle: _adapter != null);
            if (_adapter != null)
            {
                _adapter.UnregisterAdapterDataObserver(_observer);
                _adapter.OnDetachedFromRecyclerView(this);
            }
            _adapter = adapter;
            if (adapter != null)
            {
                adapter.RegisterAdapterDataObserver(_observer);
                adapter.OnAttachedToRecyclerView(this);
            }
            RequestRebuild();
        }

        /// <summary>As on Android, item views are built on the next layout pass (a post to the UI
        /// loop), not inside the change notification, and only while the list is attached to a
        /// window (else once it is); with no UI loop running, at once.</summary>
        void RequestRebuild()
        {
            if (Android.OS.Looper.MainLooper.LoopThread == null)
            {
                Rebuild();
                return;
            }
            if (_layoutPending) return;
            _layoutPending = true;
            new Android.OS.Handler(Android.OS.Looper.MainLooper).Post(() =>
            {
                _layoutPending = false;
                if (IsAttachedToWindow) Rebuild();
                else _rebuildOnAttach = true;
            });
        }

        protected internal override void OnAttachedToWindow()
        {
            base.OnAttachedToWindow();
            if (!_rebuildOnAttach) return;
            _rebuildOnAttach = false;
            RequestRebuild();
        }

        public LayoutManager GetLayoutManager() => _layoutManager;
        public virtual void SetLayoutManager(LayoutManager layout)
        {
            _layoutManager = layout;
            if (layout != null) layout.RecyclerView = this;
        }

        public void AddItemDecoration(ItemDecoration decor) => _decorations.Add(decor);
        public void RemoveItemDecoration(ItemDecoration decor) => _decorations.Remove(decor);
        public int ItemDecorationCount => _decorations.Count;
        public ItemDecoration GetItemDecorationAt(int index) => _decorations[index];

        public void AddOnScrollListener(OnScrollListener listener) => _scrollListeners.Add(listener);
        public void ClearOnScrollListeners() => _scrollListeners.Clear();

        internal int ItemCount => _adapter?.ItemCount ?? 0;
        /// <summary>
        /// Visible positions come from the fixed VisibleItemCount window, not from laid-out child
        /// views as in AndroidX. For example, with 25 items, a window of 10 and _firstVisible at
        /// 20, FirstVisible is 20 and LastVisible is min(25, 30) - 1 = 24.
        /// </summary>
        internal int FirstVisible => ItemCount == 0 ? NoPosition : Math.Min(_firstVisible, ItemCount - 1);
        internal int LastVisible => ItemCount == 0 ? NoPosition : Math.Min(ItemCount, FirstVisible + VisibleItemCount) - 1;

        /// <summary>Moves the visible window so the item is in it, then reports a scroll.</summary>
        public virtual void ScrollToPosition(int position)
        {
            var count = ItemCount;
            if (count == 0) return;
            var old = _firstVisible;
            position = Math.Max(0, Math.Min(count - 1, position));
            if (position < _firstVisible) _firstVisible = position;
            else if (position > _firstVisible + VisibleItemCount - 1) _firstVisible = position - VisibleItemCount + 1;
            if (old != _firstVisible) DispatchScrolled(0, _firstVisible - old);
        }
        /// <summary>
        /// This jumps at once and works without a layout manager, whereas AndroidX animates the
        /// scroll through the layout manager and does nothing when none is set.
        /// </summary>
        public virtual void SmoothScrollToPosition(int position) => ScrollToPosition(position);

        void DispatchScrolled(int dx, int dy)
        {
            foreach (var l in _scrollListeners.ToArray()) l.OnScrolled(this, dx, dy);
        }

        public ViewHolder GetChildViewHolder(View child) => _holders.FirstOrDefault(h => h.ItemView == child);
        public int GetChildAdapterPosition(View child) => GetChildViewHolder(child)?.AdapterPosition ?? NoPosition;
        public ViewHolder FindViewHolderForAdapterPosition(int position) => _holders.FirstOrDefault(h => h.AdapterPosition == position);

        protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams() => new LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
        public override ViewGroup.LayoutParams GenerateLayoutParams(IAttributeSet attrs) => new LayoutParams(Context, attrs);
        protected override ViewGroup.LayoutParams GenerateLayoutParams(ViewGroup.LayoutParams p) => new LayoutParams(p);
        protected override bool CheckLayoutParams(ViewGroup.LayoutParams p) => p is LayoutParams;

        void ClearHolders(bool recycle)
        {
            foreach (var holder in _holders)
            {
                if (holder.ItemView.Parent == this) RemoveView(holder.ItemView);
                _adapter?.OnViewDetachedFromWindow(holder);
                if (recycle) _adapter?.OnViewRecycled(holder);
                holder.Position = NoPosition;
            }
            _holders.Clear();
        }

        /// <summary>Re-creates the item views: old holders are recycled and reused by view type, then every position is bound.</summary>
        void Rebuild()
        {
            if (_rebuilding) { _dirty = true; return; }
            _rebuilding = true;
            try
            {
                do
                {
                    _dirty = false;
                    var pool = new List<ViewHolder>(_holders);
                    ClearHolders(recycle: true);
                    var count = ItemCount;
                    // Every position gets a bound holder and a child view here, whereas AndroidX
                    // creates and binds only the items the layout manager places on screen, plus a
                    // small cache.
                    for (int position = 0; position < count; position++)
                    {
                        var viewType = _adapter.GetItemViewType(position);
                        var holder = pool.FirstOrDefault(h => h.ItemViewType == viewType && h.IsRecyclable);
                        if (holder != null) pool.Remove(holder);
                        else
                        {
                            holder = _adapter.OnCreateViewHolder(this, viewType);
                            holder.ItemViewType = viewType;
                        }
                        Bind(holder, position);
                        _holders.Add(holder);
                        if (holder.ItemView.Parent is ViewGroup oldParent) oldParent.RemoveView(holder.ItemView);
                        AddView(holder.ItemView);
                        _adapter.OnViewAttachedToWindow(holder);
                    }
                    if (_firstVisible > Math.Max(0, count - 1)) _firstVisible = Math.Max(0, count - 1);
                }
                while (_dirty);
            }
            finally
            {
                _rebuilding = false;
            }
            if (_layoutManager != null) DispatchScrolled(0, 0);
        }

        void Bind(ViewHolder holder, int position)
        {
            holder.Owner = this;
            holder.Position = position;
            holder.ItemId = _adapter.HasStableIds ? _adapter.GetItemId(position) : NoPosition;
            // The payload list is always empty here; AndroidX passes on the payloads given to
            // notifyItemChanged calls that carry a payload when it rebinds a changed item.
            _adapter.OnBindViewHolder(holder, position, new List<Java.Lang.Object>());
        }

        void OnItemsChanged(int start, int count)
        {
            if (_layoutPending) return;
            if (_rebuilding) { _dirty = true; return; }
            for (int p = start; p < start + count; p++)
            {
                var holder = FindViewHolderForAdapterPosition(p);
                if (holder == null || p >= ItemCount || _adapter.GetItemViewType(p) != holder.ItemViewType) { RequestRebuild(); return; }
                Bind(holder, p);
            }
        }

        void OnItemMoved(int from, int to)
        {
            if (_layoutPending) return;
            if (_rebuilding) { _dirty = true; return; }
            if (from < 0 || to < 0 || from >= _holders.Count || to >= _holders.Count) { RequestRebuild(); return; }
            var holder = _holders[from];
            _holders.RemoveAt(from);
            _holders.Insert(to, holder);
            RemoveView(holder.ItemView);
            AddView(holder.ItemView, to);
            for (int i = 0; i < _holders.Count; i++) _holders[i].Position = i;
        }

        sealed class Observer : AdapterDataObserver
        {
            readonly RecyclerView _owner;
            public Observer(RecyclerView owner) { _owner = owner; }
            public override void OnChanged() => _owner.RequestRebuild();
            public override void OnItemRangeChanged(int positionStart, int itemCount) => _owner.OnItemsChanged(positionStart, itemCount);
            public override void OnItemRangeInserted(int positionStart, int itemCount) => _owner.RequestRebuild();
            public override void OnItemRangeRemoved(int positionStart, int itemCount) => _owner.RequestRebuild();
            public override void OnItemRangeMoved(int fromPosition, int toPosition, int itemCount) => _owner.OnItemMoved(fromPosition, toPosition);
        }

        [Register("androidx/recyclerview/widget/RecyclerView$Adapter")]
        public abstract class Adapter : Java.Lang.Object
        {
            readonly List<AdapterDataObserver> _observers = new List<AdapterDataObserver>();
            protected Adapter() { }
            protected Adapter(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

            public abstract int ItemCount { get; }
            public abstract ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType);
            public abstract void OnBindViewHolder(ViewHolder holder, int position);
            public virtual void OnBindViewHolder(ViewHolder holder, int position, IList<Java.Lang.Object> payloads) => OnBindViewHolder(holder, position);
            public virtual int GetItemViewType(int position) => 0;
            public virtual long GetItemId(int position) => NoPosition;
            public bool HasStableIds { get; set; }
            public virtual void OnViewRecycled(Java.Lang.Object holder) { }
            public virtual void OnViewAttachedToWindow(Java.Lang.Object holder) { }
            public virtual void OnViewDetachedFromWindow(Java.Lang.Object holder) { }
            public virtual void OnAttachedToRecyclerView(RecyclerView recyclerView) { }
            public virtual void OnDetachedFromRecyclerView(RecyclerView recyclerView) { }

            public virtual void RegisterAdapterDataObserver(AdapterDataObserver observer) { if (!_observers.Contains(observer)) _observers.Add(observer); }
            public virtual void UnregisterAdapterDataObserver(AdapterDataObserver observer) => _observers.Remove(observer);

            void Notify(Action<AdapterDataObserver> action)
            {
                foreach (var o in _observers.ToArray()) action(o);
            }
            public void NotifyDataSetChanged() => Notify(o => o.OnChanged());
            public void NotifyItemChanged(int position) => Notify(o => o.OnItemRangeChanged(position, 1));
            public void NotifyItemRangeChanged(int positionStart, int itemCount) => Notify(o => o.OnItemRangeChanged(positionStart, itemCount));
            public void NotifyItemRangeInserted(int positionStart, int itemCount) => Notify(o => o.OnItemRangeInserted(positionStart, itemCount));
            public void NotifyItemRangeRemoved(int positionStart, int itemCount) => Notify(o => o.OnItemRangeRemoved(positionStart, itemCount));
            public void NotifyItemMoved(int fromPosition, int toPosition) => Notify(o => o.OnItemRangeMoved(fromPosition, toPosition, 1));
        }

        [Register("androidx/recyclerview/widget/RecyclerView$AdapterDataObserver")]
        public abstract class AdapterDataObserver : Java.Lang.Object
        {
            public virtual void OnChanged() { }
            public virtual void OnItemRangeChanged(int positionStart, int itemCount) { }
            public virtual void OnItemRangeInserted(int positionStart, int itemCount) { }
            public virtual void OnItemRangeRemoved(int positionStart, int itemCount) { }
            public virtual void OnItemRangeMoved(int fromPosition, int toPosition, int itemCount) { }
        }

        [Register("androidx/recyclerview/widget/RecyclerView$ViewHolder")]
        public abstract class ViewHolder : Java.Lang.Object
        {
            protected ViewHolder(View itemView) { ItemView = itemView ?? throw new ArgumentNullException(nameof(itemView)); }

            public View ItemView { get; }
            internal RecyclerView Owner { get; set; }
            internal int Position { get; set; } = NoPosition;
            public int AdapterPosition => Position;
            public int BindingAdapterPosition => Position;
            public long ItemId { get; internal set; } = NoPosition;
            public int ItemViewType { get; internal set; }
            /// <summary>
            /// This stays true here because the stub offers no way to change it; in AndroidX
            /// adapters can change it through setIsRecyclable.
            /// </summary>
            public bool IsRecyclable { get; private set; } = true;
            public override string ToString() => $"ViewHolder{{position={Position} type={ItemViewType}}}";
        }

        [Register("androidx/recyclerview/widget/RecyclerView$LayoutManager")]
        public abstract class LayoutManager : Java.Lang.Object
        {
            protected LayoutManager() { }
            internal RecyclerView RecyclerView { get; set; }
        }

        [Register("androidx/recyclerview/widget/RecyclerView$State")]
        public class State : Java.Lang.Object
        {
        }

        [Register("androidx/recyclerview/widget/RecyclerView$ItemDecoration")]
        public abstract class ItemDecoration : Java.Lang.Object
        {
            protected ItemDecoration() { }
            protected ItemDecoration(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
            public virtual void OnDraw(Canvas c, RecyclerView parent, State state) { }
        }

        [Register("androidx/recyclerview/widget/RecyclerView$OnScrollListener")]
        public abstract class OnScrollListener : Java.Lang.Object
        {
            protected OnScrollListener() { }
            protected OnScrollListener(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
            public virtual void OnScrolled(RecyclerView recyclerView, int dx, int dy) { }
        }

        [Register("androidx/recyclerview/widget/RecyclerView$LayoutParams")]
        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
            public LayoutParams(ViewGroup.LayoutParams source) : base(source) { }
            public LayoutParams(Context c, IAttributeSet attrs) : base(c, attrs) { }
        }
    }

    [Register("androidx/recyclerview/widget/LinearLayoutManager")]
    public class LinearLayoutManager : RecyclerView.LayoutManager
    {
        public const int Horizontal = 0, Vertical = 1;

        public LinearLayoutManager(Context context) : this(context, Vertical, false) { }
        public LinearLayoutManager(Context context, int orientation, bool reverseLayout) { Orientation = orientation; ReverseLayout = reverseLayout; }

        public int Orientation { get; set; }
        /// <summary>
        /// Orientation and ReverseLayout are only stored here, so item order and the visible window
        /// are the same for every value; in AndroidX they set the scroll axis and the layout
        /// direction.
        /// </summary>
        public bool ReverseLayout { get; set; }
        public int FindFirstVisibleItemPosition() => RecyclerView?.FirstVisible ?? RecyclerView.NoPosition;
        public int FindLastVisibleItemPosition() => RecyclerView?.LastVisible ?? RecyclerView.NoPosition;
    }

    [Register("androidx/recyclerview/widget/GridLayoutManager")]
    public class GridLayoutManager : LinearLayoutManager
    {
        public GridLayoutManager(Context context, int spanCount) : base(context) { SpanCount = spanCount; }
        /// <summary>
        /// The span count is only stored here, so visible positions still follow the single
        /// VisibleItemCount window; an AndroidX grid places SpanCount items in each row or column.
        /// </summary>
        public int SpanCount { get; set; }
    }

    [Register("androidx/recyclerview/widget/DividerItemDecoration")]
    public class DividerItemDecoration : RecyclerView.ItemDecoration
    {
        public const int Horizontal = 0, Vertical = 1;
        public DividerItemDecoration(Context context, int orientation) { Orientation = orientation; }
        protected DividerItemDecoration(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public int Orientation { get; set; }
        public Drawable Drawable { get; set; }
    }

    /// <summary>Drag and swipe support; <see cref="Drag"/> and <see cref="Swipe"/> act as a finger would.</summary>
    [Register("androidx/recyclerview/widget/ItemTouchHelper")]
    public class ItemTouchHelper : RecyclerView.ItemDecoration
    {
        public const int Up = 1, Down = 2, Left = 4, Right = 8, Start = 16, End = 32;
        readonly Callback _callback;
        RecyclerView _recyclerView;

        public ItemTouchHelper(Callback callback) { _callback = callback; }
        /// <summary>As on Android, the helper decorates the list it is attached to (so it can be found there).</summary>
        public void AttachToRecyclerView(RecyclerView recyclerView)
        {
            _recyclerView?.RemoveItemDecoration(this);
            _recyclerView = recyclerView;
            recyclerView?.AddItemDecoration(this);
        }

        /// <summary>Drags the item at one position to another as a finger would: passing over each
        /// item on the way, the callback is asked to move it one place; returns false when the
        /// helper allows no drag or a move was refused.</summary>
        public bool Drag(int fromPosition, int toPosition)
        {
            var source = _recyclerView?.FindViewHolderForAdapterPosition(fromPosition);
            if (source == null || _recyclerView.FindViewHolderForAdapterPosition(toPosition) == null || (_callback.GetMovementFlags(_recyclerView, source) >> 16) == 0) return false;
            var moved = true;
            for (int position = fromPosition, step = Math.Sign(toPosition - fromPosition); moved && position != toPosition; position += step)
            {
                var target = _recyclerView.FindViewHolderForAdapterPosition(position + step);
                moved = _callback.OnMove(_recyclerView, source, target);
                if (moved) _callback.OnMoved(_recyclerView, source, position, target, position + step, 0, 0);
            }
            _callback.ClearView(_recyclerView, source);
            return moved;
        }

        [Register("androidx/recyclerview/widget/ItemTouchHelper$Callback")]
        public abstract class Callback : Java.Lang.Object
        {
            protected Callback() { }
            protected Callback(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
            public abstract int GetMovementFlags(RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder);
            public abstract bool OnMove(RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder, RecyclerView.ViewHolder target);
            public abstract void OnSwiped(RecyclerView.ViewHolder viewHolder, int direction);
            public virtual void OnMoved(RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder, int fromPos, RecyclerView.ViewHolder target, int toPos, int x, int y) { }
            public virtual void ClearView(RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder) { }
            /// <summary>
            /// Swipe directions go into bits 8 to 15 and drag directions into bits 16 to 23.
            /// AndroidX also ORs both sets into the low byte, the idle state, which this stub
            /// leaves zero. For example, drag Up|Down (3) and swipe Left (4) give 0x30400 here but
            /// 0x30407 in AndroidX.
            /// </summary>
            public static int MakeMovementFlags(int dragFlags, int swipeFlags) => (swipeFlags << 8) | (dragFlags << 16);
        }

        [Register("androidx/recyclerview/widget/ItemTouchHelper$SimpleCallback")]
        public abstract class SimpleCallback : Callback
        {
            readonly int _dragDirs, _swipeDirs;
            protected SimpleCallback(int dragDirs, int swipeDirs) { _dragDirs = dragDirs; _swipeDirs = swipeDirs; }
            protected SimpleCallback(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
            public virtual int GetDragDirs(RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder) => _dragDirs;
            public virtual int GetSwipeDirs(RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder) => _swipeDirs;
            public override int GetMovementFlags(RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder) =>
                MakeMovementFlags(GetDragDirs(recyclerView, viewHolder), GetSwipeDirs(recyclerView, viewHolder));
        }
    }
}
