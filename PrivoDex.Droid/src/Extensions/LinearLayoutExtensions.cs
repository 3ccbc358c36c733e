/*
 * Turns a LinearLayout's dividers into even spacing between its children.
 */
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Widget;

namespace PrivoDex.Droid.Extensions
{
    public static class LinearLayoutExtensions
    {
        /// <summary>
        /// A transparent square of dividerWidth pixels per side acts as an invisible gap in either
        /// orientation.
        /// </summary>
        public static void EnableDividers(this LinearLayout viewGroup, int dividerWidth)
        {
            var shapeDrawable = new ShapeDrawable();
            shapeDrawable.Paint.Color = Color.Transparent;
            shapeDrawable.SetIntrinsicWidth(dividerWidth);
            shapeDrawable.SetIntrinsicHeight(dividerWidth);
            viewGroup.EnableDividers(shapeDrawable);
        }

        public static void EnableDividers(this LinearLayout viewGroup, Drawable dividerDrawable)
        {
            // Middle shows dividers only between children, never before the first or after the
            // last.
            viewGroup.ShowDividers = ShowDividers.Middle;
            viewGroup.SetDividerDrawable(dividerDrawable);
        }
    }
}
