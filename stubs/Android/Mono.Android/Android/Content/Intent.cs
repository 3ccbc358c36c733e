// Stand-in for android.content.Intent, ComponentName and ClipData (Mono.Android
// binding): an intent keeps its action, data, type, flags, target component and an extras bundle.
using System;
using System.Collections.Generic;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;

namespace Android.Content
{
	/// <summary>
	/// An intent keeps its action, data, type, flags, component, package, categories and extras in
	/// plain fields, and the extras Bundle is made on the first write. ComponentName compares by
	/// package and class name, and ClipData only reads its items.
	/// </summary>
	[Flags]
	public enum ActivityFlags
	{
		GrantReadUriPermission = 0x1,
		GrantWriteUriPermission = 0x2,
		ClearTask = 0x8000,
		NoAnimation = 0x10000,
		ReorderToFront = 0x20000,
		ClearTop = 0x4000000,
		NewTask = 0x10000000,
		SingleTop = 0x20000000,
		NoHistory = 0x40000000,
	}

	[Register("android/content/Intent", DoNotGenerateAcw = true)]
	public class Intent : Java.Lang.Object, IParcelable
	{
		public const string ActionMain = "android.intent.action.MAIN";
		public const string ActionView = "android.intent.action.VIEW";
		public const string ActionPick = "android.intent.action.PICK";
		public const string ActionSend = "android.intent.action.SEND";
		public const string ActionChooser = "android.intent.action.CHOOSER";
		public const string CategoryDefault = "android.intent.category.DEFAULT";
		public const string CategoryBrowsable = "android.intent.category.BROWSABLE";
		public const string CategoryLauncher = "android.intent.category.LAUNCHER";
		public const string ExtraAllowMultiple = "android.intent.extra.ALLOW_MULTIPLE";
		public const string ExtraInitialIntents = "android.intent.extra.INITIAL_INTENTS";
		public const string ExtraIntent = "android.intent.extra.INTENT";
		public const string ExtraText = "android.intent.extra.TEXT";
		public const string ExtraSubject = "android.intent.extra.SUBJECT";
		public const string ExtraTitle = "android.intent.extra.TITLE";

		Bundle _extras;
		readonly List<string> _categories = new List<string>();

		public Intent() { }
		public Intent(string action) { Action = action; }
		public Intent(string action, Android.Net.Uri uri) { Action = action; Data = uri; }
		public Intent(Context packageContext, Type type) { Component = new ComponentName(packageContext, type); }

		public string Action { get; set; }
		public Android.Net.Uri Data { get; set; }
		public string DataString => Data?.ToString();
		public string Type { get; set; }
		public ActivityFlags Flags { get; set; }
		public ComponentName Component { get; set; }
		public string Package { get; set; }
		public ClipData ClipData { get; set; }
		public ICollection<string> Categories => _categories.Count == 0 ? null : _categories.ToArray();

		/// <summary>A copy of the extras, or null when there are none.</summary>
		public Bundle Extras => _extras == null ? null : new Bundle(_extras);

		Bundle ExtrasForWrite => _extras ??= new Bundle();
		Intent Put(string name, object value) { ExtrasForWrite.PutObject(name, value); return this; }

		public Intent PutExtra(string name, string value) => Put(name, value);
		public Intent PutExtra(string name, bool value) => Put(name, value);
		public Intent PutExtra(string name, int value) => Put(name, value);
		public Intent PutExtra(string name, IParcelable value) => Put(name, value);
		public Intent PutExtra(string name, IParcelable[] value) => Put(name, value);
		public Intent PutExtra(string name, Java.Lang.ICharSequence value) => Put(name, value);
		public void RemoveExtra(string name) => _extras?.Remove(name);

		public string GetStringExtra(string name) => _extras?.GetString(name);
		public int GetIntExtra(string name, int defaultValue) => _extras?.GetInt(name, defaultValue) ?? defaultValue;

		public Intent SetData(Android.Net.Uri data) { Data = data; Type = null; return this; }
		public Intent SetType(string type) { Type = type; Data = null; return this; }
		public Intent SetDataAndType(Android.Net.Uri data, string type) { Data = data; Type = type; return this; }
		public Intent SetFlags(ActivityFlags flags) { Flags = flags; return this; }
		public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }
		public Intent SetComponent(ComponentName component) { Component = component; return this; }
		public Intent SetPackage(string packageName) { Package = packageName; return this; }
		public Intent AddCategory(string category) { if (!_categories.Contains(category)) _categories.Add(category); return this; }

		public ComponentName ResolveActivity(PackageManager pm)
		{
			if (Component != null) return Component;
			// The stub PackageManager matches on the action alone and gets flags 0 here, whereas
			// Android passes default-only matching and also matches data, type and categories.
			var info = pm?.ResolveActivity(this, 0);
			return info == null ? null : new ComponentName(info.ActivityInfo.PackageName, info.ActivityInfo.Name);
		}

		public static Intent CreateChooser(Intent target, string title) => CreateChooser(target, title == null ? null : new Java.Lang.String(title));
		public static Intent CreateChooser(Intent target, Java.Lang.ICharSequence title)
		{
			var chooser = new Intent(ActionChooser);
			chooser.PutExtra(ExtraIntent, target);
			if (title != null) chooser.PutExtra(ExtraTitle, title);
			return chooser;
		}

		public override string ToString() => "Intent { act=" + Action + " dat=" + Data + " cmp=" + Component + " }";
	}

	[Register("android/content/ComponentName", DoNotGenerateAcw = true)]
	public sealed class ComponentName : Java.Lang.Object, IParcelable
	{
		public ComponentName(string pkg, string cls) { PackageName = pkg; ClassName = cls; }
		public ComponentName(Context pkg, Type cls) : this(pkg?.PackageName ?? Context.AppPackageName, cls.FullName) { ManagedType = cls; }

		public string PackageName { get; }
		public string ClassName { get; }
		/// <summary>The managed activity type when the component was made from one.</summary>
		public Type ManagedType { get; }
		public string FlattenToString() => PackageName + "/" + ClassName;
		public override bool Equals(object obj) => obj is ComponentName c && c.PackageName == PackageName && c.ClassName == ClassName;
		public override int GetHashCode() => (PackageName + "/" + ClassName).GetHashCode();
		public override string ToString() => "ComponentInfo{" + FlattenToString() + "}";
	}

	[Register("android/content/ClipData", DoNotGenerateAcw = true)]
	public class ClipData : Java.Lang.Object, IParcelable
	{
		readonly List<Item> _items = new List<Item>();

		/// <summary>
		/// Label stays null and nothing fills the item list here, unlike Android's ClipData, which
		/// is built from a label and a first item.
		/// </summary>
		public string Label { get; }
		public int ItemCount => _items.Count;
		public Item GetItemAt(int index) => _items[index];

		[Register("android/content/ClipData$Item", DoNotGenerateAcw = true)]
		public class Item : Java.Lang.Object
		{
			public string Text { get; }
			public Android.Net.Uri Uri { get; }
			public Intent Intent { get; }
		}
	}
}
