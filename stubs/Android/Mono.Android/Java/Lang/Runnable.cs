// Stand-in for java.lang.Runnable, java.lang.System, java.lang.annotation.Annotation and the
// small java.lang helpers Mono.Android offers.
using System;
using Android.Runtime;
using Java.Interop;

namespace Java.Lang
{
	[Register("java/lang/Runnable", "", "Java.Lang.IRunnableInvoker")]
	public interface IRunnable : IJavaObject, IJavaPeerable
	{
		void Run();
	}

	/// <summary>A Runnable that runs a managed action.</summary>
	[Register("mono/java/lang/Runnable")]
	public sealed class Runnable : Object, IRunnable
	{
		readonly Action _handler;
		public Runnable(Action handler) { _handler = handler ?? throw new ArgumentNullException(nameof(handler)); }
		public void Run() => _handler();
	}

	[Register("java/lang/Iterable", "", "Java.Lang.IIterableInvoker")]
	public interface IIterable : IJavaObject, IJavaPeerable
	{
	}

	[Register("java/lang/System", DoNotGenerateAcw = true)]
	public static class JavaSystem
	{
		public static long CurrentTimeMillis() => DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
		public static long NanoTime() => System.Diagnostics.Stopwatch.GetTimestamp() * (1_000_000_000L / System.Diagnostics.Stopwatch.Frequency);
		public static string GetProperty(string key) => null;
		public static string LineSeparator() => "\n";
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
