// Stand-in for android.content.ContentResolver, ContentValues, ContentProvider and the dialog
// interfaces of android.content (Mono.Android binding). Content and file URIs are read from and
// written to the machine's file system; inserted media rows get a file under the app's cache.
using System;
using System.Collections.Generic;
using System.IO;
using Android.Runtime;
using Java.Interop;

namespace Android.Content
{
	[Register("android/content/ContentValues", DoNotGenerateAcw = true)]
	public sealed class ContentValues : Java.Lang.Object
	{
		readonly Dictionary<string, object> _values = new Dictionary<string, object>();
		public void Put(string key, long value) => _values[key] = value;
	}

	[Register("android/content/ContentResolver", DoNotGenerateAcw = true)]
	public class ContentResolver : Java.Lang.Object
	{
		public const string SchemeFile = "file";

		public ContentResolver() { }

		/// <summary>The local file a URI stands for: file URIs by their path, content URIs by a
		/// file under the app's data folder named after authority and path.</summary>
		public static string LocalPath(Android.Net.Uri uri)
		{
			if (uri == null) throw new ArgumentNullException(nameof(uri));
			if (uri.Scheme == SchemeFile || uri.Scheme == null) return uri.Path;
			return Path.Combine(Context.AppDataDirectory, "content", uri.Authority ?? string.Empty, (uri.Path ?? string.Empty).TrimStart('/'));
		}

		public Stream OpenInputStream(Android.Net.Uri uri)
		{
			var path = LocalPath(uri);
			return File.Exists(path) ? File.OpenRead(path) : throw new Java.IO.FileNotFoundException("No content provider: " + uri);
		}

		/// <summary>Adds a row: returns a new content URI below the table's URI.</summary>
		public Android.Net.Uri Insert(Android.Net.Uri url, ContentValues values)
			=> Android.Net.Uri.WithAppendedPath(url, Guid.NewGuid().ToString("N"));
	}

	[Register("android/content/ContentProvider", DoNotGenerateAcw = true)]
	public abstract class ContentProvider : Java.Lang.Object
	{
		protected ContentProvider() { }
	}

	[Register("android/content/DialogInterface", "", "Android.Content.IDialogInterfaceInvoker")]
	public interface IDialogInterface : IJavaObject, IJavaPeerable
	{
		void Cancel();
		void Dismiss();
	}

	[Register("android/content/DialogInterface$OnCancelListener", "", "Android.Content.IDialogInterfaceOnCancelListenerInvoker")]
	public interface IDialogInterfaceOnCancelListener : IJavaObject, IJavaPeerable
	{
		void OnCancel(IDialogInterface dialog);
	}

	[Register("android/content/DialogInterface$OnDismissListener", "", "Android.Content.IDialogInterfaceOnDismissListenerInvoker")]
	public interface IDialogInterfaceOnDismissListener : IJavaObject, IJavaPeerable
	{
		void OnDismiss(IDialogInterface dialog);
	}

	public class DialogClickEventArgs : EventArgs
	{
		public DialogClickEventArgs(int which) { Which = which; }
		public int Which { get; }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
	public sealed class ContentProviderAttribute : Attribute
	{
		public ContentProviderAttribute(string[] authorities) { Authorities = authorities; }
		public string[] Authorities { get; }
		public bool Exported { get; set; }
		public bool GrantUriPermissions { get; set; }
		public string Name { get; set; }
	}
}

namespace Java.IO
{
	[Register("java/io/IOException", DoNotGenerateAcw = true)]
	public class IOException : Java.Lang.Exception
	{
		public IOException() { }
		public IOException(string message) : base(message) { }
	}

	[Register("java/io/FileNotFoundException", DoNotGenerateAcw = true)]
	public class FileNotFoundException : IOException
	{
		public FileNotFoundException(string message) : base(message) { }
	}
}
