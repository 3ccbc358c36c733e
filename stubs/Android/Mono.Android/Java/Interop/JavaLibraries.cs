// Stand-in for the Java code behind the bound Java libraries: there is no Java VM, so a bound
// method whose result the app needs is answered here by a managed method registered under its JNI
// type and member name. Unregistered calls still return null, as every other binding call does.
using System;
using System.Collections.Generic;

namespace Java.Interop
{
	public unsafe delegate Java.Lang.Object JavaMethod(IJavaPeerable self, JniArgumentValue* args);

	public static unsafe class JavaLibraries
	{
		static readonly Dictionary<string, JavaMethod> Methods = new Dictionary<string, JavaMethod>();

		static JavaLibraries()
		{
			Org.Sufficientlysecure.Htmltextview.HtmlTextViewLibrary.Register();
			UrbanAirship.PushLibrary.Register();
		}

		public static void Register(string jniType, string encodedMember, JavaMethod method)
		{
			lock (Methods)
				Methods[jniType + "." + encodedMember] = method;
		}

		public static IntPtr Handle(JniArgumentValue value) => value.Handle;

		internal static Java.Lang.Object Invoke(string jniType, string encodedMember, IJavaPeerable self, JniArgumentValue* args)
		{
			JavaMethod method;
			lock (Methods)
				Methods.TryGetValue(jniType + "." + encodedMember, out method);
			return method?.Invoke(self, args);
		}

		internal static JniObjectReference InvokeObject(string jniType, string encodedMember, IJavaPeerable self, JniArgumentValue* args)
		{
			var result = Invoke(jniType, encodedMember, self, args);
			return result == null ? default : new JniObjectReference(result.Handle);
		}
	}
}
