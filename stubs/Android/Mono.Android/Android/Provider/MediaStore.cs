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
		public const string ExtraDurationLimit = "android.intent.extra.durationLimit";
		public const string Authority = "media";

		MediaStore() { }

		public static class MediaColumns
		{
			public const string Data = "_data";
			public const string DisplayName = "_display_name";
			public const string MimeType = "mime_type";
			public const string Size = "_size";
			public const string DateAdded = "date_added";
			public const string DateModified = "date_modified";
			public const string DateTaken = "datetaken";
		}

		public static class Images
		{
			public static class ImageColumns
			{
				public const string DateTaken = "datetaken";
				public const string DateModified = "date_modified";
				public const string Orientation = "orientation";
			}

			public static class Media
			{
				public static Android.Net.Uri ExternalContentUri { get; } = Android.Net.Uri.Parse("content://media/external/images/media");
				public static Android.Net.Uri InternalContentUri { get; } = Android.Net.Uri.Parse("content://media/internal/images/media");
			}
		}

		public static class Video
		{
			public static class Media
			{
				public static Android.Net.Uri ExternalContentUri { get; } = Android.Net.Uri.Parse("content://media/external/video/media");
				public static Android.Net.Uri InternalContentUri { get; } = Android.Net.Uri.Parse("content://media/internal/video/media");
			}
		}
	}
}
