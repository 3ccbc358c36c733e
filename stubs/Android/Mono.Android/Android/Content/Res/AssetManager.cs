// Stand-in for android.content.res.AssetManager (Mono.Android binding): opens files from an
// "Assets" folder next to the app.
using System;
using System.IO;
using Android.Runtime;

namespace Android.Content.Res
{
	[Register("android/content/res/AssetManager", DoNotGenerateAcw = true)]
	public sealed class AssetManager : Java.Lang.Object
	{
		internal AssetManager() { }
	}
}
