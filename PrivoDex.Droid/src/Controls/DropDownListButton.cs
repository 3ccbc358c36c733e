/*
 * Shows the selected item's title on a button. Each tap opens a new popup window whose content is
 * one RecyclerView, built once in the constructor and reused. A row click raises the adapter's
 * ItemSelected event, which reaches two handlers in subscription order. First the button's handler
 * sets SelectedItem, which relabels the button and raises SelectedItemChanged. Then the popup's
 * handler unsubscribes itself and dismisses. Callers set ItemsSource and the title selectors, and
 * the button title selector must be set before a non-null item is selected, because UpdateText
 * calls it without a null check.
 */
using System;
using System.Collections;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using AndroidX.RecyclerView.Widget;
using MvvmCross.DroidX.RecyclerView;
using Debug = System.Diagnostics.Debug;
using View = Android.Views.View;

namespace PrivoDex.Droid.Controls
{
    /// <summary>
    /// Registers the managed class under this Java name, so layouts can reference it by that name.
    /// </summary>
    [Register("privodex.droid.controls.DropDownListButton")]
    public class DropDownListButton : AppCompatButton
    {
        MvxRecyclerView _recyclerView;
        Func<object, string> _titleSelector;
        object _selectedItem;

        public DropDownListButton(Context context) : this(context, null)
        {
        }

        public DropDownListButton(Context context, IAttributeSet attrs) : this(context, attrs, 0)
        {
        }

        /// <summary>
        /// All public constructors end here, so every instance made from code or inflated from XML
        /// gets the recycler view, its vertical layout manager and both event hookups.
        /// </summary>
        public DropDownListButton(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
            var adapter = new RecyclerAdapter();
            var layoutManager = new MvxGuardedLinearLayoutManager(context) { Orientation = LinearLayoutManager.Vertical };
            _recyclerView = new MvxRecyclerView(context, null, 0, adapter)
            {
                Background = new ColorDrawable(Android.Graphics.Color.White),
                // The rows the adapter titles with the row title selector.
                ItemTemplateId = Android.Resource.Layout.SimpleListItemSingleChoice
            };
            _recyclerView.SetLayoutManager(layoutManager);

            this.Click += DropDownListButton_Click;
            adapter.ItemSelected += RecyclerAdapter_ItemSelected;
        }

