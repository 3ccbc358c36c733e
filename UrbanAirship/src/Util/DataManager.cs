/*
 * Exposes a Java class to C# as an abstract managed peer. Register ties the type to its Java name,
 * and the static member table resolves JNI calls against that class. Subclasses supply OnCreate,
 * which Register maps to the Java onCreate method taking an SQLiteDatabase.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace UrbanAirship.Util {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.urbanairship.util']/class[@name='DataManager']"
	[global::Android.Runtime.Register ("com/urbanairship/util/DataManager", DoNotGenerateAcw=true)]
	public abstract partial class DataManager : global::Java.Lang.Object {
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/urbanairship/util/DataManager", typeof (DataManager));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// The runtime uses this constructor to wrap an existing Java object; transfer says whether
		/// this peer takes over the JNI reference.
		/// </summary>
		protected DataManager (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.urbanairship.util']/class[@name='DataManager']/method[@name='onCreate' and count(parameter)=1 and parameter[1][@type='android.database.sqlite.SQLiteDatabase']]"
		[Register ("onCreate", "(Landroid/database/sqlite/SQLiteDatabase;)V", "GetOnCreate_Landroid_database_sqlite_SQLiteDatabase_Handler")]
		protected abstract void OnCreate (global::Android.Database.Sqlite.SQLiteDatabase db);
	}
}
