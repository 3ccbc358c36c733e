/*
 * Shows HTML in a TextView with clickable links. Setting HtmlText rewrites the markup: empty and
 * adjacent paragraphs become line breaks, and the ql-align center and right classes become inline
 * text-align styles. The HtmlTextView library then formats the result. Each URLSpan in the result
 * is replaced by a span that records an event and opens the link through the platform services.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Android.Content;
using Android.Runtime;
using Android.Text;
using Android.Text.Method;
using Android.Text.Style;
using Android.Text.Util;
using Android.Util;
using Android.Views;
using Android.Widget;
using PrivoDex.Core.ApiLib.Utilities;
using PrivoDex.Core.ApiLib.Utilities.Platform;
using PrivoDex.Droid.Extensions;
using MvvmCross;
using Org.Sufficientlysecure.Htmltextview;

namespace PrivoDex.Droid.Controls
{
	[Register("privodex.droid.controls.HtmlTextView")]
	public class HtmlTextView : TextView
	{
		string _htmlText;

		public HtmlTextView(Context context) : base(context)
		{
			Initialize();
		}

		public HtmlTextView(Context context, IAttributeSet attrs) : base(context, attrs)
		{
			Initialize();
		}

		public HtmlTextView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
		{
			Initialize();
		}

		/// <summary>
		/// Skips Initialize, so an instance created from a Java handle has no auto-link mask or
		/// link movement method.
		/// </summary>
		protected HtmlTextView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}

		public string HtmlText
		{
			get => _htmlText;

			set
			{
				// Assigning the same string again does not render again.
				if (_htmlText == value) return;

				_htmlText = value;

				RenderHtmlText();
			}
		}

		void Initialize()
		{
			AutoLinkMask = MatchOptions.WebUrls;
			// Clickable spans only get taps when the view uses a link movement method.
			MovementMethod = LinkMovementMethod.Instance;
		}

		void RenderHtmlText()
		{
			if (string.IsNullOrEmpty(HtmlText))
			{
				Text = string.Empty;
				return;
			}

			var reducedParagraphText = TryReduceParagraphSpacing(HtmlText);
			reducedParagraphText = ConvertToAndroidCompatibleStyling(reducedParagraphText);

			var spanned = HtmlFormatter.FormatHtml(new HtmlFormatterBuilder().SetHtml(reducedParagraphText));
			// Collects the link spans before trimming and before the view takes the text, and uses
			// their start and end in the formatted result to re-attach them.
			var urlSpans = spanned.GetSpans(0, spanned.Length(), Java.Lang.Class.FromType(typeof(URLSpan)));
			((IEditable)spanned).TrimTrailingWhitespace();
			TextFormatted = spanned;
			var spannable = TextFormatted as ISpannable;
			foreach (var urlSpan in urlSpans.OfType<URLSpan>())
			{
				spannable?.SetSpan(urlSpan, spanned.GetSpanStart(urlSpan), spanned.GetSpanEnd(urlSpan), SpanTypes.ExclusiveExclusive);
			}
			var loadedUrlSpans = spannable.GetSpans(0, spannable.Length(), Java.Lang.Class.FromType(typeof(URLSpan)));

			foreach (var urlSpan in loadedUrlSpans.OfType<URLSpan>())
			{
				MakeLinkClickable(spannable, urlSpan);
			}
		}

		string TryReduceParagraphSpacing(string input)
		{
			var split = "<p></p>";
			// Empty paragraphs such as <p><br></p> become a <p></p> marker, and the text is split
			// at each marker. Each chunk is then processed on its own.
			var paragraphs = Regex.Replace(input, "<p([^>]*)><br>? ?\\/?>?<\\/p>", split).Split(split, StringSplitOptions.None);

			var output = string.Empty;
			for (int i = 0; i < paragraphs.Count(); i++)
			{
				var paragraph = paragraphs[i];
				if (paragraph.StartsWith("<p"))
				{
					var aligments = Regex.Matches(paragraph, "(?<=class=\"ql-align-).*?(?=\">)").Select(match => match.Value).ToList();
					var singleAlignment = false;
					// A single aligned paragraph is left alone; merging needs two or more
					// alignments that are all equal.
					if (aligments.Count > 1)
						singleAlignment = aligments.All(al => al == aligments[0]);
					if (singleAlignment)
					{
						// For example, two ql-align-center paragraphs "a" and "b" become spans
						// "a", <br>, "b" inside one centred paragraph.
						paragraph = paragraph.Replace("p><p", "p><br><p").Replace("<p", "<span").Replace("p>", "span>");
						paragraph = "<p class=\"ql-align-" + aligments[0] + "\">" + paragraph + "</p>";
					}
				}
				if (i == 0)
				{
					output += paragraph;
				}
				else
				{
					output += split + paragraph;
				}
			}

			// Joins adjacent attribute-free paragraphs; "<p>a</p><p><br></p><p>b</p>" ends as
			// "<p>a<br><br>b</p>", so an empty paragraph leaves one extra break.
			return Regex.Replace(output, "</p><p>", "<br>");
		}

		string ConvertToAndroidCompatibleStyling(string input)
		{
			// Only center and right are mapped; right becomes text-align end, and other ql-align
			// classes pass through unchanged.
			return Regex.Replace(Regex.Replace(input, "class=\"ql-align-center\"", "style=\"text-align: center;\""), "class=\"ql-align-right\"", "style=\"text-align: end;\"");
		}

		static void MakeLinkClickable(ISpannable spannable, URLSpan span)
		{
			var start = spannable.GetSpanStart(span);
			var end = spannable.GetSpanEnd(span);
			var flags = spannable.GetSpanFlags(span);
			var clickable = new ClickableLinkSpan(span.URL);
			// Keeps the original range and flags, so the replacement covers exactly the text the
			// URLSpan covered.
			spannable.SetSpan(clickable, start, end, flags);
			spannable.RemoveSpan(span);
		}

		class ClickableLinkSpan : ClickableSpan
		{
			readonly string _url;

			public ClickableLinkSpan(string url)
			{
				_url = url;
			}

			public override void OnClick(View widget)
			{
				// Services are resolved from the IoC container at click time, not when the span is
				// built.
				Mvx.IoCProvider.Resolve<ITrackEventManager>().TrackContentEvent("Link Opened");
				Mvx.IoCProvider.Resolve<IPlatformServices>().OpenLink(_url, new BrowserOptions());
			}
		}
	}
}
