/*
 * Translates the shared media picker compression setting into the values used by the Android
 * capture, transcoding and image paths.
 */
using PrivoDex.Core.ApiLib.Utilities.Platform;
using PrivoDex.Droid.Utilities;


namespace PrivoDex.Droid.Extensions
{
    public static class MediaPickerCompressionLevelExtensions
    {
        /// <summary>
        /// Only two levels exist here: Medium and High both give 1, while None and any unknown
        /// value give 0.
        /// </summary>
        public static int ToCaptureVideoCompressionLevel(this MediaPickerCompressionLevel compressionLevel)
        {
            switch (compressionLevel)
            {
                case MediaPickerCompressionLevel.None: return 0;
                case MediaPickerCompressionLevel.Medium: return 1;
                case MediaPickerCompressionLevel.High: return 1;
                default: return 0;
            }
        }

        /// <summary>
        /// Medium and any other value fall through to Default; only None and High pick an explicit
        /// level.
        /// </summary>
        public static VideoCompressionLevel ToTranscodeVideoCompressionLevel(this MediaPickerCompressionLevel compressionLevel)
        {
            switch (compressionLevel)
            {
                case MediaPickerCompressionLevel.None: return VideoCompressionLevel.Low;
                case MediaPickerCompressionLevel.High: return VideoCompressionLevel.High;
                default:
                    return VideoCompressionLevel.Default;
            }
        }

        /// <summary>
        /// Returns 100 for no compression and lower numbers as compression rises. Unknown values
        /// are treated like Medium and get 70.
        /// </summary>
        public static int ToImageCompressionLevel(this MediaPickerCompressionLevel compressionLevel)
        {
            switch (compressionLevel)
            {
                case MediaPickerCompressionLevel.None: return 100;
                case MediaPickerCompressionLevel.Medium: return 70;
                case MediaPickerCompressionLevel.High: return 50;
                default: return 70;
            }
        }
    }
}
