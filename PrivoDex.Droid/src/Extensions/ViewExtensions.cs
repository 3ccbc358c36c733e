/*
 * View helpers for detaching a view, drawing a border as its background and creating a click
 * behaviour wrapper. The shorter SetBorder overloads fill in a zero corner radius or empty
 * padding, and all of them end in the Rect overload.
 */
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using PrivoDex.Droid.Framework;

namespace PrivoDex.Droid.Extensions
{
    public static class ViewExtensions
    {
        /// <summary>
        /// Returns false without changes when the parent is null or is not a ViewGroup. With
        /// invalidateLayout true, the view is removed through RemoveViewInLayout, which does not
        /// request a layout pass; otherwise RemoveView is used.
        /// </summary>
        public static bool RemoveFromParent(this View view, bool invalidateLayout = false)
        {
            if (!(view.Parent is ViewGroup viewGroup))
            {
                return false;
            }

            if (invalidateLayout)
            {
                viewGroup.RemoveViewInLayout(view);
            }
            else
            {
                viewGroup.RemoveView(view);
            }

            return true;
        }

        public static void SetBorder(this View view, int borderWidth, Color borderColor)
        {
            SetBorder(view, borderWidth, borderColor, 0);
        }

        public static void SetBorder(this View view, int borderWidth, Color borderColor, float cornerRadius)
        {
            SetBorder(view, borderWidth, borderColor, cornerRadius, new Rect());
        }

        public static void SetBorder(this View view, int borderWidth, Color borderColor, float cornerRadius, int padding)
        {
            SetBorder(view, borderWidth, borderColor, cornerRadius, new Rect(padding, padding, padding, padding));
        }

        public static void SetBorder(this View view, int borderWidth, Color borderColor, float cornerRadius, Rect padding)
        {
            var borderShape = new GradientDrawable();
            borderShape.SetShape(ShapeType.Rectangle);
            borderShape.SetCornerRadius(cornerRadius);
            borderShape.SetStroke(borderWidth, borderColor);

            // The transparent rectangle carries only the padding. LayerDrawable reports its
            // layers' padding, so the view's content is inset by that amount.
            var bg = new ShapeDrawable(new Android.Graphics.Drawables.Shapes.RectShape());
            bg.SetPadding(padding.Left, padding.Top, padding.Right, padding.Bottom);
            bg.Paint.Color = Color.Transparent;

            var fill = new LayerDrawable(new Drawable[] { borderShape, bg });
            // Replaces any existing background of the view.
            view.Background = fill;
        }

        /// <summary>
        /// Creates a new wrapper on every call; nothing is cached on the view.
        /// </summary>
        public static ViewClickBehaviour ClickBehaviour(this View view)
        {
            return new ViewClickBehaviour(view);
        }
    }
}
