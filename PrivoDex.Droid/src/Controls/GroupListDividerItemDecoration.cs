/*
 * Draws a divider under each visible row of a grouped list and skips section header rows. Each
 * divider spans the list's width inside its padding and starts at the row's bottom margin. The
 * decoration owns the drawable it is given and disposes it.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using PrivoDex.Controls.Droid.Extensions;
using AndroidX.RecyclerView.Widget;

namespace PrivoDex.Droid.Controls
{
	class GroupListDividerItemDecoration : AndroidX.RecyclerView.Widget.DividerItemDecoration
	{
		Drawable _drawable;
		bool _disposed;

		public GroupListDividerItemDecoration(Drawable drawable, Context context, int orientation) : base(context, orientation)
		{
			_drawable = drawable;
		}

		protected GroupListDividerItemDecoration(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}

		public override void OnDraw(Canvas c, RecyclerView parent, RecyclerView.State state)
		{
			var left = parent.PaddingLeft;
			var right = parent.Width - parent.PaddingRight;
			var childCount = parent.ChildCount;
			// Stops before the last attached child, so no divider is drawn under the bottom-most
			// visible row.
			for (var i = 0; i < childCount - 1; i++)
			{
				var child = parent.GetChildAt(i);
				var currentPosition = parent.GetChildAdapterPosition(child);
				// The adapter must be a GroupListViewAdapter or the cast throws.
				if (((GroupListViewAdapter)parent.GetAdapter()).IsSectionViewAt(currentPosition))
					continue;

				var layoutParams = (RecyclerView.LayoutParams) child.LayoutParameters;
				// For example, a row with bottom 200 and bottom margin 4, drawn with a drawable 2
				// high, gets a divider from 204 to 206.
				var top = child.Bottom + layoutParams.BottomMargin;
				var bottom = top + (_drawable.IntrinsicHeight);

				_drawable.SetBounds(left, top, right, bottom);
				_drawable.Draw(c);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (_disposed)
				return;

			_disposed = true;
			if (disposing)
			{
				_drawable.Dispose();
				_drawable = null;
			}
			base.Dispose(disposing);
		}
	}
}
