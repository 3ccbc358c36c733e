// Stand-in for Xamarin.Essentials (platform-neutral part): ColorConverters and the color extension
// methods on System.Drawing.Color. (The Android color conversions belong to the Android stand-in.)
using System;
using System.Drawing;
using System.Globalization;

namespace Xamarin.Essentials
{
    public static class ColorConverters
    {
        /// <summary>Parses "#RGB", "#ARGB", "#RRGGBB" or "#AARRGGBB" (the '#' is optional);
        /// anything else gives Color.Empty.</summary>
        public static Color FromHex(string hex)
        {
            if (string.IsNullOrWhiteSpace(hex)) return Color.Empty;
            hex = hex.Trim().TrimStart('#');
            if (!uint.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out var v)) return Color.Empty;

            switch (hex.Length)
            {
                case 3:
                    return Color.FromArgb(255, Twice(v >> 8), Twice(v >> 4), Twice(v));
                case 4:
                    return Color.FromArgb(Twice(v >> 12), Twice(v >> 8), Twice(v >> 4), Twice(v));
                case 6:
                    return Color.FromArgb(255, (int)(v >> 16) & 0xFF, (int)(v >> 8) & 0xFF, (int)v & 0xFF);
                case 8:
                    return Color.FromArgb((int)(v >> 24) & 0xFF, (int)(v >> 16) & 0xFF, (int)(v >> 8) & 0xFF, (int)v & 0xFF);
                default:
                    return Color.Empty;
            }
        }

        private static int Twice(uint nibble) => (int)(nibble & 0xF) * 17;
    }

    // Not named ColorExtensions: the app's own PrivoDex.Core.Extensions.ColorExtensions is called by
    // that simple name from files that also import this namespace (AnalyticsReportModel).
    public static class EssentialsColorExtensions
    {
        /// <summary>Scales the alpha channel by percentage (0..1).</summary>
        public static Color MultiplyAlpha(this Color color, float percentage)
        {
            var alpha = (int)Math.Round(color.A * Math.Clamp(percentage, 0f, 1f));
            return Color.FromArgb(alpha, color.R, color.G, color.B);
        }
    }
}
