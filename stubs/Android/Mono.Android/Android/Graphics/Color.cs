// Stand-in for Mono.Android's Android.Graphics.Color struct (ARGB packed in an int, named colours, Parse).
using System;
using System.Globalization;

namespace Android.Graphics
{
    public struct Color : IEquatable<Color>
    {
        readonly int _argb;

        public Color(int argb) { _argb = argb; }
        public Color(byte r, byte g, byte b) : this(r, g, b, (byte)255) { }
        public Color(byte r, byte g, byte b, byte a) { _argb = (a << 24) | (r << 16) | (g << 8) | b; }
        public Color(int r, int g, int b, int a) : this((byte)r, (byte)g, (byte)b, (byte)a) { }

        public byte A { get => (byte)(_argb >> 24); }
        public byte R { get => (byte)(_argb >> 16); }
        public byte G { get => (byte)(_argb >> 8); }
        public byte B { get => (byte)_argb; }

        public int ToArgb() => _argb;
        public static implicit operator int(Color c) => c._argb;
        public static bool operator ==(Color a, Color b) => a._argb == b._argb;
        public static bool operator !=(Color a, Color b) => a._argb != b._argb;
        public bool Equals(Color other) => _argb == other._argb;
        public override bool Equals(object obj) => obj is Color c && c._argb == _argb;
        public override int GetHashCode() => _argb;
        public override string ToString() => $"Color [A={A}, R={R}, G={G}, B={B}]";

        /// <summary>Parses #RRGGBB, #AARRGGBB or a colour name, as android.graphics.Color.parseColor.</summary>
        public static Color ParseColor(string colorString)
        {
            if (string.IsNullOrEmpty(colorString)) throw new ArgumentException("Unknown color");
            if (colorString[0] == '#')
            {
                var hex = colorString.Substring(1);
                if (hex.Length == 3 || hex.Length == 4)
                    hex = string.Concat(Array.ConvertAll(hex.ToCharArray(), ch => new string(ch, 2)));
                var value = uint.Parse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture);
                if (hex.Length == 6) value |= 0xFF000000;
                else if (hex.Length != 8) throw new ArgumentException("Unknown color");
                return new Color(unchecked((int)value));
            }
            var p = typeof(Color).GetProperty(colorString, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.IgnoreCase);
            if (p == null || p.PropertyType != typeof(Color)) throw new ArgumentException("Unknown color");
            return (Color)p.GetValue(null);
        }

        static Color Of(uint argb) => new Color(unchecked((int)argb));
        public static Color Transparent => Of(0x00000000);
        public static Color Black => Of(0xFF000000);
        public static Color White => Of(0xFFFFFFFF);
        public static Color Red => Of(0xFFFF0000);
        public static Color Green => Of(0xFF008000);
        public static Color Blue => Of(0xFF0000FF);
        public static Color Yellow => Of(0xFFFFFF00);
        public static Color Cyan => Of(0xFF00FFFF);
        public static Color Magenta => Of(0xFFFF00FF);
        public static Color Gray => Of(0xFF808080);
        public static Color DarkGray => Of(0xFFA9A9A9);
        public static Color LightGray => Of(0xFFD3D3D3);
        public static Color DarkBlue => Of(0xFF00008B);
        public static Color LightSkyBlue => Of(0xFF87CEFA);
        public static Color DeepSkyBlue => Of(0xFF00BFFF);
        public static Color Orange => Of(0xFFFFA500);
    }
}
