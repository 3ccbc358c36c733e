/*
 * Vertical stack of comment views below a feed item's content. Unlike a recycler view it keeps a
 * view for every comment, so the page scrolls the comments together with the content. Each item
 * of ItemsSource is inflated from the item template named by the layout's MvxItemTemplate
 * attribute, with the item as its data context, and the stack is rebuilt whenever the source
 * collection changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using PrivoDex.Core.Models.ValueObjects;
using PrivoDex.Core.Utilities;
using PrivoDex.Core.ViewModels;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.Views;

namespace PrivoDex.Droid.Views.Renderers
{
    [Register("privodex.droid.views.renderers.CommentsContainerView")]
    public class CommentsContainerView : LinearLayout
    {
        private readonly IMvxLayoutInflaterHolder _layoutInflaterHolder;
        private readonly List<(View View, IMvxAndroidBindingContext BindingContext)> _itemViews = new List<(View, IMvxAndroidBindingContext)>();
        private IEnumerable _itemsSource;
        private bool _disposed;

        public CommentsContainerView(Context context) : this(context, null)
        {
        }

        public CommentsContainerView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Orientation = Orientation.Vertical;
            ItemTemplateId = attrs?.GetAttributeResourceValue(null, MvxAndroidBindingAttributes.ItemTemplate, 0) ?? 0;
            // The inflater of the page being inflated is kept, so comment views inflate the same
            // way as the page's own views.
            _layoutInflaterHolder = MvxAndroidBindingContextHelpers.Current()?.LayoutInflaterHolder ?? context as IMvxLayoutInflaterHolder;
        }

        protected CommentsContainerView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public int ItemTemplateId { get; set; }

        public IEnumerable ItemsSource
        {
            get => _itemsSource;
            set
            {
                if (ReferenceEquals(_itemsSource, value))
                {
                    return;
                }

                if (_itemsSource is INotifyCollectionChanged oldCollection)
                {
                    oldCollection.CollectionChanged -= ItemsSource_CollectionChanged;
                }

                _itemsSource = value;

                if (_itemsSource is INotifyCollectionChanged newCollection)
                {
                    newCollection.CollectionChanged += ItemsSource_CollectionChanged;
                }

                Rebuild();
            }
        }

        /// <summary>
        /// The view showing the given comment, or null when the comment has no view here.
        /// </summary>
        public View GetCommentView(Comment comment)
        {
            return _itemViews.FirstOrDefault(item => (item.BindingContext.DataContext as CommentViewModel)?.Comment?.Equals(comment) == true).View;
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
                if (_itemsSource is INotifyCollectionChanged collection)
                {
                    collection.CollectionChanged -= ItemsSource_CollectionChanged;
                }

                _itemsSource = null;
                ClearItemViews();
            }

            base.Dispose(disposing);
        }

        private void ItemsSource_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // The source may change on a background thread; views are only touched on the main
            // thread.
            InvocationHelper.InvokeOnMainThreadAsync(() =>
            {
                if (!_disposed)
                {
                    Rebuild();
                }
            });
        }

        private void Rebuild()
        {
            ClearItemViews();

            if (_itemsSource == null || ItemTemplateId == 0)
            {
                return;
            }

            foreach (var item in _itemsSource.Cast<object>().ToList())
            {
                var bindingContext = new MvxAndroidBindingContext(Context, _layoutInflaterHolder, item);
                var view = bindingContext.BindingInflate(ItemTemplateId, this, false);
                _itemViews.Add((view, bindingContext));
                AddView(view, new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent));
            }
        }

        private void ClearItemViews()
        {
            RemoveAllViews();
            foreach (var (_, bindingContext) in _itemViews)
            {
                bindingContext.ClearAllBindings();
            }

            _itemViews.Clear();
        }
    }
}
