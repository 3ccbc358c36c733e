using Android.Graphics;
using Android.Graphics.Drawables;

namespace PrivoDex.Controls.Droid.Extensions
{
    public static class DrawableExtensions
    {
        /// <summary>
        /// Paints the colour over the drawable's own pixels (PorterDuff SrcAtop), so its shape
        /// stays. The colour's alpha is used only with keepAlpha; otherwise it is painted opaque.
        /// </summary>
        public static void SetColorFilterSrcAtop(this Drawable drawable, Color color, bool keepAlpha = false)
        {
            if (drawable == null)
            {
                return;
            }

            var filterColor = keepAlpha ? color : new Color(color.R, color.G, color.B);
            drawable.SetColorFilter(new PorterDuffColorFilter(filterColor, PorterDuff.Mode.SrcAtop));
        }
    }
}
