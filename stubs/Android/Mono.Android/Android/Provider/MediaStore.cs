// Stand-in for android.provider.MediaStore (Mono.Android binding): the action, extra and column
// names and the media table URIs.
using Android.Runtime;

namespace Android.Provider
{
	[Register("android/provider/MediaStore", DoNotGenerateAcw = true)]
	public sealed class MediaStore : Java.Lang.Object
	{
		public const string ActionImageCapture = "android.media.action.IMAGE_CAPTURE";
		public const string ActionVideoCapture = "android.media.action.VIDEO_CAPTURE";
		public const string ExtraOutput = "output";
		public const string ExtraVideoQuality = "android.intent.extra.videoQuality";

		MediaStore() { }

		public static class Images
		{
			public static class ImageColumns
			{
				public const string DateTaken = "datetaken";
				public const string DateModified = "date_modified";
			}

			public static class Media
			{
				public static Android.Net.Uri ExternalContentUri { get; } = Android.Net.Uri.Parse("content://media/external/images/media");
			}
		}

		public static class Video
		{
			public static class Media
			{
				public static Android.Net.Uri ExternalContentUri { get; } = Android.Net.Uri.Parse("content://media/external/video/media");
			}
		}
	}
}
