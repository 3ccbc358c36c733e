// Stand-in for android.text.Html (its image-getter interface), TextUtils and InputTypes
// (Mono.Android binding).
using System;
using Android.Runtime;
using Java.Interop;

namespace Android.Text
{
	[Register("android/text/Html", DoNotGenerateAcw = true)]
	public class Html : Java.Lang.Object
	{
		/// <summary>
		/// This stub's image getter declares no members, unlike Android's Html.ImageGetter, which
		/// has getDrawable to return the drawable for an image source.
		/// </summary>
		[Register("android/text/Html$ImageGetter", "", "Android.Text.Html/IImageGetterInvoker")]
		public interface IImageGetter : IJavaObject, IJavaPeerable
		{
		}
	}

	public static class TextUtils
	{
		[Register("android/text/TextUtils$TruncateAt", DoNotGenerateAcw = true)]
		public sealed class TruncateAt : Java.Lang.Object
		{
			readonly string _name;
			TruncateAt(string name) { _name = name; }
			public static TruncateAt Start { get; } = new TruncateAt("START");
			public static TruncateAt Middle { get; } = new TruncateAt("MIDDLE");
			public static TruncateAt End { get; } = new TruncateAt("END");
			public override string ToString() => _name;
		}
	}

	[Flags]
	public enum InputTypes
	{
		Null = 0,
		ClassText = 1,
		ClassNumber = 2,
		ClassPhone = 3,
		ClassDatetime = 4,
		TextVariationUri = 16,
		TextVariationEmailAddress = 32,
		TextVariationPersonName = 96,
		TextVariationPassword = 128,
		TextVariationVisiblePassword = 144,
		TextFlagCapCharacters = 4096,
		TextFlagCapWords = 8192,
		TextFlagCapSentences = 16384,
		TextFlagAutoCorrect = 32768,
		TextFlagMultiLine = 131072,
		TextFlagNoSuggestions = 524288,
		NumberFlagSigned = 4096,
		NumberFlagDecimal = 8192,
		NumberVariationPassword = 16,
	}
}

namespace Android.Text.Method
{
	[Register("android/text/method/MovementMethod", "", "Android.Text.Method.IMovementMethodInvoker")]
	public interface IMovementMethod : IJavaObject, IJavaPeerable
	{
	}

	[Register("android/text/method/LinkMovementMethod", DoNotGenerateAcw = true)]
	public class LinkMovementMethod : Java.Lang.Object, IMovementMethod
	{
		public static IMovementMethod Instance { get; } = new LinkMovementMethod();
	}
}

namespace Android.Text.Util
{
	[Flags]
	public enum MatchOptions { WebUrls = 1, EmailAddresses = 2, PhoneNumbers = 4, MapAddresses = 8, All = 15 }
}
