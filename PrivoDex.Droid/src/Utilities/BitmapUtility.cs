/*
 * Image helpers: one decodes a content URI at a reduced, power-of-two sample size, and the other
 * copies the EXIF orientation from one file to another.
 */
using System.Threading.Tasks;
using Android.Content;
using Android.Graphics;
using Android.Media;
using Android.Net;

namespace PrivoDex.Droid.Utilities
{
    public static class BitmapUtility
    {
        public static async Task<Bitmap> GetBitmapSample(Context context, Uri uri, int width, int height)
        {
            var options = new BitmapFactory.Options
            {
                InJustDecodeBounds = true
            };

            // This first pass only reads the image size into options; no pixels are decoded.
            using (var boundsStream = context.ContentResolver.OpenInputStream(uri))
                await BitmapFactory.DecodeStreamAsync(boundsStream, null, options);

            var outWidth = options.OutWidth;
            var outHeight = options.OutHeight;

            var inSampleSize = 1;

            if (outWidth > width || outHeight > height)
            {
                // Doubles the sample size while both scaled sides are still above the target, so it
                // stops at the first power of two that takes a side to or below it. For example,
                // 4000x3000 with a 1000x750 target goes 1, 2, 4, giving 1000x750.
                while ((outWidth / inSampleSize) > width && (outHeight / inSampleSize) > height)
                    inSampleSize *= 2;
            }

            options.InSampleSize = inSampleSize;
            options.InJustDecodeBounds = false;

            // The second pass opens the URI again, because the first stream was already consumed.
            using (var stream = context.ContentResolver.OpenInputStream(uri))
                return await BitmapFactory.DecodeStreamAsync(stream, null, options);
        }

        public static void RestoreBitmapOrientationExifTag(string sourcePath, string targetPath)
        {
            var orientation = new ExifInterface(sourcePath).GetAttribute(ExifInterface.TagOrientation);
            var exifInterface = new ExifInterface(targetPath);

            exifInterface.SetAttribute(ExifInterface.TagOrientation, orientation);
            exifInterface.SaveAttributes();
        }
    }
}
