/*
 * Lets managed code call the Java logger's static methods. Debug forwards its message and varargs
 * to Log with its JNI method id. Log turns them into Java references, calls the static Java method
 * through the shared peer-member table, and then frees those references.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace UrbanAirship {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.urbanairship']/class[@name='Logger']"
	[global::Android.Runtime.Register ("com/urbanairship/Logger", DoNotGenerateAcw=true)]
	public partial class Logger : global::Java.Lang.Object {
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/urbanairship/Logger", typeof (Logger));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected Logger (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Builds a Java string from message and a Java array from args, then makes a static void
		/// call to the method named by __id. The finally block deletes both local references even
		/// if the Java call throws.
		/// </summary>
		unsafe static void Log (string __id, string message, global::Java.Lang.Object[] args)
		{
			IntPtr native_message = JNIEnv.NewString (message);
			IntPtr native_args = JNIEnv.NewArray (args);
			try {
				// Two slots in the (String, Object[]) parameter order; swapping them would break
				// the call.
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_message);
				__args [1] = new JniArgumentValue (native_args);
				_members.StaticMethods.InvokeVoidMethod (__id, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_message);
				JNIEnv.DeleteLocalRef (native_args);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.urbanairship']/class[@name='Logger']/method[@name='debug' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.Object...']]"
		[Register ("debug", "(Ljava/lang/String;[Ljava/lang/Object;)V", "")]
		public static void Debug (string message, params global::Java.Lang.Object[] args) => Log ("debug.(Ljava/lang/String;[Ljava/lang/Object;)V", message, args);
	}
}
