// Stand-in for android.content.res.Resources, Resources.Theme, TypedArray and Configuration
// (Mono.Android binding). Values come from the app parts' own Resources/values*/*.xml files
// (dimen, string, color, bool, integer), found through the resource id registry; dimensions are
// turned into pixels with the display density.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Android.Content.Res
{
	public class NotFoundException : Java.Lang.RuntimeException
	{
		public NotFoundException(string message) : base(message) { }
	}

	[Register("android/content/res/Resources", DoNotGenerateAcw = true)]
	public class Resources : Java.Lang.Object
	{
		static readonly Dictionary<string, Dictionary<(string, string), string>> ValuesByFolder = new Dictionary<string, Dictionary<(string, string), string>>();

		public Resources() { }

		public virtual DisplayMetrics DisplayMetrics => Display.Metrics;

		public Theme NewTheme() => new Theme(this);

		/// <summary>The raw text of a value resource ("16dp", "#ff0000", "Hello"), or null.</summary>
		internal string GetRawValue(int id, out string type)
		{
			type = ResourceIdRegistry.GetTypeName(id);
			var name = ResourceIdRegistry.GetName(id);
			var folder = ResourceIdRegistry.OwnerOf(id)?.Folder;
			if (type == null || name == null || folder == null)
				return null;
			var values = LoadValues(folder);
			var tag = type == "dimen" ? "dimen" : type;
			return values.TryGetValue((tag, name), out var v) ? ResolveValue(v) : null;
		}

		string ResolveValue(string value)
		{
			// A value may point at another value resource, e.g. "@dimen/margin".
			for (var depth = 0; depth < 8 && value != null && value.StartsWith("@") && !value.StartsWith("@+"); depth++)
			{
				var id = ResourceIdRegistry.ResolveReference(value);
				if (id == 0)
					break;
				value = GetRawValue(id, out _);
			}
			return value;
		}

		static Dictionary<(string, string), string> LoadValues(string folder)
		{
			lock (ValuesByFolder)
			{
				if (ValuesByFolder.TryGetValue(folder, out var cached))
					return cached;
				var values = new Dictionary<(string, string), string>();
				var dir = Path.Combine(folder, "values");
				if (Directory.Exists(dir))
				{
					foreach (var file in Directory.EnumerateFiles(dir, "*.xml"))
					{
						XDocument doc;
						try { doc = XDocument.Load(file); }
						catch (global::System.Xml.XmlException) { continue; }
						foreach (var e in doc.Root?.Elements() ?? Enumerable.Empty<XElement>())
						{
							var name = (string)e.Attribute("name");
							if (name == null) continue;
							var tag = e.Name.LocalName == "item" ? ((string)e.Attribute("type") ?? "item") : e.Name.LocalName;
							values[(tag, name.Replace('.', '_'))] = e.Value.Trim();
						}
					}
				}
				ValuesByFolder[folder] = values;
				return values;
			}
		}

		string Require(int id, out string type)
			=> GetRawValue(id, out type) ?? throw new NotFoundException("Resource ID #0x" + id.ToString("x"));

		public virtual float GetDimension(int id) => ParseDimension(Require(id, out _), DisplayMetrics);

		internal static float ParseDimension(string value, DisplayMetrics metrics)
		{
			var units = new (string Suffix, ComplexUnitType Unit)[] { ("dip", ComplexUnitType.Dip), ("dp", ComplexUnitType.Dip), ("sp", ComplexUnitType.Sp), ("px", ComplexUnitType.Px), ("pt", ComplexUnitType.Pt), ("in", ComplexUnitType.In), ("mm", ComplexUnitType.Mm) };
			foreach (var (suffix, unit) in units)
				if (value.EndsWith(suffix, StringComparison.Ordinal))
					return TypedValue.ApplyDimension(unit, float.Parse(value.Substring(0, value.Length - suffix.Length), CultureInfo.InvariantCulture), metrics);
			return float.Parse(value, CultureInfo.InvariantCulture);
		}

		public virtual string GetString(int id) => Unescape(Require(id, out _));

		static string Unescape(string s) => s.Replace("\\'", "'").Replace("\\\"", "\"").Replace("\\n", "\n").Trim('"');

		public virtual ColorStateList GetColorStateList(int id, Theme theme)
		{
			var raw = GetRawValue(id, out _);
			// A missing or non-hex colour gives black here, where Android throws
			// NotFoundException.
			return raw != null && raw.StartsWith("#") ? ColorStateList.ValueOf(Color.ParseColor(raw)) : ColorStateList.ValueOf(Color.Black);
		}

		public virtual Drawable GetDrawable(int id, Theme theme)
		{
			if (id == 0)
				throw new NotFoundException("Resource ID #0x0");
			var raw = ResourceIdRegistry.GetTypeName(id) == "color" ? GetRawValue(id, out _) : null;
			// A drawable that is not a colour comes back as a bare Drawable carrying only its id,
			// whereas Android decodes the resource.
			return raw != null && raw.StartsWith("#") ? new ColorDrawable(Color.ParseColor(raw)) : new Drawable { ResourceId = id };
		}

		/// <summary>
		/// defPackage is ignored here, and so is any package written before a colon.
		/// </summary>
		public virtual int GetIdentifier(string name, string defType, string defPackage)
		{
			if (string.IsNullOrEmpty(name))
				return 0;
			// "type/name" and "package:type/name" forms are accepted as well.
			var colon = name.IndexOf(':');
			if (colon >= 0) name = name.Substring(colon + 1);
			var slash = name.IndexOf('/');
			if (slash >= 0) { defType = name.Substring(0, slash); name = name.Substring(slash + 1); }
			return defType == null ? 0 : ResourceIdRegistry.GetId(defType, name);
		}

		[Register("android/content/res/Resources$Theme", DoNotGenerateAcw = true)]
		public sealed class Theme : Java.Lang.Object
		{
			internal Theme(Resources resources) { Resources = resources; }
			public Resources Resources { get; }
			public TypedArray ObtainStyledAttributes(IAttributeSet set, int[] attrs, int defStyleAttr, int defStyleRes) => new TypedArray(Resources, set, attrs);
			/// <summary>
			/// Always false here, so theme attributes are never resolved, unlike Android.
			/// </summary>
			public bool ResolveAttribute(int resid, TypedValue outValue, bool resolveRefs) => false;
		}
	}

	/// <summary>The values of the attributes a view asked for, read from its layout XML. Index i
	/// stands for attrs[i] (a styleable array), matched by attribute name.</summary>
	[Register("android/content/res/TypedArray", DoNotGenerateAcw = true)]
	public class TypedArray : Java.Lang.Object
	{
		readonly Resources _resources;
		readonly string[] _values;

		internal TypedArray(Resources resources, IAttributeSet set, int[] attrs)
		{
			_resources = resources;
			attrs ??= Array.Empty<int>();
			_values = new string[attrs.Length];
			if (set == null)
				return;
			for (var i = 0; i < attrs.Length; i++)
			{
				var name = ResourceIdRegistry.GetName(attrs[i]);
				if (name == null) continue;
				for (var a = 0; a < set.AttributeCount; a++)
					if (string.Equals(set.GetAttributeName(a), name, StringComparison.OrdinalIgnoreCase))
						_values[i] = set.GetAttributeValue(a);
			}
		}

		string Get(int index) => index >= 0 && index < _values.Length ? _values[index] : null;

		public string GetString(int index)
		{
			var v = Get(index);
			if (v != null && v.StartsWith("@string/"))
			{
				var id = ResourceIdRegistry.ResolveReference(v);
				return id == 0 ? v : _resources.GetString(id);
			}
			return v;
		}

		public string GetText(int index) => GetString(index);
		public bool GetBoolean(int index, bool defValue) => Get(index) is string v ? v == "true" : defValue;
		public int GetResourceId(int index, int defValue) => Get(index) is string v && v.StartsWith("@") ? ResourceIdRegistry.ResolveReference(v) : defValue;
		public Color GetColor(int index, int defValue) => Get(index) is string v && v.StartsWith("#") ? Color.ParseColor(v) : new Color(defValue);

		public float GetDimension(int index, float defValue)
		{
			var v = Get(index);
			if (v == null) return defValue;
			if (v.StartsWith("@")) { var id = ResourceIdRegistry.ResolveReference(v); return id == 0 ? defValue : _resources.GetDimension(id); }
			return Resources.ParseDimension(v, _resources.DisplayMetrics);
		}

		public int GetDimensionPixelSize(int index, int defValue) => (int)(GetDimension(index, defValue) + 0.5f);

		/// <summary>
		/// Does nothing here, whereas Android returns the array to a pool and throws if it is
		/// recycled twice.
		/// </summary>
		public void Recycle() { }
	}

	[Register("android/content/res/Configuration", DoNotGenerateAcw = true)]
	public sealed class Configuration : Java.Lang.Object
	{
		public Configuration() { }
	}
}
