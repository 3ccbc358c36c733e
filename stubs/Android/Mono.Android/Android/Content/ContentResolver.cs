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
		public void Put(string key, string value) => _values[key] = value;
		public void Put(string key, int value) => _values[key] = value;
		public void Put(string key, long value) => _values[key] = value;
		public void Put(string key, bool value) => _values[key] = value;
		public void Put(string key, double value) => _values[key] = value;
		public string GetAsString(string key) => _values.TryGetValue(key, out var v) ? Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture) : null;
		public bool ContainsKey(string key) => _values.ContainsKey(key);
		public int Size() => _values.Count;
	}

	[Register("android/content/ContentResolver", DoNotGenerateAcw = true)]
	public class ContentResolver : Java.Lang.Object
	{
		public const string SchemeContent = "content";
		public const string SchemeFile = "file";

		public ContentResolver() { }
		protected ContentResolver(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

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

		public Stream OpenOutputStream(Android.Net.Uri uri)
		{
			var path = LocalPath(uri);
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			return File.Create(path);
		}

		public string GetType(Android.Net.Uri uri) => Android.Webkit.MimeTypeMap.Singleton.GetMimeTypeFromExtension(Android.Webkit.MimeTypeMap.GetFileExtensionFromUrl(uri?.ToString()));

		/// <summary>Adds a row: returns a new content URI below the table's URI.</summary>
		public Android.Net.Uri Insert(Android.Net.Uri url, ContentValues values)
			=> Android.Net.Uri.WithAppendedPath(url, Guid.NewGuid().ToString("N"));

		public int Delete(Android.Net.Uri url, string where, string[] selectionArgs)
		{
			var path = LocalPath(url);
			if (!File.Exists(path)) return 0;
			File.Delete(path);
			return 1;
		}
	}

	[Register("android/content/ContentProvider", DoNotGenerateAcw = true)]
	public abstract class ContentProvider : Java.Lang.Object
	{
		protected ContentProvider() { }
		protected ContentProvider(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
		public Context Context { get; internal set; }
		public virtual bool OnCreate() => true;
		public virtual Android.Database.ICursor Query(Android.Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder) => null;
		public virtual string GetType(Android.Net.Uri uri) => null;
		public virtual Android.Net.Uri Insert(Android.Net.Uri uri, ContentValues values) => null;
		public virtual int Delete(Android.Net.Uri uri, string selection, string[] selectionArgs) => 0;
		public virtual int Update(Android.Net.Uri uri, ContentValues values, string selection, string[] selectionArgs) => 0;
	}

	[Register("android/content/DialogInterface", "", "Android.Content.IDialogInterfaceInvoker")]
	public interface IDialogInterface : IJavaObject, IJavaPeerable
	{
		void Cancel();
		void Dismiss();
	}

	[Register("android/content/DialogInterface$OnClickListener", "", "Android.Content.IDialogInterfaceOnClickListenerInvoker")]
	public interface IDialogInterfaceOnClickListener : IJavaObject, IJavaPeerable
	{
		void OnClick(IDialogInterface dialog, int which);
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

	/// <summary>The button ids a dialog click reports.</summary>
	public enum DialogButtonType { Positive = -1, Negative = -2, Neutral = -3 }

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
