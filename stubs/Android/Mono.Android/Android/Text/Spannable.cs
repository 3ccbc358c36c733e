// Stand-in for the android.text span interfaces and classes (Mono.Android binding): ISpanned,
// ISpannable, IEditable and SpannableStringBuilder keep their text and the spans
// set on ranges of it; edits move the spans as Android does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Android.Runtime;
using Java.Interop;
using Java.Lang;

namespace Android.Text
{
	[Flags]
	public enum SpanTypes
	{
		InclusiveExclusive = 17,
		InclusiveInclusive = 18,
		ExclusiveExclusive = 33,
		ExclusiveInclusive = 34,
		Composing = 256,
		Intermediate = 512,
		PointMark = 18,
		MarkMark = 17,
		MarkPoint = 17,
		PointPoint = 34,
		Paragraph = 51,
		PointMarkMask = 51,
	}

	[Register("android/text/Spanned", "", "Android.Text.ISpannedInvoker")]
	public interface ISpanned : ICharSequence
	{
		int GetSpanEnd(Java.Lang.Object tag);
		SpanTypes GetSpanFlags(Java.Lang.Object tag);
		int GetSpanStart(Java.Lang.Object tag);
		Java.Lang.Object[] GetSpans(int start, int end, Class type);
	}

	[Register("android/text/Spannable", "", "Android.Text.ISpannableInvoker")]
	public interface ISpannable : ISpanned
	{
		void RemoveSpan(Java.Lang.Object what);
		void SetSpan(Java.Lang.Object what, int start, int end, SpanTypes flags);
	}

	[Register("android/text/Editable", "", "Android.Text.IEditableInvoker")]
	public interface IEditable : ISpannable
	{
		IEditable Append(ICharSequence text);
		IEditable Delete(int st, int en);
		IEditable Replace(int st, int en, ICharSequence text);
	}

	public static class IEditableExtensions
	{
		public static IEditable Append(this IEditable self, string text) => self.Append(new Java.Lang.String(text ?? string.Empty));
	}

	[Register("android/text/TextWatcher", "", "Android.Text.ITextWatcherInvoker")]
	public interface ITextWatcher : IJavaObject, IJavaPeerable
	{
		void AfterTextChanged(IEditable s);
		void BeforeTextChanged(ICharSequence s, int start, int count, int after);
		void OnTextChanged(ICharSequence s, int start, int before, int count);
	}

	/// <summary>Text plus spans; the shared part of SpannableString and SpannableStringBuilder.</summary>
	public abstract class SpannableBase : Java.Lang.Object, ISpannable
	{
		protected sealed class Span
		{
			public Java.Lang.Object What;
			public int Start, End;
			public SpanTypes Flags;
		}

		protected readonly StringBuilder Text;
		protected readonly List<Span> Spans = new List<Span>();

		protected SpannableBase(ICharSequence source)
		{
			Text = new StringBuilder(source?.ToString() ?? string.Empty);
			if (source is ISpanned spanned)
				foreach (var what in spanned.GetSpans(0, source.Length(), null))
					Spans.Add(new Span { What = what, Start = spanned.GetSpanStart(what), End = spanned.GetSpanEnd(what), Flags = spanned.GetSpanFlags(what) });
		}

		public char CharAt(int index) => Text[index];
		public int Length() => Text.Length;
		public override string ToString() => Text.ToString();
		public IEnumerator<char> GetEnumerator() => Text.ToString().GetEnumerator();
		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

		Span Find(Java.Lang.Object what) => Spans.FirstOrDefault(s => ReferenceEquals(s.What, what));

		public int GetSpanStart(Java.Lang.Object tag) => Find(tag)?.Start ?? -1;
		public int GetSpanEnd(Java.Lang.Object tag) => Find(tag)?.End ?? -1;
		public SpanTypes GetSpanFlags(Java.Lang.Object tag) => Find(tag)?.Flags ?? 0;

		/// <summary>Spans of the given class (all spans for null) overlapping [start, end], in the
		/// order they were set.</summary>
		public Java.Lang.Object[] GetSpans(int start, int end, Class type)
			=> Spans.Where(s => (type == null || type.IsInstance(s.What)) && s.Start <= end && s.End >= start && (s.Start == s.End || start == end || (s.End != start && s.Start != end)))
				.Select(s => s.What).ToArray();

		public void SetSpan(Java.Lang.Object what, int start, int end, SpanTypes flags)
		{
			if (start < 0 || end < start || end > Text.Length)
				throw new IndexOutOfRangeException("setSpan (" + start + " ... " + end + ") ends beyond length " + Text.Length);
			var span = Find(what);
			if (span == null)
				Spans.Add(span = new Span { What = what });
			span.Start = start;
			span.End = end;
			span.Flags = flags;
		}

		public void RemoveSpan(Java.Lang.Object what) => Spans.RemoveAll(s => ReferenceEquals(s.What, what));
	}

	[Register("android/text/SpannableStringBuilder", DoNotGenerateAcw = true)]
	public class SpannableStringBuilder : SpannableBase, IEditable
	{
		public SpannableStringBuilder() : base(null) { }
		public SpannableStringBuilder(string text) : base(new Java.Lang.String(text ?? string.Empty)) { }

		/// <summary>Replaces [st, en) by text. Span boundaries after the range move by the change in
		/// length; boundaries inside it collapse to its start; at a pure insertion point a boundary
		/// moves after the new text when it is a "point" (exclusive start, inclusive end). Empty
		/// exclusive spans left by a deletion are dropped.</summary>
		public IEditable Replace(int st, int en, ICharSequence text)
		{
			if (st < 0 || en < st || en > Text.Length)
				throw new IndexOutOfRangeException("replace (" + st + " ... " + en + ") of length " + Text.Length);
			var insert = text?.ToString() ?? string.Empty;
			var n = insert.Length;
			Text.Remove(st, en - st).Insert(st, insert);
			foreach (var s in Spans)
			{
				s.Start = Move(s.Start, st, en, n, ((int)s.Flags & 0xF0) == 0x20);
				s.End = Move(s.End, st, en, n, ((int)s.Flags & 0x0F) == 0x02);
			}
			if (en > st)
				Spans.RemoveAll(s => s.Start == s.End && s.Flags == SpanTypes.ExclusiveExclusive);
			if (text is ISpanned spanned)
				foreach (var what in spanned.GetSpans(0, text.Length(), null))
					SetSpan(what, st + spanned.GetSpanStart(what), st + spanned.GetSpanEnd(what), spanned.GetSpanFlags(what));
			return this;
		}

		static int Move(int pos, int st, int en, int n, bool point)
		{
			if (pos < st) return pos;
			if (pos > en || (pos == en && en > st)) return pos + n - (en - st);
			if (pos == st && st == en) return point ? st + n : st;
			return st;
		}

		public IEditable Append(ICharSequence text) => Replace(Text.Length, Text.Length, text);
		public IEditable Delete(int st, int en) => Replace(st, en, null);
	}
}
