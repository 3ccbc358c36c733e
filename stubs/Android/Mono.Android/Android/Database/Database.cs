// Stand-in for android.database (Mono.Android binding): the cursor interface content providers
// return and the SQLite database type a bound library names (nothing runs SQL here).
using System;
using Android.Runtime;
using Java.Interop;

namespace Android.Database
{
	[Register("android/database/Cursor", "", "Android.Database.ICursorInvoker")]
	public interface ICursor : IJavaObject, IJavaPeerable
	{
		int Count { get; }
	}
}

namespace Android.Database.Sqlite
{
	[Register("android/database/sqlite/SQLiteDatabase", DoNotGenerateAcw = true)]
	public sealed class SQLiteDatabase : Java.Lang.Object
	{
		SQLiteDatabase(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
	}
}
