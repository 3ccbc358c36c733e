// Stand-in for android.database (Mono.Android binding): the SQLite database type a bound library
// names (nothing runs SQL here).
using Android.Runtime;

namespace Android.Database
{
}

namespace Android.Database.Sqlite
{
	[Register("android/database/sqlite/SQLiteDatabase", DoNotGenerateAcw = true)]
	public sealed class SQLiteDatabase : Java.Lang.Object
	{
	}
}
