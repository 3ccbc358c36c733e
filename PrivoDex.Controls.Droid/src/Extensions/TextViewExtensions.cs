using Android.Graphics;
using Android.Views;
using Android.Widget;
using PrivoDex.Controls.Droid.Utilities;

namespace PrivoDex.Controls.Droid.Extensions
{
    public static class TextViewExtensions
    {
        /// <summary>
        /// Sets the app's custom font (see RemoteFontLoaderUtility) in the style, or in the view's
        /// current style when none is given. Without a font file for the style the regular one is
        /// slanted or emboldened; without any custom font the view's own font takes the style.
        /// </summary>
        public static void SetCustomTypeFace(this TextView textView, TypefaceStyle? style = null)
        {
            var typefaceStyle = style ?? textView.Typeface?.Style ?? TypefaceStyle.Normal;

            var typeface = RemoteFontLoaderUtility.Current.GetTypeface(typefaceStyle);
            if (typeface != null)
            {
                textView.SetTypeface(typeface);
                return;
            }

            textView.SetTypeface(RemoteFontLoaderUtility.Current.GetTypeface(TypefaceStyle.Normal) ?? textView.Typeface, typefaceStyle);
        }

        /// <summary>
        /// Sets the custom font on every text view inside the group, as SetCustomTypeFace on each.
        /// </summary>
        public static void SetCustomTypeFace(this ViewGroup viewGroup, TypefaceStyle? style = null)
        {
            for (var i = 0; i < viewGroup.ChildCount; i++)
            {
                switch (viewGroup.GetChildAt(i))
                {
                    case TextView textView:
                        textView.SetCustomTypeFace(style);
                        break;
                    case ViewGroup childGroup:
                        childGroup.SetCustomTypeFace(style);
                        break;
                }
            }
        }
    }
}
