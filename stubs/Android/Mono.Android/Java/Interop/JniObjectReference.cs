// Stand-in for Java.Interop's JNI reference and argument structs: plain values that carry a fake
// handle (there is no Java VM on this machine).
using System;

namespace Java.Interop
{
	public enum JniObjectReferenceType { Invalid, Local, Global, WeakGlobal }

	public struct JniObjectReference
	{
		public IntPtr Handle { get; }
		public JniObjectReferenceType Type { get; }

		public JniObjectReference(IntPtr handle, JniObjectReferenceType type = JniObjectReferenceType.Local)
		{
			Handle = handle;
			Type = type;
		}
	}

	/// <summary>One argument of a JNI call; holds the value as a 64-bit pattern or a reference.</summary>
	public struct JniArgumentValue
	{
		readonly long _bits;

		public JniArgumentValue(bool value) { _bits = value ? 1 : 0; }
		public JniArgumentValue(int value) { _bits = value; }
		public JniArgumentValue(long value) { _bits = value; }
		public JniArgumentValue(float value) { _bits = BitConverter.SingleToInt32Bits(value); }
		public JniArgumentValue(IntPtr value) { _bits = (long)value; }

		internal IntPtr Handle => new IntPtr(_bits);

		public override string ToString() => "JniArgumentValue(" + _bits + ")";
	}

	/// <summary>Marks a bound generic Java type with its Java type parameter names.</summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Method, AllowMultiple = false)]
	public sealed class JavaTypeParametersAttribute : Attribute
	{
		public JavaTypeParametersAttribute(string[] typeParameters) { TypeParameters = typeParameters; }
		public string[] TypeParameters { get; }
	}
}
