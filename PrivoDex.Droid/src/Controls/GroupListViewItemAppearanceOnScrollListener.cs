/*
 * Feeds the appearance listener the grouped adapter's flattened items, so positions index sections
 * and rows alike.
 */
using System.Collections;

namespace PrivoDex.Droid.Controls
{
    class GroupListViewItemAppearanceOnScrollListener : ListViewItemAppearanceOnScrollListener
	{
		public GroupListViewItemAppearanceOnScrollListener(GroupListView listView) : base(listView)
		{
		}

		protected override IEnumerable ItemsSource => ((GroupListViewAdapter)ListView.Adapter).FlattenItemsSource;
	}
}
