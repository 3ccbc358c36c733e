/*
 * Grouped variant of ListView that plugs in a GroupListViewAdapter and replaces the
 * item-appearance scroll listener with a group-aware one. It also draws separators with a group
 * divider decoration.
 */
using Android.Content;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;
using AndroidX.RecyclerView.Widget;

namespace PrivoDex.Droid.Controls;

[Register("privodex.droid.controls.GroupListView")]
public class GroupListView : ListView
{
    public GroupListView(Context context, IAttributeSet attrs)
        : this(context, attrs, 0, new GroupListViewAdapter())
    {
    }

    public GroupListView(Context context, IAttributeSet attrs, int defStyle)
        : this(context, attrs, defStyle, new GroupListViewAdapter())
    {
    }

    public GroupListView(Context context, IAttributeSet attrs, int defStyle, GroupListViewAdapter adapter)
        : base(context, attrs, defStyle, adapter)
    {
        // The base constructor has already added its header and item listeners, and they are
        // cleared here so items are not reported by two item listeners.
        ClearOnScrollListeners();
        AddOnScrollListener(new ListViewHeaderAppearanceOnScrollListener(this));
        AddOnScrollListener(new GroupListViewItemAppearanceOnScrollListener(this));
    }

    protected GroupListView(nint javaReference, JniHandleOwnership transfer)
        : base(javaReference, transfer)
    {
    }

    public override void SetSeparator(Drawable drawable)
    {
        var dividerItemDecoration = new GroupListDividerItemDecoration(drawable, Context, DividerItemDecoration.Vertical);
        // Each call adds another decoration rather than replacing the previous one.
        AddItemDecoration(dividerItemDecoration);
    }
}
