// Stand-in for MvvmCross.DroidX: MvxSwipeRefreshLayout, and MvvmCross.DroidX.RecyclerView:
// MvxRecyclerView (reads MvxItemTemplate from its layout attributes), IMvxRecyclerAdapter /
// MvxRecyclerAdapter (item views are BindingInflate'd templates whose DataContext is the item;
// follows INotifyCollectionChanged), IMvxRecyclerViewHolder / MvxRecyclerViewHolder, the guarded
// layout managers, template selectors (.ItemTemplates) and MvxViewHolderBoundEventArgs (.Model).
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Windows.Input;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using AndroidX.SwipeRefreshLayout.Widget;
using MvvmCross.Base;
using MvvmCross.Binding.Attributes;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Extensions;
using MvvmCross.DroidX.RecyclerView.ItemTemplates;
using MvvmCross.DroidX.RecyclerView.Model;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.Views;
using AndroidRecyclerView = AndroidX.RecyclerView.Widget.RecyclerView;

namespace MvvmCross.DroidX
{
    /// <summary>A pull to refresh runs RefreshCommand; Refreshing is bound back by the view model.</summary>
    [Register("mvvmcross.droidx.MvxSwipeRefreshLayout")]
    public class MvxSwipeRefreshLayout : SwipeRefreshLayout
    {
        public MvxSwipeRefreshLayout(Context context, IAttributeSet attrs) : base(context, attrs) { Refresh += OnRefresh; }

        [MvxSetToNullAfterBinding]
        public ICommand RefreshCommand { get; set; }

        void OnRefresh(object sender, EventArgs e)
        {
            var command = RefreshCommand;
            if (command != null && command.CanExecute(null)) command.Execute(null);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) Refresh -= OnRefresh;
            base.Dispose(disposing);
        }
    }
}

namespace MvvmCross.DroidX.RecyclerView.ItemTemplates
{
    public interface IMvxTemplateSelector
    {
        int ItemTemplateId { get; set; }
        int GetItemViewType(object forItemObject);
        int GetItemLayoutId(int fromViewType);
    }

    /// <summary>One template for every item: the view type is the template's layout id.</summary>
    public class MvxDefaultTemplateSelector : IMvxTemplateSelector
    {
        public MvxDefaultTemplateSelector() { }

        public MvxDefaultTemplateSelector(int itemTemplateId) { ItemTemplateId = itemTemplateId; }

        public int ItemTemplateId { get; set; }

        public int GetItemViewType(object forItemObject) => ItemTemplateId;

        public int GetItemLayoutId(int fromViewType) => fromViewType;
    }
}

namespace MvvmCross.DroidX.RecyclerView.Model
{
    public class MvxViewHolderBoundEventArgs : EventArgs
    {
        public MvxViewHolderBoundEventArgs(int itemPosition, object dataContext, AndroidRecyclerView.ViewHolder holder)
        {
            ItemPosition = itemPosition;
            DataContext = dataContext;
            Holder = holder;
        }

        public int ItemPosition { get; }
        public object DataContext { get; }
        public AndroidRecyclerView.ViewHolder Holder { get; }
    }
}

namespace MvvmCross.DroidX.RecyclerView
{
    public interface IMvxRecyclerViewHolder : IMvxBindingContextOwner
    {
        object DataContext { get; set; }
        int Id { get; set; }
        event EventHandler Click;
        event EventHandler LongClick;
        void OnViewRecycled();
    }

    /// <summary>Holds one item view and its own binding context; taps on the view are raised as Click/LongClick.</summary>
    public class MvxRecyclerViewHolder : AndroidRecyclerView.ViewHolder, IMvxRecyclerViewHolder
    {
        public MvxRecyclerViewHolder(View itemView, IMvxAndroidBindingContext context) : base(itemView)
        {
            BindingContext = context;
            itemView.Click += OnItemViewClick;
            itemView.LongClick += OnItemViewLongClick;
        }

        public IMvxBindingContext BindingContext { get; set; }

        public object DataContext
        {
            get => BindingContext?.DataContext;
            set { if (BindingContext != null) BindingContext.DataContext = value; }
        }

