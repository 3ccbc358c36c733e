// Stand-in for java.lang.CharSequence / java.lang.String as bound by Mono.Android.
using System;
using System.Collections;
using System.Collections.Generic;
using Android.Runtime;
using Java.Interop;

namespace Java.Lang
{
	[Register("java/lang/CharSequence", "", "Java.Lang.ICharSequenceInvoker")]
	public interface ICharSequence : IJavaObject, IJavaPeerable, IEnumerable<char>
	{
		char CharAt(int index);
		int Length();
		string ToString();
	}

	[Register("java/lang/String", DoNotGenerateAcw = true)]
	public sealed class String : Object, ICharSequence, IComparable
	{
		readonly string _value;

		public String() : this(string.Empty) { }
		public String(string value) { _value = value ?? string.Empty; }

		/// <summary>
		/// An index out of range throws IndexOutOfRangeException here, not Java's
		/// StringIndexOutOfBoundsException.
		/// </summary>
		public char CharAt(int index) => _value[index];
		public int Length() => _value.Length;
		public override string ToString() => _value;
		public override bool Equals(object obj) => obj is String s ? s._value == _value : obj is string t && t == _value;
		public override int GetHashCode() => _value.GetHashCode();
		public int CompareTo(object obj) => string.CompareOrdinal(_value, obj?.ToString());
		public IEnumerator<char> GetEnumerator() => _value.GetEnumerator();
		IEnumerator IEnumerable.GetEnumerator() => _value.GetEnumerator();
	}
}

namespace Android.Runtime
{
}
