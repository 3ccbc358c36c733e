// Stand-in for the boxed Java primitives (java.lang.Boolean, Integer, Long, Float, Double,
// Character) as bound by Mono.Android.
using Android.Runtime;

namespace Java.Lang
{
	public abstract class Number : Object
	{
		public abstract int IntValue();
		public abstract long LongValue();
		public abstract double DoubleValue();
		public float FloatValue() => (float)DoubleValue();
	}

	[Register("java/lang/Boolean", DoNotGenerateAcw = true)]
	public sealed class Boolean : Object
	{
		readonly bool _value;
		public Boolean(bool value) { _value = value; }
		public static readonly Boolean True = new Boolean(true);
		public static readonly Boolean False = new Boolean(false);
		public bool BooleanValue() => _value;
		public override string ToString() => _value ? "true" : "false";
		public override bool Equals(object obj) => obj is Boolean b && b._value == _value;
		public override int GetHashCode() => _value.GetHashCode();
		public static explicit operator bool(Boolean value) => value._value;
	}

	[Register("java/lang/Integer", DoNotGenerateAcw = true)]
	public sealed class Integer : Number
	{
		readonly int _value;
		public Integer(int value) { _value = value; }
		public static Integer ValueOf(int value) => new Integer(value);
		public override int IntValue() => _value;
		public override long LongValue() => _value;
		public override double DoubleValue() => _value;
		public override string ToString() => _value.ToString(System.Globalization.CultureInfo.InvariantCulture);
		public override bool Equals(object obj) => obj is Integer i && i._value == _value;
		public override int GetHashCode() => _value;
		public static explicit operator int(Integer value) => value._value;
	}

	[Register("java/lang/Long", DoNotGenerateAcw = true)]
	public sealed class Long : Number
	{
		readonly long _value;
		public Long(long value) { _value = value; }
		public static Long ValueOf(long value) => new Long(value);
		public override int IntValue() => (int)_value;
		public override long LongValue() => _value;
		public override double DoubleValue() => _value;
		public override string ToString() => _value.ToString(System.Globalization.CultureInfo.InvariantCulture);
		public override bool Equals(object obj) => obj is Long l && l._value == _value;
		public override int GetHashCode() => _value.GetHashCode();
		public static explicit operator long(Long value) => value._value;
	}

	[Register("java/lang/Float", DoNotGenerateAcw = true)]
	public sealed class Float : Number
	{
		readonly float _value;
		public Float(float value) { _value = value; }
		public override int IntValue() => (int)_value;
		public override long LongValue() => (long)_value;
		public override double DoubleValue() => _value;
		public override string ToString() => _value.ToString(System.Globalization.CultureInfo.InvariantCulture);
		public override bool Equals(object obj) => obj is Float f && f._value.Equals(_value);
		public override int GetHashCode() => _value.GetHashCode();
		public static explicit operator float(Float value) => value._value;
	}

	[Register("java/lang/Double", DoNotGenerateAcw = true)]
	public sealed class Double : Number
	{
		readonly double _value;
		public Double(double value) { _value = value; }
		public override int IntValue() => (int)_value;
		public override long LongValue() => (long)_value;
		public override double DoubleValue() => _value;
		public override string ToString() => _value.ToString(System.Globalization.CultureInfo.InvariantCulture);
		public override bool Equals(object obj) => obj is Double d && d._value.Equals(_value);
		public override int GetHashCode() => _value.GetHashCode();
		public static explicit operator double(Double value) => value._value;
	}

	[Register("java/lang/Character", DoNotGenerateAcw = true)]
	public sealed class Character : Object
	{
		readonly char _value;
		public Character(char value) { _value = value; }
		public static bool IsWhitespace(char ch) => char.IsWhiteSpace(ch);
		public static bool IsDigit(char ch) => char.IsDigit(ch);
		public static bool IsLetter(char ch) => char.IsLetter(ch);
		public override string ToString() => _value.ToString();
	}
}
