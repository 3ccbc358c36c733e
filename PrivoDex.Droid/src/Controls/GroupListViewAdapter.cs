/*
 * Flattens a source of groups into one list in which each group object is followed by its items.
 * It keeps a map of which flat positions are group rows. SetItemsSource rebuilds both before
 * passing the source to the base adapter. ItemCount, GetItem and IsSectionViewAt read from them,
 * with one extra row counted when a list header is set.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Android.Runtime;
using MvvmCross.Platforms.Android.Binding.BindingContext;

namespace PrivoDex.Droid.Controls;

[Register("privodex.droid.controls.GroupListViewAdapter")]
public class GroupListViewAdapter : ListViewAdapter
{
    public GroupListViewAdapter()
        : this(null)
    {
    }

    public GroupListViewAdapter(IMvxAndroidBindingContext bindingContext)
        : base(bindingContext)
    {
    }

    protected GroupListViewAdapter(nint javaReference, JniHandleOwnership transfer)
        : base(javaReference, transfer)
    {
    }

    public bool IsSectionViewAt(int viewPosition)
    {
        // Positions missing from the map, or a null map, count as not a section.
        return _sections?.GetValueOrDefault(GetItemsSourcePosition(viewPosition)) ?? false;
    }

    public IEnumerable FlattenItemsSource => _flattenItemsSource;

    public override int ItemCount
    {
        get
        {
            int itemCount = _flattenItemsSource?.Count ?? 0;

            if (HasHeaderSet)
            {
                itemCount += 1;
            }

            return itemCount;
        }
    }

    public override object GetItem(int viewPosition)
    {
        int itemsSourcePosition = GetItemsSourcePosition(viewPosition);

        if (itemsSourcePosition >= 0 && itemsSourcePosition < _flattenItemsSource.Count)
        {
            return _flattenItemsSource[itemsSourcePosition];
        }

        throw new System.Exception(
            $"MvxRecyclerView GetItem index out of range. viewPosition:{viewPosition} itemsSourcePosition:{itemsSourcePosition} itemCount:{_flattenItemsSource.Count}");
    }

    protected override void SetItemsSource(IEnumerable value)
    {
        // Runs first so the flattened list and section map already match the new source when the
        // base setter runs.
        ResolveGroupsData(value);
        base.SetItemsSource(value);
    }

    protected virtual void ResolveGroupsData(IEnumerable value)
    {
        // A null source clears both stores, so ItemCount falls to zero, or one with a header.
        if (value == null)
        {
            _flattenItemsSource = null;
            _sections = null;
            return;
        }

        _flattenItemsSource = new List<object>();
        _sections = new Dictionary<int, bool>();

        var index = 0;
        // The backing store for MvxNotifyPropertyChangedEventArgs usually is an IList, so the cast should succeed directly in all use cases.
        var itemsSource = value is IList<object> list ? list.ToList() : value.Cast<object>().ToList();
        // Each top-level element must be enumerable. For group G1 holding a and b and group G2
        // holding c, the flat list is G1, a, b, G2, c, and the map is 0 true, 1 false, 2 false, 3
        // true, 4 false, so ItemCount is 5, or 6 with a header.
        foreach (IEnumerable group in itemsSource)
        {
            _flattenItemsSource.Add(group);
            _sections.Add(index, true);
            index += 1;

            foreach (var item in group)
            {
                _flattenItemsSource.Add(item);
                _sections.Add(index, false);
                index += 1;
            }
        }
    }

    private IList _flattenItemsSource;
    private Dictionary<int, bool> _sections;
}
