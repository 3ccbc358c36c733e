/*
 * Extension methods that each return a fixed property name string. This lets MvvmCross fluent
 * bindings name custom target properties through a typed call rather than a raw literal.
 */
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using PrivoDex.Droid.Controls;

namespace PrivoDex.Droid.Extensions
{
    public static class AndroidPropertyBindingExtensions
    {
        /// <summary>
        /// The receiver is never read; its type only limits which controls offer the call. Editing
        /// a returned string changes the property name the binding layer looks up.
        /// </summary>
        public static string BindDrawableTint(this Button button)
        {
            return "DrawableTint";
        }

        public static string BindDrawableLeft(this Button button)
        {
            return "DrawableLeft";
        }

        public static string BindDrawableStart(this Button button)
        {
            return "DrawableStart";
        }

        public static string BindPaddingLeft(this View view)
        {
            return "PaddingLeft";
        }

        public static string BindPaddingStart(this View view)
        {
            return "PaddingStart";
        }

        public static string BindAlphaAnimated(this View view)
        {
            return "AlphaAnimated";
        }

        public static string BindColorAnimated(this GradientDrawable drawable)
        {
            return "ColorAnimated";
        }

        public static string BindSize(this View view)
        {
            return "Size";
        }

        public static string BindProgressAnimated(this ProgressBar progressBar)
        {
            return "ProgressAnimated";
        }

        public static string BindSelectedItem(this DropDownListButton button)
        {
            return "SelectedItem";
        }
    }
}