        /// <summary>
        /// Runtime constructor for wrapping an existing Java object; it runs none of the setup
        /// above, so _recyclerView stays null on this path.
        /// </summary>
        protected DropDownListButton(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public event EventHandler SelectedItemChanged;

        public IEnumerable ItemsSource
        {
            get => _recyclerView.Adapter.ItemsSource;
            set => _recyclerView.Adapter.ItemsSource = value;
        }

        public object SelectedItem
        {
            get => _selectedItem;
            set
            {
                // This is reference equality on object, so assigning the same instance again
                // neither relabels the button nor raises SelectedItemChanged, while an equal but
                // distinct instance does both.
                if (_selectedItem == value) return;
                _selectedItem = value;
                UpdateText();
                this.SelectedItemChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public void SetTitleSelector<TItem>(Func<TItem, string> selector) where TItem : class
        {
            // The cast runs on every call, so an item that is not a TItem throws
            // InvalidCastException when it is labelled.
            _titleSelector = item => selector((TItem)item);
            // Relabels a selection that was made before the selector was supplied.
            UpdateText();
        }

        public void SetRowTitleSelector<TItem>(Func<TItem, string> selector) where TItem : class
        {
            var adapter = (RecyclerAdapter)_recyclerView.Adapter;
            // Each call wraps the selector in a new lambda, so the adapter's change check always
            // passes and all rows are rebound.
            adapter.RowTitleSelector = item => selector((TItem)item);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Guards against a second Dispose and against instances created through the
                // runtime constructor, where the view was never built.
                if (_recyclerView is not null)
                {
                    var adapter = (RecyclerAdapter)_recyclerView.Adapter;
                    adapter.ItemSelected -= RecyclerAdapter_ItemSelected;
                    _recyclerView.Dispose();
                    _recyclerView = null;
                }

                this.Click -= DropDownListButton_Click;
            }

            base.Dispose(disposing);
        }

        void DropDownListButton_Click(object sender, EventArgs e)
        {
            // A new popup is built for every tap around the same shared recycler view. Its width
            // is the full display width in pixels, for example 1080 on a 1080-pixel-wide screen,
            // and its height wraps the rows.
            var popupWindow = new RecyclerViewPopupWindow(Context, _recyclerView)
            {
                Width = this.Resources.DisplayMetrics.WidthPixels,
                Height = Android.Views.ViewGroup.LayoutParams.WrapContent
            };
            popupWindow.ShowAsDropDown(this);
        }

        void RecyclerAdapter_ItemSelected(object sender, object e)
        {
            this.SelectedItem = e;
        }

        void UpdateText()
        {
            if (this.SelectedItem is null)
            {
                this.Text = null;
                return;
            }

            this.Text = _titleSelector(this.SelectedItem);
        }

        class RecyclerViewPopupWindow : PopupWindow
        {
            MvxRecyclerView RecyclerView => ContentView as MvxRecyclerView;

            public RecyclerViewPopupWindow(Context context, MvxRecyclerView recyclerView) : base(context)
            {
                this.Focusable = true;
                this.ContentView = recyclerView;

                var adapter = (RecyclerAdapter)recyclerView.Adapter;
                adapter.ItemSelected += RecyclerViewPopupWindow_ItemSelected;
                this.DismissEvent += RecyclerViewPopupWindow_DismissEvent;
            }

            void RecyclerViewPopupWindow_DismissEvent(object sender, EventArgs e)
            {
                var adapter = (RecyclerAdapter)RecyclerView.Adapter;
                adapter.ItemSelected -= RecyclerViewPopupWindow_ItemSelected;
            }

            protected RecyclerViewPopupWindow(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
            {
            }

            protected override void Dispose(bool disposing)
            {
                if (disposing)
                {
                    var adapter = (RecyclerAdapter)RecyclerView.Adapter;
                    adapter.ItemSelected -= RecyclerViewPopupWindow_ItemSelected;
                }

                base.Dispose(disposing);
            }

            /// <summary>
            /// Unsubscribing before Dismiss limits this popup to a single selection; the button's
            /// handler, added earlier, has already updated SelectedItem by this point.
            /// </summary>
            void RecyclerViewPopupWindow_ItemSelected(object sender, object e)
            {
                var adapter = (RecyclerAdapter)RecyclerView.Adapter;
                adapter.ItemSelected -= RecyclerViewPopupWindow_ItemSelected;

                Dismiss();
            }
        }

        class RecyclerAdapter : MvxRecyclerAdapter
        {
            Func<object, string> _rowTitleSelector;

            public RecyclerAdapter()
            {
            }

            protected RecyclerAdapter(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
            {
            }

            public event EventHandler<object> ItemSelected;

            public Func<object, string> RowTitleSelector
            {
                get => _rowTitleSelector;
                set
                {
                    // Delegate equality check; a real change refreshes every row so their titles
                    // use the new selector.
                    if (_rowTitleSelector == value) return;

                    _rowTitleSelector = value;
                    this.NotifyDataSetChanged();
                }
            }

            /// <summary>
            /// Replaces the base binding so that it also sets the row text and keeps exactly one
            /// click handler per holder.
            /// </summary>
            public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
            {
                var item = this.GetItem(position);
                var mvxHolder = (IMvxRecyclerViewHolder)holder;
                mvxHolder.DataContext = item;
                // Only rows built from the platform single-choice layout get their text from the
                // row title selector, which must then be set; other templates show the item
                // through their own binding to DataContext.
                if (mvxHolder.Id == Android.Resource.Layout.SimpleListItemSingleChoice)
                {
                    ((TextView)holder.ItemView).Text = _rowTitleSelector(item);
                }
                // Removing the handlers before adding them stops a recycled holder from collecting
                // duplicates, which would raise ItemSelected more than once per tap.
                mvxHolder.Click -= this.OnItemViewClick;
                mvxHolder.LongClick -= this.OnItemViewLongClick;
                mvxHolder.Click += this.OnItemViewClick;
                mvxHolder.LongClick += this.OnItemViewLongClick;
                // Keeps the adapter's holder-bound notification firing, passing the position, item
                // and holder.
                OnMvxViewHolderBound(new MvvmCross.DroidX.RecyclerView.Model.MvxViewHolderBoundEventArgs(position, item, holder));
            }

            protected override void OnItemViewClick(object sender, EventArgs e)
            {
                base.OnItemViewClick(sender, e);
                var holder = sender as IMvxRecyclerViewHolder;
                if (holder is not null)
                {
                    // DataContext holds the item set in OnBindViewHolder, so listeners receive the
                    // row's source item rather than its position.
                    this.ItemSelected?.Invoke(this, holder.DataContext);
                }
            }
        }
    }
}
