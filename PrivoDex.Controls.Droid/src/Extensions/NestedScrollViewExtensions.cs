using Android.Views;
using AndroidX.Core.Widget;

namespace PrivoDex.Controls.Droid.Extensions
{
    public static class NestedScrollViewExtensions
    {
        /// <summary>
        /// Scrolls so the bottom edge of the descendant view sits at the bottom of the scroll view;
        /// a view that is already above that point needs no scroll down and the top is the limit.
        /// </summary>
        public static void ScrollToBottomOfView(this NestedScrollView scrollView, View view, bool smoothScroll)
        {
            // The view's bottom in the scroll view's content: its own bottom plus the tops of the
            // parents between it and the scroll view.
            var bottom = view.Bottom;
            for (var parent = view.Parent as View; parent != null && parent != scrollView; parent = parent.Parent as View)
            {
                bottom += parent.Top;
            }

            var scrollY = System.Math.Max(0, bottom - scrollView.Height);
            if (smoothScroll)
            {
                scrollView.SmoothScrollTo(0, scrollY);
            }
            else
            {
                scrollView.ScrollTo(0, scrollY);
            }
        }
    }
}
