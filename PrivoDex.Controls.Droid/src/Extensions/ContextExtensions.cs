using System.IO;
using Android.Content;
using Android.Graphics.Drawables;
using AndroidX.Core.Content;

namespace PrivoDex.Controls.Droid.Extensions
{
    public static class ContextExtensions
    {
        /// <summary>
        /// Device-independent pixels to physical pixels at the context's screen density.
        /// </summary>
        public static float ConvertDpToPx(this Context context, float dp)
        {
            return dp * context.Resources.DisplayMetrics.Density;
        }

        /// <summary>
        /// Id of the drawable resource with this name; a file extension, as in "closebutton.png",
        /// is ignored. 0 when the name is empty or no such drawable exists.
        /// </summary>
        public static int GetDrawableIdByName(this Context context, string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return 0;
            }

            return context.Resources.GetIdentifier(Path.GetFileNameWithoutExtension(name), "drawable", context.PackageName);
        }

        /// <summary>
        /// The drawable resource with this name (see GetDrawableIdByName), or null when there is
        /// none.
        /// </summary>
        public static Drawable GetDrawableByName(this Context context, string name)
        {
            var drawableId = context.GetDrawableIdByName(name);
            return drawableId == 0 ? null : ContextCompat.GetDrawable(context, drawableId);
        }
    }
}
