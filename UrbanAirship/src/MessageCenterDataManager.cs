using System;
using Android.Runtime;
using Java.Interop;

namespace UrbanAirship {
	[global::Android.Runtime.Register ("com/urbanairship/MessageCenterDataManager", DoNotGenerateAcw=true)]
	public class MessageCenterDataManager : global::UrbanAirship.Util.DataManager {
		// jclass and jobject are already declared in the base type.
		/// <summary>Gets the fully qualified name of the Java type.</summary>
		/// <remarks>
		/// <para>Gets the fully qualified name of the Java type. This can be
		/// used with methods like JNIEnv.FindClass() to get the <c>jclass</c>.</para>
		/// <para>Note: For nested types, the fully qualified name will include
		/// the outer type's name separated by a <c>$</c> instead of a dot (<c>.</c>)</para>
		/// </remarks>
		internal new static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// The JNI name must match the Java class exactly. Both the class lookup and ThresholdClass
		/// depend on it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/urbanairship/MessageCenterDataManager", typeof (MessageCenterDataManager));
		protected MessageCenterDataManager (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.urbanairship']/class[@name='MessageCenterDataManager']/constructor[@name='MessageCenterDataManager' and count(parameter)=2 and parameter[1][@type='android.content.Context'] and parameter[2][@type='java.lang.String']]"
		[Register (".ctor", "(Landroid/content/Context;Ljava/lang/String;)V", "")]
		public unsafe MessageCenterDataManager (global::Android.Content.Context? context, string appKey) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// If the handle is already set, a Java peer exists for this instance (for example,
			// Java created it and activated the managed side). Building another one here would
			// leave two Java objects for a single managed instance, so the constructor returns
			// early.
			if (Handle != IntPtr.Zero)
				return;

			IntPtr native_appKey = JNIEnv.NewString (appKey);
			try {
				global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [2];
				// A null context is passed to Java as a null reference. This wrapper does no check
				// of its own.
				__args [0] = new JniArgumentValue (context == null ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				__args [1] = new JniArgumentValue (native_appKey);
				// GetType() rather than typeof(MessageCenterDataManager) is passed so that a
				// managed subclass is created as its own Java wrapper class, not as the plain Java
				// type.
				var __r = _members.InstanceMethods.StartCreateInstance ("(Landroid/content/Context;Ljava/lang/String;)V", GetType (), __args);
				// The handle must be set before FinishCreateInstance runs. If the Java constructor
				// calls back into an overridden method, that callback has to find this managed
				// peer.
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Landroid/content/Context;Ljava/lang/String;)V", this, __args);
			} finally {
				// The Java string is a local reference created just above. It is freed on every
				// path, exceptions included, so repeated construction does not use up the local
				// reference table.
				JNIEnv.DeleteLocalRef (native_appKey);
				// Keeps the context alive until the call ends. Only its raw handle was passed, and
				// that handle must stay valid while Java uses it.
				GC.KeepAlive (context);
			}
		}

#pragma warning disable 0169
		static Delegate? cb_onCreate_Landroid_database_sqlite_SQLiteDatabase_;
#pragma warning restore 0169

		/// <summary>
		/// The marshalling delegate is created lazily on first use and then cached. The runtime
		/// finds this method through the connector name given in the Register attribute on
		/// OnCreate.
		/// </summary>
		static Delegate GetOnCreate_Landroid_database_sqlite_SQLiteDatabase_Handler ()
		{
			if (cb_onCreate_Landroid_database_sqlite_SQLiteDatabase_ is null)
				cb_onCreate_Landroid_database_sqlite_SQLiteDatabase_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnCreate_Landroid_database_sqlite_SQLiteDatabase_);
			return cb_onCreate_Landroid_database_sqlite_SQLiteDatabase_;
		}

		/// <summary>
		/// Runs when Java calls onCreate on an object whose managed subclass overrides OnCreate.
		/// DoNotTransfer is used because these references belong to the JNI call frame, not to the
		/// wrapper.
		/// </summary>
		static void n_OnCreate_Landroid_database_sqlite_SQLiteDatabase_ (IntPtr jnienv, IntPtr native__this, IntPtr native_db)
		{
			var __this = global::Java.Lang.Object.GetObject<UrbanAirship.MessageCenterDataManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var db = global::Java.Lang.Object.GetObject<global::Android.Database.Sqlite.SQLiteDatabase> (native_db, JniHandleOwnership.DoNotTransfer)!;
			__this.OnCreate (db);
		}

		[global::Android.Runtime.Register ("onCreate", "(Landroid/database/sqlite/SQLiteDatabase;)V", "GetOnCreate_Landroid_database_sqlite_SQLiteDatabase_Handler")]
		protected override unsafe void OnCreate (global::Android.Database.Sqlite.SQLiteDatabase db)
		{
			const string __id = "onCreate.(Landroid/database/sqlite/SQLiteDatabase;)V";
			try {
				var __args = stackalloc global::Java.Interop.JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((db == null) ? IntPtr.Zero : ((global::Java.Lang.Object) db).Handle);
				// When a managed subclass calls base.OnCreate, this reaches the Java
				// implementation rather than dispatching back into the override.
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				GC.KeepAlive (db);
			}
		}
		
