// Stand-in for FFImageLoading (platform-neutral part): transformations. They only describe the effect
// (nothing is drawn here); the key tells them apart.
using System.Globalization;
using FFImageLoading.Work;

namespace FFImageLoading.Transformations
{
    /// <summary>
    /// Unlike FFImageLoading, where this crops the bitmap to a circle with the given border, no
    /// pixels change here; only Key differs between instances.
    /// </summary>
    public class CircleTransformation : ITransformation
    {
        public CircleTransformation() : this(0, null)
        {
        }

        public CircleTransformation(double borderSize, string borderHexColor)
        {
            BorderSize = borderSize;
            BorderHexColor = borderHexColor;
        }

        public double BorderSize { get; set; }

        public string BorderHexColor { get; set; }

        public string Key => string.Format(CultureInfo.InvariantCulture, "CircleTransformation,borderSize={0},borderHexColor={1}", BorderSize, BorderHexColor);
    }

    public class RoundedTransformation : ITransformation
    {
        public RoundedTransformation(double radius, double cropWidthRatio, double cropHeightRatio)
            : this(radius, cropWidthRatio, cropHeightRatio, 0, null)
        {
        }

        public RoundedTransformation(double radius, double cropWidthRatio, double cropHeightRatio, double borderSize, string borderHexColor)
        {
            Radius = radius;
            CropWidthRatio = cropWidthRatio;
            CropHeightRatio = cropHeightRatio;
            BorderSize = borderSize;
            BorderHexColor = borderHexColor;
        }

        public double Radius { get; set; }

        public double CropWidthRatio { get; set; }

        public double CropHeightRatio { get; set; }

        public double BorderSize { get; set; }

        public string BorderHexColor { get; set; }

        public string Key => string.Format(CultureInfo.InvariantCulture,
            "RoundedTransformation,radius={0},cropWidthRatio={1},cropHeightRatio={2},borderSize={3},borderHexColor={4}",
            Radius, CropWidthRatio, CropHeightRatio, BorderSize, BorderHexColor);
    }
}
