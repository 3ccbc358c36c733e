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

		public string Path { get; }
		/// <summary>
		/// GetFullPath also resolves "." and ".." segments, which java.io.File.getAbsolutePath
		/// leaves in place.
		/// </summary>
		public string AbsolutePath => System.IO.Path.GetFullPath(Path);
		public File AbsoluteFile => new File(AbsolutePath);
		public string Name => System.IO.Path.GetFileName(Path);
		public bool IsDirectory => Directory.Exists(Path);
		public bool IsFile => System.IO.File.Exists(Path);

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

		public override string ToString() => Path;
	}
}
