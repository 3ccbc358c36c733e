/*
 * Turns changes in a list's visible item range into callbacks: each scroll step reads the first
 * and last visible positions from a LinearLayoutManager and compares them with the pair stored
 * from the previous step. The first change after creation is reported as initial rendering. Later
 * changes go to OnSwipingUp or OnSwipingDown. The new pair is stored only after a callback has
 * run, so scroll steps that leave both positions unchanged report nothing.
 */
using System;
using AndroidX.RecyclerView.Widget;

namespace PrivoDex.Droid.Controls
{
	internal abstract class BaseListViewItemAppearanceOnScrollListener : RecyclerView.OnScrollListener
	{
		bool _disposed;
		protected ListView ListView;

		/// <summary>
		/// Starts at -1 so the first real range counts as initial rendering; if the layout manager
		/// later reports -1, the stored -1 makes the next change count as initial again.
		/// </summary>
		int _previousFirstVisibleItemPosition = -1;

		int _previousLastVisibleItemPosition = -1;

		protected abstract void OnInitialListViewRendering(int currentFirstPosition, int previousFirstPosition, int currentLastPosition,
			int previousLastPosition);

		protected abstract void OnSwipingUp(int currentFirstPosition, int previousFirstPosition, int currentLastPosition, int previousLastPosition);

		protected abstract void OnSwipingDown(int currentFirstPosition, int previousFirstPosition, int currentLastPosition, int previousLastPosition);


		public BaseListViewItemAppearanceOnScrollListener(ListView listView)
		{
			ListView = listView;
		}

		protected BaseListViewItemAppearanceOnScrollListener(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}

		public override void OnScrolled(RecyclerView recyclerView, int dx, int dy)
		{
			base.OnScrolled(recyclerView, dx, dy);

			// Only linear layouts report visible positions here; any other layout manager turns
			// every scroll into a no-op.
			var layoutManager = ListView.GetLayoutManager() as LinearLayoutManager;
			if (layoutManager == null)
			{
				return;
			}

			var firstVisibleIndex = layoutManager.FindFirstVisibleItemPosition();
			var lastVisibleItemIndex = layoutManager.FindLastVisibleItemPosition();

			if (_previousFirstVisibleItemPosition == firstVisibleIndex && _previousLastVisibleItemPosition == lastVisibleItemIndex)
				return;

			if (_previousFirstVisibleItemPosition < 0 || _previousLastVisibleItemPosition < 0)
			{
				OnInitialListViewRendering(firstVisibleIndex, _previousFirstVisibleItemPosition, lastVisibleItemIndex,
					_previousLastVisibleItemPosition);
			}
			else if (firstVisibleIndex > _previousFirstVisibleItemPosition || lastVisibleItemIndex > _previousLastVisibleItemPosition)
			{
				OnSwipingUp(firstVisibleIndex, _previousFirstVisibleItemPosition, lastVisibleItemIndex, _previousLastVisibleItemPosition);
			}
			else
			{
				OnSwipingDown(firstVisibleIndex, _previousFirstVisibleItemPosition, lastVisibleItemIndex, _previousLastVisibleItemPosition);
			}

			_previousFirstVisibleItemPosition = firstVisibleIndex;
			_previousLastVisibleItemPosition = lastVisibleItemIndex;
		}

		protected override void Dispose(bool disposing)
		{
			// Guards against a second dispose; the managed reference is released only on an
			// explicit dispose.
			if (_disposed)
				return;

			_disposed = true;
			if (disposing)
			{
				ListView = null;
			}
			base.Dispose(disposing);
		}
	}
}
