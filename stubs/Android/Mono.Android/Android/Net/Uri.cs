// Stand-in for android.net.Uri (Mono.Android binding): an immutable URI reference split into
// scheme, authority, path, query and fragment, parsed like Android does (lenient, no validation).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Android.OS;
using Android.Runtime;

namespace Android.Net
{
	[Register("android/net/Uri", DoNotGenerateAcw = true)]
	public abstract class Uri : Java.Lang.Object, IParcelable, IComparable
	{
		static readonly Regex Parts = new Regex(@"^(?:([a-zA-Z][a-zA-Z0-9+.\-]*):)?(?://([^/?#]*))?([^?#]*)(?:\?([^#]*))?(?:#(.*))?$", RegexOptions.Singleline);

		protected Uri() { }

		public static Uri Parse(string uriString)
		{
			if (uriString == null) throw new ArgumentNullException(nameof(uriString));
			return new StringUri(uriString);
		}

		public static Uri FromFile(Java.IO.File file)
		{
			if (file == null) throw new ArgumentNullException(nameof(file));
			return Parse("file://" + string.Join("/", file.AbsolutePath.Replace('\\', '/').Split('/').Select(s => Encode(s))));
		}

		public static Uri WithAppendedPath(Uri baseUri, string pathSegment)
		{
			var s = baseUri.ToString();
			var cut = s.IndexOfAny(new[] { '?', '#' });
			var head = cut < 0 ? s : s.Substring(0, cut);
			var tail = cut < 0 ? string.Empty : s.Substring(cut);
			// The segment is percent-encoded here, so "a/b" is appended as "a%2Fb"; Android's
			// withAppendedPath appends it as already encoded.
			return Parse(head.TrimEnd('/') + "/" + Encode(pathSegment) + tail);
		}

		/// <summary>Percent-encodes everything except letters, digits and "_-!.~'()*".</summary>
		public static string Encode(string s) => Encode(s, null);

		public static string Encode(string s, string allow)
		{
			if (s == null) return null;
			var sb = new System.Text.StringBuilder();
			foreach (var b in System.Text.Encoding.UTF8.GetBytes(s))
			{
				var c = (char)b;
				if (b < 128 && (char.IsLetterOrDigit(c) || "_-!.~'()*".IndexOf(c) >= 0 || (allow != null && allow.IndexOf(c) >= 0)))
					sb.Append(c);
				else
					sb.Append('%').Append(b.ToString("X2"));
			}
			return sb.ToString();
		}

		public static string Decode(string s) => s == null ? null : System.Uri.UnescapeDataString(s);

		public abstract string Scheme { get; }
		public abstract string EncodedAuthority { get; }
		public abstract string EncodedPath { get; }
		public abstract string EncodedQuery { get; }
		public abstract string EncodedFragment { get; }

		public string Authority => Decode(EncodedAuthority);
		public string Path => Decode(EncodedPath);
		public string Query => Decode(EncodedQuery);
		public string Fragment => Decode(EncodedFragment);

		string HostPort => EncodedAuthority == null ? null : EncodedAuthority.Substring(EncodedAuthority.LastIndexOf('@') + 1);

		public string Host
		{
			get
			{
				var hp = HostPort;
				if (hp == null) return null;
				var colon = hp.LastIndexOf(':');
				return Decode(colon >= 0 && !hp.EndsWith("]") ? hp.Substring(0, colon) : hp);
			}
		}

		public int Port
		{
			get
			{
				var hp = HostPort;
				var colon = hp?.LastIndexOf(':') ?? -1;
				return colon >= 0 && int.TryParse(hp.Substring(colon + 1), out var port) ? port : -1;
			}
		}

		public IList<string> PathSegments => EncodedPath.Split('/').Where(s => s.Length > 0).Select(Decode).ToList();
		public string LastPathSegment => PathSegments.LastOrDefault();

		public int CompareTo(object obj) => string.CompareOrdinal(ToString(), obj?.ToString());
		public override bool Equals(object obj) => obj is Uri u && u.ToString() == ToString();
		public override int GetHashCode() => ToString().GetHashCode();

		sealed class StringUri : Uri
		{
			readonly string _text;
			readonly Match _m;

			public StringUri(string text)
			{
				_text = text;
				_m = Parts.Match(text);
			}

			string Group(int i) => _m.Success && _m.Groups[i].Success ? _m.Groups[i].Value : null;

			public override string Scheme => Group(1);
			public override string EncodedAuthority => Group(2);
			/// <summary>
			/// A URI with no slash after its scheme, like "urn:x", still gives its text as path
			/// here; Android treats it as opaque and gives a null path.
			/// </summary>
			public override string EncodedPath => Group(3) ?? string.Empty;
			public override string EncodedQuery => Group(4);
			public override string EncodedFragment => Group(5);
			public override string ToString() => _text;
		}
	}
}
