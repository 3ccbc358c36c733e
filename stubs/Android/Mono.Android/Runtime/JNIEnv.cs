// Stand-in for Android.Runtime.JNIEnv, JValue, JNINativeWrapper and XAPeerMembers. No Java VM
// exists here: new strings and objects get fake handles, every call returns the default value,
// and GetString reads back strings made by NewString.
using System;
using System.Collections.Concurrent;
using Java.Interop;

namespace Android.Runtime
{
	public struct JValue
	{
		readonly long _bits;

		public JValue(bool value) { _bits = value ? 1 : 0; }
		public JValue(long value) { _bits = value; }
		public JValue(IntPtr value) { _bits = (long)value; }
	}

	public class XAPeerMembers : JniPeerMembers
	{
		public XAPeerMembers(string jniPeerTypeName, Type managedPeerType) : base(jniPeerTypeName, managedPeerType) { }
	}

	public static class JNINativeWrapper
	{
		public static Delegate CreateDelegate(Delegate dlg) => dlg;
	}

	public static unsafe class JNIEnv
	{
		// Strings handed to "Java" by NewString, so GetString can read them back.
		static readonly ConcurrentDictionary<IntPtr, string> Strings = new ConcurrentDictionary<IntPtr, string>();

		public static IntPtr NewString(string text)
		{
			if (text == null)
				return IntPtr.Zero;
			var handle = FakeJni.NewHandle();
			Strings[handle] = text;
			return handle;
		}

		public static string GetString(IntPtr value, JniHandleOwnership transfer)
		{
			if (value == IntPtr.Zero)
				return null;
			if (Strings.TryGetValue(value, out var s))
				return s;
			return Java.Lang.Object.GetObject<Java.Lang.Object>(value, JniHandleOwnership.DoNotTransfer)?.ToString();
		}

		public static IntPtr ToLocalJniHandle(IJavaObject value) => value == null ? IntPtr.Zero : value.Handle;

		public static void DeleteLocalRef(IntPtr handle) => Strings.TryRemove(handle, out _);
		public static void DeleteGlobalRef(IntPtr handle) { }
		/// <summary>
		/// Returns the same handle, where JNI creates a new global reference; DeleteGlobalRef
		/// likewise does nothing.
		/// </summary>
		public static IntPtr NewGlobalRef(IntPtr handle) => handle;

		public static IntPtr GetObjectClass(IntPtr jobject) => FakeJni.NewHandle();
		/// <summary>
		/// Always true here; JNI's IsInstanceOf checks the object's class.
		/// </summary>
		public static bool IsInstanceOf(IntPtr obj, IntPtr clazz) => true;
		public static string GetClassNameFromInstance(IntPtr jobject)
			=> Java.Lang.Object.GetObject<Java.Lang.Object>(jobject, JniHandleOwnership.DoNotTransfer)?.GetType().FullName ?? "java.lang.Object";

		public static IntPtr GetMethodID(IntPtr kls, string name, string signature) => FakeJni.NewHandle();

		public static IntPtr StartCreateInstance(string jniClassName, string signature, params JValue[] constructorParameters) => FakeJni.NewHandle();
		public static void FinishCreateInstance(IntPtr instance, string jniCtorSignature, params JValue[] constructorParameters) { }

		public static void CallVoidMethod(IntPtr jobject, IntPtr jmethod, JValue* parms) { }
		public static IntPtr CallObjectMethod(IntPtr jobject, IntPtr jmethod) => IntPtr.Zero;
		public static IntPtr CallObjectMethod(IntPtr jobject, IntPtr jmethod, JValue* parms) => IntPtr.Zero;
		public static bool CallBooleanMethod(IntPtr jobject, IntPtr jmethod) => false;
		public static bool CallBooleanMethod(IntPtr jobject, IntPtr jmethod, JValue* parms) => false;
		public static int CallIntMethod(IntPtr jobject, IntPtr jmethod) => 0;

		// Arrays: only managed arrays made by NewArray can be read back.
		static readonly ConcurrentDictionary<IntPtr, Array> Arrays = new ConcurrentDictionary<IntPtr, Array>();

		public static IntPtr NewArray<T>(T[] array)
		{
			if (array == null)
				return IntPtr.Zero;
			var handle = FakeJni.NewHandle();
			Arrays[handle] = (T[])array.Clone();
			return handle;
		}

		/// <summary>
		/// Gives a copy of an array stored by NewArray, or null for any other handle.
		/// </summary>
		public static Array GetArray(IntPtr array_ptr, JniHandleOwnership transfer, Type element_type)
			=> array_ptr != IntPtr.Zero && Arrays.TryGetValue(array_ptr, out var a) ? (Array)a.Clone() : null;

		public static void CopyArray<T>(IntPtr src, T[] dest)
		{
			if (dest != null && src != IntPtr.Zero && Arrays.TryGetValue(src, out var a) && a is T[] t)
				Array.Copy(t, dest, Math.Min(t.Length, dest.Length));
		}

		public static void CopyArray<T>(T[] src, IntPtr dest)
		{
			if (src != null && dest != IntPtr.Zero && Arrays.TryGetValue(dest, out var a) && a is T[] t)
				Array.Copy(src, t, Math.Min(t.Length, src.Length));
		}
	}
}
