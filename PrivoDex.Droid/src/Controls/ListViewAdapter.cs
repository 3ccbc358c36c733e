/*
 * Extends the MvvmCross recycler adapter with an optional header row at view position 0 and a
 * single selected row. A header exists whenever HeaderTemplateSelector is set. It adds one to
 * ItemCount and shifts the conversions between view positions and items-source positions by one.
 * The header row is bound to HeaderDataContext and its click events run HeaderClick and
 * HeaderLongClick, while other rows go to the base adapter. OnItemViewClick stores the clicked
 * position, and OnBindViewHolder turns it into the item view's Selected state.
 */
using System;
using System.Windows.Input;

using Android.Runtime;
using Android.Views;
using AndroidX.RecyclerView.Widget;

using MvvmCross.Binding.Attributes;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Extensions;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.DroidX.RecyclerView.ItemTemplates;
using MvvmCross.Logging;
using MvvmCross.Platforms.Android.Binding.BindingContext;

namespace PrivoDex.Droid.Controls
{
    [Register("privodex.droid.controls.ListViewAdapter")]
    public class ListViewAdapter : MvxRecyclerAdapter
    {
        private ICommand _headerClick;
        private ICommand _headerLongClick;
        private IMvxTemplateSelector _headerTemplateSelector;
        private object _headerDataContext;

        /// <summary>
        /// Resolved from the IoC container on each access, so the lookup happens only when a
        /// warning is logged.
        /// </summary>
        private IMvxLog MvxAndroidLog => MvvmCross.Mvx.IoCProvider.Resolve<IMvxLogProvider>().GetLogFor("MvxAndroid");

        public ListViewAdapter() : this(null)
        {

        }

        /// <summary>
        /// -1 means no row is selected, since no bound position equals it.
        /// </summary>
        private int _selectedPosition = -1;

        public ListViewAdapter(IMvxAndroidBindingContext bindingContext)
            : base(bindingContext)
        {
        }

        /// <summary>
        /// The header depends only on the selector; a null HeaderDataContext still counts as a
        /// header row.
        /// </summary>
        public bool HasHeaderSet => _headerTemplateSelector != null;

        [MvxSetToNullAfterBinding]
        public ICommand HeaderClick
        {
            get
            {
                return _headerClick;
            }
            set
            {
                if (_headerClick == value)
                    return;

                // Only a swap between two non-null commands is logged; setting the first one or
                // clearing it is silent.
                if (_headerClick != null && value != null)
                {
                    MvxAndroidLog.Warn("Changing HeaderClick may cause inconsistencies where some items still call the old command.");
                }

                _headerClick = value;
            }
        }

        [MvxSetToNullAfterBinding]
        public ICommand HeaderLongClick
        {
            get
            {
                return _headerLongClick;
            }
            set
            {
                if (_headerLongClick == value)
                    return;

                if (_headerLongClick != null && value != null)
                {
                    MvxAndroidLog.Warn("Changing HeaderLongClick may cause inconsistencies where some items still call the old command.");
                }

                _headerLongClick = value;
            }
        }

        [MvxSetToNullAfterBinding]
        public virtual IMvxTemplateSelector HeaderTemplateSelector
        {
            get => _headerTemplateSelector;
            set
            {
                if (_headerTemplateSelector == value)
                    return;

                _headerTemplateSelector = value;
                // A refresh is needed because the header changes both the count and every position
                // mapping; with no items source nothing is bound yet.
                if (ItemsSource != null)
                {
                    NotifyDataSetChanged();
                }
            }
        }

        [MvxSetToNullAfterBinding]
        public virtual object HeaderDataContext
        {
            get => _headerDataContext;
            set
            {
                if (_headerDataContext == value)
                    return;

                _headerDataContext = value;
                if (ItemsSource != null)
                {
                    NotifyDataSetChanged();
                }
            }
        }

        public override int ItemCount
        {
            get
            {
                // Example: three items plus a header gives four rows, the header at 0 and the
                // items at 1 to 3.
                var count = ItemsSource.Count();

                if (HasHeaderSet)
                    count++;

                return count;
            }
        }