		/// <summary>
		/// Defines Columns for the MessageCenterDatabase's MessageTable.
		/// </summary>
		[global::Android.Runtime.Register ("com/urbanairship/MessageCenterDataManager$MessageTable", DoNotGenerateAcw=true)]
		public abstract class MessageTable : global::Java.Lang.Object {
			/// <summary>
			/// Boolean denoting the state of message deletion.
			/// </summary>
			[global::Android.Runtime.Register ("COLUMN_NAME_DELETED")]
			public const string ColumnNameDeleted = "deleted";
			/// <summary>
			/// The expiry date of the message in milliseconds, or 0
			/// if there isn't an exipry date.
			/// </summary>
			[global::Android.Runtime.Register ("COLUMN_NAME_EXPIRATION_TIMESTAMP")]
			public const string ColumnNameExpirationTimestamp = "expiration_timestamp";
			/// <summary>
			/// Additional key/value pairs stored on the message
			/// </summary>
			[global::Android.Runtime.Register ("COLUMN_NAME_EXTRA")]
			public const string ColumnNameExtra = "extra";
			/// <summary>
			/// The message's primary key or ID.
			/// </summary>
			[global::Android.Runtime.Register ("COLUMN_NAME_KEY")]
			public const string ColumnNameKey = "_id";
			/// <summary>
			/// The message body URL
			/// </summary>
			[global::Android.Runtime.Register ("COLUMN_NAME_MESSAGE_BODY_URL")]
			public const string ColumnNameMessageBodyUrl = "message_body_url";
			/// <summary>
			/// The message's unique identifier.
			/// </summary>
			[global::Android.Runtime.Register ("COLUMN_NAME_MESSAGE_ID")]
			public const string ColumnNameMessageId = "message_id";
			/// <summary>
			/// Message read URL
			/// </summary>
			[global::Android.Runtime.Register ("COLUMN_NAME_MESSAGE_READ_URL")]
			public const string ColumnNameMessageReadUrl = "message_read_url";
			/// <summary>
			/// Main message URL
			/// </summary>
			[global::Android.Runtime.Register ("COLUMN_NAME_MESSAGE_URL")]
			public const string ColumnNameMessageUrl = "message_url";
			/// <summary>
			/// The string object representation of the delivered message.
			/// </summary>
			[global::Android.Runtime.Register ("COLUMN_NAME_RAW_MESSAGE_OBJECT")]
			public const string ColumnNameRawMessageObject = "raw_message_object";
			/// <summary>
			/// The message sent date in milliseconds.
			/// </summary>
			[global::Android.Runtime.Register ("COLUMN_NAME_TIMESTAMP")]
			public const string ColumnNameTimestamp = "timestamp";
			/// <summary>
			/// The message's title.
			/// </summary>
			[global::Android.Runtime.Register ("COLUMN_NAME_TITLE")]
			public const string ColumnNameTitle = "title";
			/// <summary>
			/// Boolean denoting the state of read/unread.
			/// </summary>
			[global::Android.Runtime.Register ("COLUMN_NAME_UNREAD")]
			public const string ColumnNameUnread = "unread";
			/// <summary>
			/// Boolean denoting the original state of message read/unread from the service
			/// </summary>
			[global::Android.Runtime.Register ("COLUMN_NAME_UNREAD_ORIG")]
			public const string ColumnNameUnreadOrig = "unread_orig";
			/// <summary>
			/// Rich push message table name.
			/// </summary>
			[global::Android.Runtime.Register ("TABLE_NAME")]
			public const string TableName = "richpush";

			/// <summary>
			/// Internal constructor. Outside code can't subclass or create this type; only its
			/// constants are meant to be used.
			/// </summary>
			internal MessageTable () {}
		}
		
		/// <summary>
		/// Immutable Table consts for the MessageCenterDatabase's MessageTable.
		/// </summary>
		/// <remarks>
		/// <para>Deprecated. Use UrbanAirship.MessageCenterDataManager.MessageTable.</para>
		/// </remarks>
		[global::System.ObsoleteAttribute (@"Use the 'MessageTable' type. This type will be removed in a future release.", true), global::Android.Runtime.Register ("com/urbanairship/MessageCenterDataManager$MessageTable", DoNotGenerateAcw=true)]
		public abstract class MessageTableConsts : MessageTable {
			/// <summary>
			/// Private constructor. The obsolete attribute with error set to true makes every use a
			/// compile error, while the type still maps to the same Java class as MessageTable.
			/// </summary>
			MessageTableConsts () : base ()
			{}
		}
	}
}
