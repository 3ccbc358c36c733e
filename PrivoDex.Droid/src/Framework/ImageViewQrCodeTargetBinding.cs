/*
 * Shows a text as a QR code image in an ImageView, one way; a null or empty text clears it.
 */
using Android.Graphics;
using Android.Widget;
using MvvmCross.Binding;
using MvvmCross.Platforms.Android.Binding.Target;
using ZXing;
using ZXing.QrCode;

namespace PrivoDex.Droid.Framework
{
    /// <summary>
    /// Renders a string as a QR code bitmap in an ImageView. SetValueImpl asks ZXing's QRCodeWriter
    /// for a QrCodeSize by QrCodeSize BitMatrix. It copies the matrix row by row into a flat array
    /// of ARGB pixels, builds a bitmap from that array and sets it on the view. A null or empty
    /// string sets a null bitmap instead.
    /// </summary>
    public class ImageViewQrCodeTargetBinding : MvxAndroidTargetBinding<ImageView, string>
    {
        private const int QrCodeSize = 512;

        public ImageViewQrCodeTargetBinding(ImageView target) : base(target)
        {
        }

        public override MvxBindingMode DefaultMode
        {
            get { return MvxBindingMode.OneWay; }
        }

        protected override void SetValueImpl(ImageView target, string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                target.SetImageBitmap(null);
                return;
            }

            var matrix = new QRCodeWriter().encode(value, BarcodeFormat.QR_CODE, QrCodeSize, QrCodeSize);
            var colors = new int[matrix.Width * matrix.Height];
            for (var y = 0; y < matrix.Height; y++)
            {
                for (var x = 0; x < matrix.Width; x++)
                {
                    // Row-major index: if the matrix is 512 wide, the module at x = 3, y = 2 lands
                    // at 2 * 512 + 3 = 1027, the order in which CreateBitmap reads the pixels.
                    colors[y * matrix.Width + x] = matrix[x, y] ? Color.Black : Color.White;
                }
            }

            target.SetImageBitmap(Bitmap.CreateBitmap(colors, matrix.Width, matrix.Height, Bitmap.Config.Argb8888));
        }
    }
}
