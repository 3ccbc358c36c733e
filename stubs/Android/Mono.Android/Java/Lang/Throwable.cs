// Stand-in for java.lang.Throwable and its common subclasses as bound by Mono.Android; like there,
// Throwable is a .NET exception that also stands for a Java object.
using System;
using Android.Runtime;
using Java.Interop;

namespace Java.Lang
{
	[Register("java/lang/Throwable", DoNotGenerateAcw = true)]
	public class Throwable : System.Exception, IJavaObject, IJavaPeerable
	{
		static readonly JniPeerMembers _members = new XAPeerMembers("java/lang/Throwable", typeof(Throwable));
		IntPtr _handle = FakeJni.NewHandle();

		public Throwable() { }
		/// <summary>
		/// Unlike in Mono.Android, no constructor here takes a cause, so a wrapped exception cannot
		/// be chained.
		/// </summary>
		public Throwable(string message) : base(message) { }

		public IntPtr Handle => _handle;
		public virtual JniPeerMembers JniPeerMembers => _members;

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing) { _handle = IntPtr.Zero; }
	}

	[Register("java/lang/Exception", DoNotGenerateAcw = true)]
	public class Exception : Throwable
	{
		public Exception() { }
		public Exception(string message) : base(message) { }
	}

	[Register("java/lang/RuntimeException", DoNotGenerateAcw = true)]
	public class RuntimeException : Exception
	{
		public RuntimeException() { }
		public RuntimeException(string message) : base(message) { }
	}

	[Register("java/lang/IllegalStateException", DoNotGenerateAcw = true)]
	public class IllegalStateException : RuntimeException
	{
		public IllegalStateException() { }
		public IllegalStateException(string message) : base(message) { }
	}

	[Register("java/lang/IllegalArgumentException", DoNotGenerateAcw = true)]
	public class IllegalArgumentException : RuntimeException
	{
		public IllegalArgumentException() { }
		public IllegalArgumentException(string message) : base(message) { }
	}
}
