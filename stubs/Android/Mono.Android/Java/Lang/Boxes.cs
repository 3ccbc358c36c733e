// Stand-in for the boxed Java primitives (java.lang.Boolean, Integer, Long, Float, Double,
// Character) as bound by Mono.Android.
using Android.Runtime;

namespace Java.Lang
{
	/// <summary>
	/// Mono.Android's Number declares IntValue, LongValue, FloatValue and DoubleValue, but this one
	/// declares none, and no box here exposes its number.
	/// </summary>
	public abstract class Number : Object
	{
	}

	[Register("java/lang/Boolean", DoNotGenerateAcw = true)]
	public sealed class Boolean : Object
	{
		readonly bool _value;
		public Boolean(bool value) { _value = value; }
		public bool BooleanValue() => _value;
		public override string ToString() => _value ? "true" : "false";
		public override bool Equals(object obj) => obj is Boolean b && b._value == _value;
		public override int GetHashCode() => _value.GetHashCode();
	}

	[Register("java/lang/Integer", DoNotGenerateAcw = true)]
	public sealed class Integer : Number
	{
		readonly int _value;
		public Integer(int value) { _value = value; }
		public override string ToString() => _value.ToString(System.Globalization.CultureInfo.InvariantCulture);
		public override bool Equals(object obj) => obj is Integer i && i._value == _value;
		public override int GetHashCode() => _value;
	}

	[Register("java/lang/Long", DoNotGenerateAcw = true)]
	public sealed class Long : Number
	{
		readonly long _value;
		public Long(long value) { _value = value; }
		public override string ToString() => _value.ToString(System.Globalization.CultureInfo.InvariantCulture);
		public override bool Equals(object obj) => obj is Long l && l._value == _value;
		public override int GetHashCode() => _value.GetHashCode();
	}

	[Register("java/lang/Float", DoNotGenerateAcw = true)]
	public sealed class Float : Number
	{
		readonly float _value;
		public Float(float value) { _value = value; }
		/// <summary>
		/// Here and in Double, whole values print without a fraction ("1" for 1.0f), where Java
		/// prints "1.0".
		/// </summary>
		public override string ToString() => _value.ToString(System.Globalization.CultureInfo.InvariantCulture);
		public override bool Equals(object obj) => obj is Float f && f._value.Equals(_value);
		public override int GetHashCode() => _value.GetHashCode();
	}

	[Register("java/lang/Double", DoNotGenerateAcw = true)]
	public sealed class Double : Number
	{
		readonly double _value;
		public Double(double value) { _value = value; }
		public override string ToString() => _value.ToString(System.Globalization.CultureInfo.InvariantCulture);
		public override bool Equals(object obj) => obj is Double d && d._value.Equals(_value);
		public override int GetHashCode() => _value.GetHashCode();
	}

	[Register("java/lang/Character", DoNotGenerateAcw = true)]
	public sealed class Character : Object
	{
		readonly char _value;
		public static bool IsWhitespace(char ch) => char.IsWhiteSpace(ch);
		public override string ToString() => _value.ToString();
	}
}
