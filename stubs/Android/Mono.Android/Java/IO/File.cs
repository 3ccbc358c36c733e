// Stand-in for java.io.File as bound by Mono.Android, working on the machine's file system.
using System;
using System.IO;
using Android.Runtime;

namespace Java.IO
{
	[Register("java/io/File", DoNotGenerateAcw = true)]
	public class File : Java.Lang.Object
	{
		public File(string pathname) { Path = pathname ?? throw new ArgumentNullException(nameof(pathname)); }
		public File(string parent, string child) : this(System.IO.Path.Combine(parent ?? string.Empty, child)) { }
		public File(File parent, string child) : this(parent?.Path, child) { }
		protected File(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		public string Path { get; }
		public string AbsolutePath => System.IO.Path.GetFullPath(Path);
		public File AbsoluteFile => new File(AbsolutePath);
		public string Name => System.IO.Path.GetFileName(Path);
		public string Parent => System.IO.Path.GetDirectoryName(Path);
		public File ParentFile => Parent == null ? null : new File(Parent);
		public bool IsDirectory => Directory.Exists(Path);
		public bool IsFile => System.IO.File.Exists(Path);

		public bool Exists() => IsFile || IsDirectory;
		public long Length() => IsFile ? new FileInfo(Path).Length : 0;
		public bool Mkdirs() { Directory.CreateDirectory(Path); return true; }

		public bool Delete()
		{
			if (IsFile) { System.IO.File.Delete(Path); return true; }
			if (IsDirectory && Directory.GetFileSystemEntries(Path).Length == 0) { Directory.Delete(Path); return true; }
			return false;
		}

		public void DeleteOnExit()
		{
			var path = AbsolutePath;
			AppDomain.CurrentDomain.ProcessExit += (s, e) => { try { System.IO.File.Delete(path); } catch (System.IO.IOException) { } };
		}

		public static File CreateTempFile(string prefix, string suffix, File directory)
		{
			var dir = directory?.Path ?? System.IO.Path.GetTempPath();
			Directory.CreateDirectory(dir);
			var path = System.IO.Path.Combine(dir, prefix + Guid.NewGuid().ToString("N") + (suffix ?? ".tmp"));
			System.IO.File.WriteAllBytes(path, Array.Empty<byte>());
			return new File(path);
		}

		public override string ToString() => Path;
	}
}
