// Stand-in for java.lang.Runnable, java.lang.System and java.lang.annotation.Annotation as
// Mono.Android binds them.
using System;
using Android.Runtime;
using Java.Interop;

namespace Java.Lang
{
	/// <summary>
	/// Unlike Mono.Android's IRunnable, this interface declares no Run method.
	/// </summary>
	[Register("java/lang/Runnable", "", "Java.Lang.IRunnableInvoker")]
	public interface IRunnable : IJavaObject, IJavaPeerable
	{
	}

	[Register("java/lang/System", DoNotGenerateAcw = true)]
	public static class JavaSystem
	{
		public static long CurrentTimeMillis() => DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
	}
}

namespace Java.Lang.Annotation
{
	[Register("java/lang/annotation/Annotation", "", "Java.Lang.Annotation.IAnnotationInvoker")]
	public interface IAnnotation : IJavaObject, IJavaPeerable
	{
		Class AnnotationType();
		bool Equals(Object obj);
		int GetHashCode();
		string ToString();
	}
}
