// Stand-in for the Java side of the org.sufficientlysecure.htmltextview library (bound by Org.Sufficientlysecure.HtmlTextView): the builder
// keeps the HTML it is given, and formatHtml turns it into styled text: tags are dropped, line and
// paragraph breaks become new lines, entities are decoded and each <a href> becomes a URLSpan.
using System.Net;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using Android.Runtime;
using Android.Text;
using Android.Text.Style;
using Java.Interop;

namespace Org.Sufficientlysecure.Htmltextview
{
	static unsafe class HtmlTextViewLibrary
	{
		const string BuilderType = "org/sufficientlysecure/htmltextview/HtmlFormatterBuilder";
		static readonly ConditionalWeakTable<object, string> Html = new ConditionalWeakTable<object, string>();
		static readonly Regex Token = new Regex(@"<a\s[^>]*href\s*=\s*[""']([^""']*)[""'][^>]*>|</a\s*>|<br\s*/?>|</p\s*>|</div\s*>|</li\s*>|<[^>]*>|[^<]+", RegexOptions.IgnoreCase);

		internal static void Register()
		{
			JavaLibraries.Register(BuilderType, "setHtml.(Ljava/lang/String;)L" + BuilderType + ";", (self, args) =>
			{
				Html.AddOrUpdate(self, JNIEnv.GetString(JavaLibraries.Handle(args[0]), JniHandleOwnership.DoNotTransfer));
				return (Java.Lang.Object)self;
			});
			JavaLibraries.Register("org/sufficientlysecure/htmltextview/HtmlFormatter", "formatHtml.(L" + BuilderType + ";)Landroid/text/Spanned;", (self, args) =>
			{
				var builder = Java.Lang.Object.GetObject<Java.Lang.Object>(JavaLibraries.Handle(args[0]), JniHandleOwnership.DoNotTransfer);
				return Format(builder != null && Html.TryGetValue(builder, out var html) ? html : string.Empty);
			});
		}

		static SpannableStringBuilder Format(string html)
		{
			var text = new SpannableStringBuilder();
			string href = null;
			var linkStart = 0;
			foreach (Match token in Token.Matches(html ?? string.Empty))
			{
				var value = token.Value;
				if (token.Groups[1].Success)
				{
					href = WebUtility.HtmlDecode(token.Groups[1].Value);
					linkStart = text.Length();
				}
				else if (value.StartsWith("</a", System.StringComparison.OrdinalIgnoreCase))
				{
					if (href != null && text.Length() > linkStart)
						text.SetSpan(new URLSpan(href), linkStart, text.Length(), SpanTypes.ExclusiveExclusive);
					href = null;
				}
				else if (value.StartsWith("<"))
				{
					if (Regex.IsMatch(value, @"^<(br|/p|/div|/li)", RegexOptions.IgnoreCase))
						text.Append("\n");
				}
				else
				{
					text.Append(WebUtility.HtmlDecode(value));
				}
			}
			return text;
		}
	}
}