        #region Overrides

        protected ListViewAdapter(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public override int GetItemViewType(int position)
        {
            if (HasHeaderSet && IsHeaderPosition(position))
            {
                // For the header, the returned view type is the layout id the header selector
                // picks for HeaderDataContext.
                var headerTemplateId = _headerTemplateSelector.GetItemViewType(HeaderDataContext);

                return _headerTemplateSelector.GetItemLayoutId(headerTemplateId);
            }

            return base.GetItemViewType(position);
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            // Every bound row, header included, takes Selected from the stored position, which is
            // a view position that counts the header.
            holder.ItemView.Selected = _selectedPosition == position;

            // Handlers are removed before being added so rebinding a reused header holder does not
            // attach them twice.
            if (HasHeaderSet && IsHeaderPosition(position))
            {
                (holder as IMvxRecyclerViewHolder).DataContext = _headerDataContext;

                (holder as IMvxRecyclerViewHolder).Click -= OnHeaderViewClick;
                (holder as IMvxRecyclerViewHolder).LongClick -= OnHeaderViewLongClick;

                (holder as IMvxRecyclerViewHolder).Click += OnHeaderViewClick;
                (holder as IMvxRecyclerViewHolder).LongClick += OnHeaderViewLongClick;
            }
            else
            {
                base.OnBindViewHolder(holder, position);
            }
        }

        public override void OnViewRecycled(Java.Lang.Object holder)
        {
            // Header handlers are removed from every recycled holder; removing a handler that was
            // never added has no effect, so item holders pass through.
            var viewHolder = (IMvxRecyclerViewHolder)holder;

            viewHolder.Click -= OnHeaderViewClick;
            viewHolder.LongClick -= OnHeaderViewLongClick;

            base.OnViewRecycled(holder);
        }

        protected virtual void OnHeaderViewClick(object sender, System.EventArgs e)
        {
            // The data context is read from the holder that raised the event, not from the field.
            var viewHolder = (IMvxRecyclerViewHolder)sender;
            ExecuteCommandOnItem(HeaderClick, viewHolder.DataContext);
        }

        protected virtual void OnHeaderViewLongClick(object sender, System.EventArgs e)
        {
            var viewHolder = (IMvxRecyclerViewHolder)sender;
            ExecuteCommandOnItem(HeaderLongClick, viewHolder.DataContext);
        }

        protected override void OnItemViewClick(object sender, System.EventArgs e)
        {
            // NoPosition means the holder is no longer bound, so the selection stays as it is; the
            // base click handling still runs.
            var position = (sender as RecyclerView.ViewHolder).AdapterPosition;
            if (position != RecyclerView.NoPosition)
            {
                // Both rows are notified so the old one rebinds unselected and the new one
                // selected.
                NotifyItemChanged(_selectedPosition);
                _selectedPosition = position;
                NotifyItemChanged(_selectedPosition);
            }

            base.OnItemViewClick(sender, e);
        }

        protected override int GetItemsSourcePosition(int viewPosition)
        {
            // Example: with a header, view position 1 maps to items-source position 0;
            // GetViewPosition adds the one back.
            if (HasHeaderSet)
                viewPosition--;

            return base.GetItemsSourcePosition(viewPosition);
        }

        protected override int GetViewPosition(int itemsSourcePosition)
        {
            if (HasHeaderSet)
                itemsSourcePosition++;

            return base.GetViewPosition(itemsSourcePosition);
        }

        protected override void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            _disposed = true;

            if (disposing)
            {
                // Only references are dropped; the commands and selector are not disposed here.
                _headerTemplateSelector = null;
                _headerClick = null;
                _headerLongClick = null;
            }

            base.Dispose(disposing);
        }

        #endregion

        #region Private

        private bool _disposed;

        private bool IsHeaderPosition(int position)
        {
            return position == 0;
        }

        #endregion
    }
}
