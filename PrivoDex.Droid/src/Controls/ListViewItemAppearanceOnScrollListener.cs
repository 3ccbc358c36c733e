/*
 * Turns changes in the first and last visible positions of a ListView into OnItemAppearing and
 * OnItemDisappearing calls with the matching items-source objects. Each overridden hook receives
 * current and previous positions. It first lowers them by one when the adapter has a header, so
 * they index the items source rather than the rows. It then slices the items source with Skip and
 * Take to find the items that entered or left the visible range and reports each one to the
 * ListView.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using AndroidX.RecyclerView.Widget;
using MvvmCross.DroidX.RecyclerView;

namespace PrivoDex.Droid.Controls
{
    internal class ListViewItemAppearanceOnScrollListener : BaseListViewItemAppearanceOnScrollListener
    {
        /// <summary>
        /// Holds the four positions after header adjustment; being a struct, its changes in
        /// GetAdjustedVisibleItemsPositions stay local until it is returned.
        /// </summary>
        private struct ListViewVisibleItemsPositions
        {
            public int CurrentFirstPosition
            {
                get; set;
            }

            public int CurrentLastPosition
            {
                get; set;
            }

            public int PreviousFirstPosition
            {
                get; set;
            }

            public int PreviousLastPosition
            {
                get; set;
            }
        }

        public ListViewItemAppearanceOnScrollListener(ListView listView) : base(listView)
        {
        }

        protected virtual IEnumerable ItemsSource => this.ListView.Adapter.ItemsSource;

        protected override void OnInitialListViewRendering(int currentFirstPosition, int previousFirstPosition, int currentLastPosition, int previousLastPosition)
        {
            if (ItemsSource == null)
            {
                return;
            }

            var adjustedPositions = GetAdjustedVisibleItemsPositions(currentFirstPosition, previousFirstPosition, currentLastPosition, previousLastPosition);

            // First rendering takes items from the start of the source; example: adjusted first 0
            // and last 4 reports five items.
            var appearingItems = ItemsSource.Cast<object>().Take(adjustedPositions.CurrentLastPosition - adjustedPositions.CurrentFirstPosition + 1);
            this.OnItemsAppearing(appearingItems);
        }

        protected override void OnSwipingDown(int currentFirstPosition, int previousFirstPosition, int currentLastPosition, int previousLastPosition)
        {
            if (this.ItemsSource == null)
            {
                return;
            }

            var adjustedPositions = GetAdjustedVisibleItemsPositions(currentFirstPosition, previousFirstPosition, currentLastPosition, previousLastPosition);

            // Example: first moving from 5 to 3 reports items 3 and 4 as appearing, and last
            // moving from 9 to 7 reports items 8 and 9 as disappearing.
            var appearingItems = this.ItemsSource.Cast<object>()
                                .Skip(adjustedPositions.CurrentFirstPosition)
                                .Take(adjustedPositions.PreviousFirstPosition - adjustedPositions.CurrentFirstPosition);
            this.OnItemsAppearing(appearingItems);

            var disappearingItems = this.ItemsSource.Cast<object>()
                .Skip(adjustedPositions.CurrentLastPosition + 1)
                .Take(adjustedPositions.PreviousLastPosition - adjustedPositions.CurrentLastPosition);
            this.OnItemsDisappearing(disappearingItems);
        }

        protected override void OnSwipingUp(int currentFirstPosition, int previousFirstPosition, int currentLastPosition, int previousLastPosition)
        {
            if (this.ItemsSource == null)
            {
                return;
            }

            var adjustedPositions = GetAdjustedVisibleItemsPositions(currentFirstPosition, previousFirstPosition, currentLastPosition, previousLastPosition);

            // Example: last moving from 7 to 9 reports items 8 and 9 as appearing, and first
            // moving from 3 to 5 reports items 3 and 4 as disappearing.
            var appearingItems = this.ItemsSource.Cast<object>()
                .Skip(adjustedPositions.PreviousLastPosition + 1)
                .Take(adjustedPositions.CurrentLastPosition - adjustedPositions.PreviousLastPosition);
            this.OnItemsAppearing(appearingItems);

            // A negative Take count yields no items, so a side whose positions moved the other way
            // reports nothing.
            var disappearingItems = this.ItemsSource.Cast<object>()
                .Skip(adjustedPositions.PreviousFirstPosition)
                .Take(adjustedPositions.CurrentFirstPosition - adjustedPositions.PreviousFirstPosition);
            this.OnItemsDisappearing(disappearingItems);
        }

        private void OnItemsAppearing(IEnumerable<object> appearingItems)
        {
            // ToList materialises the slice before any callback runs.
            foreach (var item in appearingItems.ToList())
            {
                ListView.OnItemAppearing(item);
            }
        }

        private void OnItemsDisappearing(IEnumerable<object> disappearingItems)
        {
            foreach (var item in disappearingItems.ToList())
            {
                ListView.OnItemDisappearing(item);
            }
        }

        private ListViewVisibleItemsPositions GetAdjustedVisibleItemsPositions(int currentFirstPosition, int previousFirstPosition, int currentLastPosition, int previousLastPosition)
        {
            var adjustedPositions = new ListViewVisibleItemsPositions()
            {
                CurrentFirstPosition = currentFirstPosition,
                CurrentLastPosition = currentLastPosition,
                PreviousFirstPosition = previousFirstPosition,
                PreviousLastPosition = previousLastPosition
            }
            ;

            // Without a header the positions already index the items source and are returned
            // unchanged.
            if (!ListView.Adapter.HasHeaderSet)
                return adjustedPositions;

            // Each position above 0 drops by one and 0 stays 0, so header row 0 and the first item
            // row both map to item 0.
            if (adjustedPositions.CurrentFirstPosition > 0)
                adjustedPositions.CurrentFirstPosition--;

            if (adjustedPositions.CurrentLastPosition > 0)
                adjustedPositions.CurrentLastPosition--;

            if (adjustedPositions.PreviousFirstPosition > 0)
                adjustedPositions.PreviousFirstPosition--;

            if (adjustedPositions.PreviousLastPosition > 0)
                adjustedPositions.PreviousLastPosition--;

            return adjustedPositions;
        }
    }
}
