// Stand-in for Android's android.util types used by the app: IAttributeSet, DisplayMetrics,
// TypedValue and Size.
using Android.Runtime;

namespace Android.Util
{
    [Register("android/util/AttributeSet", DoNotGenerateAcw = true)]
    public interface IAttributeSet
    {
        int AttributeCount { get; }
        string ClassAttribute { get; }
        string IdAttribute { get; }
        string PositionDescription { get; }
        string GetAttributeName(int index);
        string GetAttributeValue(int index);
        string GetAttributeValue(string @namespace, string name);
        int GetAttributeResourceValue(string @namespace, string attribute, int defaultValue);
    }

    [Register("android/util/DisplayMetrics")]
    public class DisplayMetrics : Java.Lang.Object
    {
        public DisplayMetrics() { }
        /// <summary>
        /// A new DisplayMetrics here starts as a 1080 by 1920 screen at 160 dpi and density 1,
        /// unlike Android, whose constructor leaves every field zero.
        /// </summary>
        public int WidthPixels { get; set; } = 1080;
        public int HeightPixels { get; set; } = 1920;
        public float Density { get; set; } = 1f;
        public float ScaledDensity { get; set; } = 1f;
        public DisplayMetricsDensity DensityDpi { get; set; } = DisplayMetricsDensity.Medium;
        public float Xdpi { get; set; } = 160f;
        public float Ydpi { get; set; } = 160f;
        public void SetTo(DisplayMetrics o)
        {
            WidthPixels = o.WidthPixels; HeightPixels = o.HeightPixels; Density = o.Density;
            ScaledDensity = o.ScaledDensity; DensityDpi = o.DensityDpi; Xdpi = o.Xdpi; Ydpi = o.Ydpi;
        }
    }

    public enum DisplayMetricsDensity { Low = 120, Medium = 160, High = 240, Xhigh = 320, Xxhigh = 480 }

    public enum ComplexUnitType { Px = 0, Dip = 1, Sp = 2, Pt = 3, In = 4, Mm = 5 }

    [Register("android/util/TypedValue")]
    public class TypedValue : Java.Lang.Object
    {
        public int Data { get; set; }
        public int Type { get; set; }
        public Java.Lang.ICharSequence String { get; set; }

        public static float ApplyDimension(ComplexUnitType unit, float value, DisplayMetrics metrics)
        {
            switch (unit)
            {
                case ComplexUnitType.Dip: return value * metrics.Density;
                case ComplexUnitType.Sp: return value * metrics.ScaledDensity;
                case ComplexUnitType.Pt: return value * metrics.Xdpi / 72f;
                case ComplexUnitType.In: return value * metrics.Xdpi;
                case ComplexUnitType.Mm: return value * metrics.Xdpi / 25.4f;
                default: return value;
            }
        }

        /// <summary>
        /// This stub takes bits 8 and up as a whole number and ignores the radix in bits 4 and 5,
        /// so it matches Android only for radix 0 values.
        /// </summary>
        public static float ComplexToDimension(int data, DisplayMetrics metrics) =>
            ApplyDimension((ComplexUnitType)(data & 0xF), data >> 8, metrics);

        public static int ComplexToDimensionPixelSize(int data, DisplayMetrics metrics)
        {
            var f = ComplexToDimension(data, metrics);
            var res = (int)(f >= 0 ? f + 0.5f : f - 0.5f);
            return res != 0 ? res : f == 0 ? 0 : f > 0 ? 1 : -1;
        }
    }

    [Register("android/util/Size")]
    public sealed class Size : Java.Lang.Object
    {
        public Size(int width, int height) { Width = width; Height = height; }
        public int Width { get; }
        public int Height { get; }
        public override bool Equals(object obj) => obj is Size s && s.Width == Width && s.Height == Height;
        public override int GetHashCode() => Width * 31 + Height;
        public override string ToString() => $"{Width}x{Height}";
    }
}
