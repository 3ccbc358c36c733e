// Stand-in for android.webkit (Mono.Android binding): MimeTypeMap with the common types, and a
// WebView that loads nothing but tells its client a page started and finished, as a phone would.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Android.Webkit
{
	[Register("android/webkit/MimeTypeMap", DoNotGenerateAcw = true)]
	public sealed class MimeTypeMap : Java.Lang.Object
	{
		static readonly Dictionary<string, string> Types = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
		{
			["jpg"] = "image/jpeg", ["jpeg"] = "image/jpeg", ["png"] = "image/png", ["gif"] = "image/gif", ["webp"] = "image/webp",
			["bmp"] = "image/bmp", ["heic"] = "image/heic", ["mp4"] = "video/mp4", ["m4v"] = "video/mp4", ["3gp"] = "video/3gpp",
			["webm"] = "video/webm", ["mov"] = "video/quicktime", ["mp3"] = "audio/mpeg", ["m4a"] = "audio/mp4", ["wav"] = "audio/x-wav",
			["pdf"] = "application/pdf", ["txt"] = "text/plain", ["html"] = "text/html", ["htm"] = "text/html", ["json"] = "application/json",
			["zip"] = "application/zip", ["doc"] = "application/msword", ["docx"] = "application/vnd.openxmlformats-officedocument.wordprocessingml.document",
			["xls"] = "application/vnd.ms-excel", ["xlsx"] = "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet",
			["ppt"] = "application/vnd.ms-powerpoint", ["pptx"] = "application/vnd.openxmlformats-officedocument.presentationml.presentation",
		};

		MimeTypeMap() { }

		public static MimeTypeMap Singleton { get; } = new MimeTypeMap();

		public string GetMimeTypeFromExtension(string extension)
			=> !string.IsNullOrEmpty(extension) && Types.TryGetValue(extension, out var t) ? t : null;

		/// <summary>The extension of the last path segment of a URL (query and fragment cut off), or "".</summary>
		public static string GetFileExtensionFromUrl(string url)
		{
			if (string.IsNullOrEmpty(url)) return string.Empty;
			var cut = url.IndexOfAny(new[] { '#', '?' });
			if (cut >= 0) url = url.Substring(0, cut);
			var name = url.Substring(url.LastIndexOf('/') + 1);
			var dot = name.LastIndexOf('.');
			return dot >= 0 && System.Text.RegularExpressions.Regex.IsMatch(name, @"^[A-Za-z0-9_.\-()%!~]+$") ? name.Substring(dot + 1) : string.Empty;
		}
	}

	[Register("android/webkit/WebSettings", DoNotGenerateAcw = true)]
	public class WebSettings : Java.Lang.Object
	{
		public bool JavaScriptEnabled { get; set; }
	}

	[Register("android/webkit/WebViewClient", DoNotGenerateAcw = true)]
	public class WebViewClient : Java.Lang.Object
	{
		public WebViewClient() { }
		protected WebViewClient(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		public virtual void OnPageStarted(WebView view, string url, Bitmap favicon) { }
		public virtual void OnPageFinished(WebView view, string url) { }
	}

	[Register("android/webkit/WebView", DoNotGenerateAcw = true)]
	public class WebView : ViewGroup
	{
		WebViewClient _client;

		public WebView(Context context, IAttributeSet attrs) : base(context, attrs) { }

		public WebSettings Settings { get; } = new WebSettings();
		public string Url { get; private set; }
		public string OriginalUrl { get; private set; }
		public int Progress { get; private set; }

		public void SetWebViewClient(WebViewClient client) => _client = client;

		/// <summary>"Loads" the URL: the client hears of the page start and, on a later turn of the
		/// UI loop, of its end.</summary>
		public void LoadUrl(string url)
		{
			// No page is fetched. Url and OriginalUrl both keep the given string, where Android
			// would move Url to the address reached after redirects. Progress jumps from 0 to 100
			// on the posted turn, with no steps between.
			Url = OriginalUrl = url;
			Progress = 0;
			_client?.OnPageStarted(this, url, null);
			new Handler(Looper.MainLooper).Post(() =>
			{
				if (Url != url) return;
				Progress = 100;
				_client?.OnPageFinished(this, url);
			});
		}
	}
}
