using Android.Content.Res;
using Android.Graphics;
using AndroidX.AppCompat.Widget;

namespace PrivoDex.Controls.Droid.Extensions
{
    public static class SwitchCompatExtensions
    {
        /// <summary>
        /// Colours the thumb with onColor while checked and offColor otherwise; the track takes the
        /// same colours at half opacity.
        /// </summary>
        public static void SetTint(this SwitchCompat switchCompat, Color onColor, Color offColor)
        {
            int[][] states =
            {
                new[] { Android.Resource.Attribute.StateChecked },
                new int[] { }
            };

            switchCompat.ThumbTintList = new ColorStateList(states, new int[] { onColor, offColor });
            switchCompat.TrackTintList = new ColorStateList(states, new int[]
            {
                new Color(onColor.R, onColor.G, onColor.B, onColor.A / 2),
                new Color(offColor.R, offColor.G, offColor.B, offColor.A / 2)
            });
        }
    }
}
