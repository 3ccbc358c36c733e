/*
 * Extends the MvvmCross recycler view with bindable header properties and an adapter setter that
 * carries bindings over to a replacement adapter. It also adds events reporting when items and the
 * header scroll into or out of view. Scroll listeners added in the constructor detect those
 * changes and call the On methods, which raise the events. Item layouts come from a type-to-layout
 * map filled through RegisterViewCellTemplate, whose resource id also serves as the view type.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;
using AndroidX.RecyclerView.Widget;
using MvvmCross.Binding;
using MvvmCross.Binding.Attributes;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.DroidX.RecyclerView.ItemTemplates;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using RecyclerView = AndroidX.RecyclerView.Widget.RecyclerView;

namespace PrivoDex.Droid.Controls;

[Register("privodex.droid.controls.ListView")]
public class ListView : MvxRecyclerView
{
    public event System.EventHandler<object> ItemAppearing;
    public event System.EventHandler<object> ItemDisappearing;
    public event System.EventHandler<object> HeaderAppearing;
    public event System.EventHandler<object> HeaderDisappearing;


    public ListView(Context context, IAttributeSet attrs)
        : this(context, attrs, 0, new ListViewAdapter())
    {
    }

    public ListView(Context context, IAttributeSet attrs, int defStyle)
        : this(context, attrs, defStyle, new ListViewAdapter())
    {
    }

    public ListView(Context context, IAttributeSet attrs, int defStyle, ListViewAdapter adapter)
        : base(context, attrs, defStyle, adapter)
    {
        AddOnScrollListener(new ListViewHeaderAppearanceOnScrollListener(this));
        AddOnScrollListener(new ListViewItemAppearanceOnScrollListener(this));
        ItemTemplateSelector = new ListViewTemplateSelector();
    }

    protected ListView(nint javaReference, JniHandleOwnership transfer)
        : base(javaReference, transfer)
    {
    }

    public IEnumerable<object> VisibleItems
    {
        get
        {
            // Assumes a LinearLayoutManager. Its positions are layout positions, which include the
            // header row when one is set.
            var layoutManager = GetLayoutManager() as LinearLayoutManager;
            int firstVisiblePos = layoutManager.FindFirstVisibleItemPosition();
            int lastVisiblePos = layoutManager.FindLastVisibleItemPosition();

            if (Adapter.HasHeaderSet)
            {
                // Shifts past the header row. With a header and layout positions 2 to 6 visible,
                // items 1 to 5 of ItemsSource are returned; with positions 0 to 4, the first index
                // stays 0 and items 0 to 3 are returned.
                firstVisiblePos = firstVisiblePos > 0 ? firstVisiblePos - 1 : firstVisiblePos;
                lastVisiblePos = lastVisiblePos > 0 ? lastVisiblePos - 1 : lastVisiblePos;
            }

            return Adapter.ItemsSource?.Cast<object>().Skip(firstVisiblePos).Take(lastVisiblePos - firstVisiblePos + 1);
        }
    }

    /// <summary>
    /// MvvmCross sets this property to null when bindings are cleared.
    /// </summary>
    [MvxSetToNullAfterBinding]
    public ListViewAdapter Adapter
    {
        get => GetAdapter() as ListViewAdapter;
        set
        {
            var originalAdapter = Adapter;
            // Setting the same instance does nothing, so that adapter is not cleared below.
            if (ReferenceEquals(originalAdapter, value))
            {
                return;
            }

            // The new adapter inherits the old one's source, templates, commands and header
            // context before the swap, so existing bindings keep working.
            if (value != null && originalAdapter != null)
            {
                value.ItemsSource = originalAdapter.ItemsSource;
                value.ItemTemplateSelector = originalAdapter.ItemTemplateSelector;
                value.ItemClick = originalAdapter.ItemClick;
                value.ItemLongClick = originalAdapter.ItemLongClick;
                value.HeaderClick = originalAdapter.HeaderClick;
                value.HeaderLongClick = originalAdapter.HeaderLongClick;
                value.HeaderTemplateSelector = originalAdapter.HeaderTemplateSelector;
                value.HeaderDataContext = originalAdapter.HeaderDataContext;
                // Passing false keeps the existing views rather than recycling them all during the
                // swap.
                SwapAdapter(value, false);
            }
            else
            {
                SetAdapter(value);
            }

            // Runs after the copy above, since clearing first would hand null values to the new
            // adapter.
            if (originalAdapter != null)
            {
                // Un-set the adapter's itemSource so that it stops listening for collection changed events
                originalAdapter.ItemsSource = null;
                originalAdapter.HeaderTemplateSelector = null;
                originalAdapter.HeaderDataContext = null;
            }
        }
    }

    /// <summary>
    /// These forward without a null check, so an adapter must be set before they are bound.
    /// </summary>
    [MvxSetToNullAfterBinding]
    public System.Windows.Input.ICommand HeaderClick
    {
        get => Adapter.HeaderClick;
        set => Adapter.HeaderClick = value;
    }

    [MvxSetToNullAfterBinding]
    public System.Windows.Input.ICommand HeaderLongClick
    {
        get => Adapter.HeaderLongClick;
        set => Adapter.HeaderLongClick = value;
    }

    public IMvxTemplateSelector HeaderTemplateSelector
    {
        get => Adapter?.HeaderTemplateSelector;
        set
        {
            if (Adapter == null)
            {
                return;
            }

            Adapter.HeaderTemplateSelector = value;
        }
    }

    [MvxSetToNullAfterBinding]
    public object HeaderDataContext
    {
        get => Adapter?.HeaderDataContext;
        set
        {
            if (Adapter == null)
            {
                return;
            }

            Adapter.HeaderDataContext = value;
        }
    }

    public void RegisterViewCellTemplate(int viewCellTemplateResourceId, System.Type forType)
    {
        if (ItemTemplateSelector is ListViewTemplateSelector viewCellTemplateSelector)
        {
            // Only the built-in selector is updated; if ItemTemplateSelector was replaced, the
            // call has no effect. Registering the same type twice throws from Dictionary.Add.
            viewCellTemplateSelector.TypeTemplateMapping.Add(forType, viewCellTemplateResourceId);
        }
    }

    public virtual void SetSeparator(Drawable drawable)
    {
        var dividerItemDecoration = new DividerItemDecoration(Context, DividerItemDecoration.Vertical)
        {
            Drawable = drawable
        };
        AddItemDecoration(dividerItemDecoration);
    }

    /// <summary>
    /// Called by the scroll listeners; an override that skips the base call stops the event from
    /// being raised.
    /// </summary>
    public virtual void OnItemAppearing(object item)
    {
        ItemAppearing?.Invoke(this, item);
    }

    public virtual void OnItemDisappearing(object item)
    {
        ItemDisappearing?.Invoke(this, item);
    }

    public virtual void OnHeaderAppearing(object item)
    {
        HeaderAppearing?.Invoke(this, item);
    }

    public virtual void OnHeaderDisappearing(object item)
    {
        HeaderDisappearing?.Invoke(this, item);
    }

    private class ListViewTemplateSelector : IMvxTemplateSelector
    {
        public readonly Dictionary<System.Type, int> TypeTemplateMapping = new();

        public int ItemTemplateId { get; set; }

        /// <summary>
        /// The view type is itself the layout resource id, so no further lookup is needed.
        /// </summary>
        public int GetItemLayoutId(int fromViewType)
        {
            return fromViewType;
        }

        /// <summary>
        /// Returns the layout of the first registered type that the item's runtime type equals or
        /// derives from, or 0 when none matches. When several registered types match, the winner
        /// follows dictionary enumeration order, which is not specified.
        /// </summary>
        public int GetItemViewType(object forItemObject)
        {
            var templateId = 0;
            foreach (var kvp in TypeTemplateMapping)
            {
                if (kvp.Key.IsAssignableFrom(forItemObject.GetType()))
                {
                    TypeTemplateMapping.TryGetValue(kvp.Key, out templateId);
                    break;
                }
            }

            return templateId;
        }
    }
}

/// <summary>
/// Turns position changes into header events, treating the header as visible when the first visible
/// layout position is 0.
/// </summary>
internal class ListViewHeaderAppearanceOnScrollListener : BaseListViewItemAppearanceOnScrollListener
{
    public ListViewHeaderAppearanceOnScrollListener(ListView listView) : base(listView)
    {
    }

    protected override void OnInitialListViewRendering(int currentFirstPosition, int previousFirstPosition,
        int currentLastPosition, int previousLastPosition)
    {
        // On the first layout the header is reported as appearing if position 0 is shown.
        if (ListView.Adapter.HasHeaderSet && currentFirstPosition == 0)
        {
            ListView.OnHeaderAppearing(ListView.Adapter.HeaderDataContext);
        }
    }

    /// <summary>
    /// The event is raised only on the scroll that moves the first visible position away from 0,
    /// not on every later scroll.
    /// </summary>
    protected override void OnSwipingUp(int currentFirstPosition, int previousFirstPosition, int currentLastPosition,
        int previousLastPosition)
    {
        // disappearing check
        if (ListView.Adapter.HasHeaderSet && previousFirstPosition == 0 && previousFirstPosition != currentFirstPosition)
        {
            ListView.OnHeaderDisappearing(ListView.Adapter.HeaderDataContext);
        }
    }

    /// <summary>
    /// Mirrors the swipe-up check, reporting the header only on the scroll that brings position 0
    /// back into view.
    /// </summary>
    protected override void OnSwipingDown(int currentFirstPosition, int previousFirstPosition, int currentLastPosition,
        int previousLastPosition)
    {
        // appearing check
        if (ListView.Adapter.HasHeaderSet && currentFirstPosition == 0 && currentFirstPosition != previousFirstPosition)
        {
            ListView.OnHeaderAppearing(ListView.Adapter.HeaderDataContext);
        }
    }
}