        public int Id { get; set; }

        public event EventHandler Click;
        public event EventHandler LongClick;

        void OnItemViewClick(object sender, EventArgs e) => Click?.Invoke(this, EventArgs.Empty);

        void OnItemViewLongClick(object sender, View.LongClickEventArgs e)
        {
            if (LongClick == null) return;
            LongClick(this, EventArgs.Empty);
            e.Handled = true;
        }

        public virtual void OnViewRecycled() { }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (ItemView != null)
                {
                    ItemView.Click -= OnItemViewClick;
                    ItemView.LongClick -= OnItemViewLongClick;
                }
                BindingContext?.ClearAllBindings();
            }
            base.Dispose(disposing);
        }
    }

    public interface IMvxRecyclerAdapter
    {
        IEnumerable ItemsSource { get; set; }
        IMvxTemplateSelector ItemTemplateSelector { get; set; }
        ICommand ItemClick { get; set; }
        ICommand ItemLongClick { get; set; }
        object GetItem(int viewPosition);
        void NotifyDataSetChanged();
    }

    public class MvxRecyclerAdapter : AndroidRecyclerView.Adapter, IMvxRecyclerAdapter
    {
        IEnumerable _itemsSource;
        INotifyCollectionChanged _observed;
        IMvxTemplateSelector _itemTemplateSelector = new MvxDefaultTemplateSelector();

        public MvxRecyclerAdapter() : this(null) { }

        /// <summary>Without a context, the one inflating right now (if any) lends its inflater.</summary>
        public MvxRecyclerAdapter(IMvxAndroidBindingContext bindingContext)
        {
            BindingContext = bindingContext ?? MvxAndroidBindingContextHelpers.Current();
        }

        protected MvxRecyclerAdapter(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        protected IMvxAndroidBindingContext BindingContext { get; }

        public event EventHandler<MvxViewHolderBoundEventArgs> MvxViewHolderBound;

        [MvxSetToNullAfterBinding]
        public ICommand ItemClick { get; set; }

        [MvxSetToNullAfterBinding]
        public ICommand ItemLongClick { get; set; }

        [MvxSetToNullAfterBinding]
        public virtual IEnumerable ItemsSource
        {
            get => _itemsSource;
            set => SetItemsSource(value);
        }

        public virtual IMvxTemplateSelector ItemTemplateSelector
        {
            get => _itemTemplateSelector;
            set
            {
                if (ReferenceEquals(_itemTemplateSelector, value)) return;
                _itemTemplateSelector = value;
                if (_itemsSource != null) NotifyDataSetChanged();
            }
        }

        public override int ItemCount => _itemsSource.Count();

        public override int GetItemViewType(int position) => ItemTemplateSelector?.GetItemViewType(GetItem(position)) ?? 0;

        public override AndroidRecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var inflaterHolder = BindingContext?.LayoutInflaterHolder ?? new MvxSimpleLayoutInflaterHolder(LayoutInflater.From(parent.Context));
            var itemContext = new MvxAndroidBindingContext(parent.Context, inflaterHolder);
            var layoutId = ItemTemplateSelector?.GetItemLayoutId(viewType) ?? viewType;
            return new MvxRecyclerViewHolder(InflateViewForHolder(parent, layoutId, itemContext), itemContext) { Id = layoutId };
        }

        protected virtual View InflateViewForHolder(ViewGroup parent, int layoutId, IMvxAndroidBindingContext bindingContext)
            => bindingContext.BindingInflate(layoutId, parent, false);

        public override void OnBindViewHolder(AndroidRecyclerView.ViewHolder holder, int position)
        {
            var item = GetItem(position);
            if (holder is IMvxRecyclerViewHolder viewHolder)
            {
                viewHolder.DataContext = item;
                if (viewHolder.Id == global::Android.Resource.Layout.SimpleListItem1 && holder.ItemView is TextView text)
                    text.Text = item?.ToString();
                viewHolder.Click -= OnItemViewClick;
                viewHolder.LongClick -= OnItemViewLongClick;
                viewHolder.Click += OnItemViewClick;
                viewHolder.LongClick += OnItemViewLongClick;
            }
            OnMvxViewHolderBound(new MvxViewHolderBoundEventArgs(position, item, holder));
        }

        public override void OnViewRecycled(Java.Lang.Object holder)
        {
            if (holder is IMvxRecyclerViewHolder viewHolder)
            {
                viewHolder.Click -= OnItemViewClick;
                viewHolder.LongClick -= OnItemViewLongClick;
                viewHolder.OnViewRecycled();
            }
        }

        protected virtual void OnMvxViewHolderBound(MvxViewHolderBoundEventArgs args) => MvxViewHolderBound?.Invoke(this, args);

        protected virtual void OnItemViewClick(object sender, EventArgs e)
            => ExecuteCommandOnItem(ItemClick, (sender as IMvxRecyclerViewHolder)?.DataContext);

        protected virtual void OnItemViewLongClick(object sender, EventArgs e)
            => ExecuteCommandOnItem(ItemLongClick, (sender as IMvxRecyclerViewHolder)?.DataContext);

        protected virtual void ExecuteCommandOnItem(ICommand command, object itemDataContext)
        {
            if (command != null && itemDataContext != null && command.CanExecute(itemDataContext))
                command.Execute(itemDataContext);
        }

        public virtual object GetItem(int viewPosition) => _itemsSource.ElementAt(GetItemsSourcePosition(viewPosition));

        protected virtual int GetItemsSourcePosition(int viewPosition) => viewPosition;

        protected virtual int GetViewPosition(int itemsSourcePosition) => itemsSourcePosition;

        protected virtual void SetItemsSource(IEnumerable value)
        {
            if (ReferenceEquals(_itemsSource, value)) return;
            if (_observed != null) _observed.CollectionChanged -= OnItemsSourceCollectionChanged;
            _itemsSource = value;
            _observed = value as INotifyCollectionChanged;
            if (_observed != null) _observed.CollectionChanged += OnItemsSourceCollectionChanged;
            NotifyDataSetChanged();
        }

        void OnItemsSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
            => MvxMainThread.Run(() => NotifyDataSetChanged(e));

        /// <summary>Reports the change to the recycler view with the matching Notify call.</summary>
        public virtual void NotifyDataSetChanged(NotifyCollectionChangedEventArgs e)
        {
            var newCount = e.NewItems?.Count ?? 0;
            var oldCount = e.OldItems?.Count ?? 0;
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add when e.NewStartingIndex >= 0:
                    NotifyItemRangeInserted(GetViewPosition(e.NewStartingIndex), newCount);
                    break;
                case NotifyCollectionChangedAction.Remove when e.OldStartingIndex >= 0:
                    NotifyItemRangeRemoved(GetViewPosition(e.OldStartingIndex), oldCount);
                    break;
                case NotifyCollectionChangedAction.Replace when e.NewStartingIndex >= 0 && newCount == oldCount:
                    NotifyItemRangeChanged(GetViewPosition(e.NewStartingIndex), newCount);
                    break;
                // MvvmCross reports a multi-item Move as one NotifyItemMoved for each item,
                // offsetting both start indexes by the item's place in the block. This stub maps
                // only a single-item move and sends larger moves to the full refresh in the
                // default branch.
                case NotifyCollectionChangedAction.Move when newCount == 1 && e.OldStartingIndex >= 0:
                    NotifyItemMoved(GetViewPosition(e.OldStartingIndex), GetViewPosition(e.NewStartingIndex));
                    break;
                default:
                    NotifyDataSetChanged();
                    break;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && _observed != null)
            {
                _observed.CollectionChanged -= OnItemsSourceCollectionChanged;
                _observed = null;
            }
            base.Dispose(disposing);
        }
    }

    /// <summary>
    /// A RecyclerView showing ItemsSource through an IMvxRecyclerAdapter; the layout attribute
    /// MvxItemTemplate="@layout/x" names the item template.
    /// </summary>
    [Register("mvvmcross.droidx.recyclerview.MvxRecyclerView")]
    public class MvxRecyclerView : AndroidRecyclerView
    {
        public MvxRecyclerView(Context context, IAttributeSet attrs) : this(context, attrs, 0, new MvxRecyclerAdapter()) { }

        public MvxRecyclerView(Context context, IAttributeSet attrs, int defStyle, IMvxRecyclerAdapter adapter) : base(context, attrs, defStyle)
        {
            if (adapter == null) return;
            // MvvmCross's MvxRecyclerView sets its guarded linear layout manager only when none is
            // set yet, so one named in the layout XML is kept. This stub always replaces it, so a
            // layout manager given in XML is lost.
            SetLayoutManager(new MvxGuardedLinearLayoutManager(context));
            // MvvmCross reads MvxItemTemplate from the app's styleable attributes and can build a
            // selector from an MvxTemplateSelector attribute. This stub only looks up the
            // attribute named by MvxAndroidBindingAttributes.ItemTemplate with a null namespace,
            // takes it as a resource id, and gives 0 when it is absent.
            var itemTemplateId = attrs?.GetAttributeResourceValue(null, MvxAndroidBindingAttributes.ItemTemplate, 0) ?? 0;
            adapter.ItemTemplateSelector = new MvxDefaultTemplateSelector(itemTemplateId);
            Adapter = adapter;
        }

        protected MvxRecyclerView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        /// <summary>Setting a new adapter carries items, template selector and commands over from the old one.</summary>
        public IMvxRecyclerAdapter Adapter
        {
            get => GetAdapter() as IMvxRecyclerAdapter;
            set
            {
                var old = Adapter;
                if (ReferenceEquals(old, value)) return;
                if (old != null && value != null)
                {
                    value.ItemsSource = old.ItemsSource;
                    value.ItemTemplateSelector = old.ItemTemplateSelector;
                    value.ItemClick = old.ItemClick;
                    value.ItemLongClick = old.ItemLongClick;
                    old.ItemsSource = null;
                }
                SetAdapter((AndroidRecyclerView.Adapter)value);
            }
        }

        [MvxSetToNullAfterBinding]
        public IEnumerable ItemsSource
        {
            get => Adapter?.ItemsSource;
            set { var adapter = Adapter; if (adapter != null) adapter.ItemsSource = value; }
        }

        public int ItemTemplateId
        {
            get => ItemTemplateSelector?.ItemTemplateId ?? 0;
            set
            {
                var selector = ItemTemplateSelector;
                if (selector == null) return;
                selector.ItemTemplateId = value;
                Adapter?.NotifyDataSetChanged();
            }
        }

        public IMvxTemplateSelector ItemTemplateSelector
        {
            get => Adapter?.ItemTemplateSelector;
            set { var adapter = Adapter; if (adapter != null) adapter.ItemTemplateSelector = value; }
        }

        /// <summary>
        /// MvvmCross's MvxRecyclerView also has an ItemLongClick property that forwards to the
        /// adapter. This stub has none, so a long-click command can only be bound or set on the
        /// adapter itself.
        /// </summary>
        [MvxSetToNullAfterBinding]
        public ICommand ItemClick
        {
            get => Adapter?.ItemClick;
            set { var adapter = Adapter; if (adapter != null) adapter.ItemClick = value; }
        }
    }

    /// <summary>A LinearLayoutManager (the stand-in has no layout pass for it to guard).</summary>
    public class MvxGuardedLinearLayoutManager : LinearLayoutManager
    {
        public MvxGuardedLinearLayoutManager(Context context) : base(context) { }
    }

    /// <summary>
    /// MvvmCross's guarded grid manager overrides OnLayoutChildren to catch the Java
    /// IndexOutOfBoundsException a layout pass can throw. This stub adds nothing to
    /// GridLayoutManager, so such an exception is not caught.
    /// </summary>
    public class MvxGuardedGridLayoutManager : GridLayoutManager
    {
        public MvxGuardedGridLayoutManager(Context context, int spanCount) : base(context, spanCount) { }
    }
}
