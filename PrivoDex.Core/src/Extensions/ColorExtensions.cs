using System.Drawing;

namespace PrivoDex.Core.Extensions
{
    public static class ColorExtensions
    {
        // "#RRGGBB", or "#AARRGGBB" when the colour is not opaque; read back by ColorConverters.FromHex.
        public static string ToHexString(this Color color)
        {
            return color.A == 255
                ? $"#{color.R:X2}{color.G:X2}{color.B:X2}"
                : $"#{color.A:X2}{color.R:X2}{color.G:X2}{color.B:X2}";
        }
    }
}
