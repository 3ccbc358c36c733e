using System;
using System.Drawing;

namespace PrivoDex.Controls.Droid.Extensions
{
    public static class SystemColorExtensions
    {
        /// <summary>
        /// The colour made brighter (toward white) by a positive amount or darker (toward black) by
        /// a negative one; -0.1 darkens each channel by 10%. The alpha stays.
        /// </summary>
        public static Color WithBrightness(this Color color, float amount)
        {
            amount = Math.Clamp(amount, -1f, 1f);

            int Adjust(int channel) => amount < 0
                ? (int)Math.Round(channel * (1 + amount))
                : (int)Math.Round(channel + (255 - channel) * amount);

            return Color.FromArgb(color.A, Adjust(color.R), Adjust(color.G), Adjust(color.B));
        }
    }
}
