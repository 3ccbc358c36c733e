// Stand-in for the android.text.style spans the app uses (Mono.Android binding): a clickable span
// the app subclasses and the link span the HTML parser sets.
using System;
using Android.Runtime;
using Android.Views;

namespace Android.Text.Style
{
	[Register("android/text/style/CharacterStyle", DoNotGenerateAcw = true)]
	public abstract class CharacterStyle : Java.Lang.Object
	{
		protected CharacterStyle() { }
		protected CharacterStyle(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
	}

	[Register("android/text/style/ClickableSpan", DoNotGenerateAcw = true)]
	public abstract class ClickableSpan : CharacterStyle
	{
		protected ClickableSpan() { }
		protected ClickableSpan(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		public abstract void OnClick(View widget);
	}

	[Register("android/text/style/URLSpan", DoNotGenerateAcw = true)]
	public class URLSpan : ClickableSpan
	{
		public URLSpan(string url) { URL = url; }

		public virtual string URL { get; }

		/// <summary>Opens the link with an ACTION_VIEW intent, as Android does.</summary>
		public override void OnClick(View widget)
			=> widget?.Context?.StartActivity(new Android.Content.Intent(Android.Content.Intent.ActionView, Android.Net.Uri.Parse(URL)));
	}
}
