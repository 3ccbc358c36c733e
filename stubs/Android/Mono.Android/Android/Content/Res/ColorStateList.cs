// Stand-in for android.content.res.ColorStateList (Mono.Android binding): colours per view state.
using System;
using Android.Graphics;
using Android.Runtime;

namespace Android.Content.Res
{
	/// <summary>
	/// Stores state sets with matching colours but offers no lookup, unlike Android's
	/// GetColorForState and DefaultColor.
	/// </summary>
	[Register("android/content/res/ColorStateList", DoNotGenerateAcw = true)]
	public class ColorStateList : Java.Lang.Object
	{
		readonly int[][] _states;
		readonly int[] _colors;

		public ColorStateList(int[][] states, int[] colors)
		{
			_states = states ?? throw new ArgumentNullException(nameof(states));
			_colors = colors ?? throw new ArgumentNullException(nameof(colors));
		}

		public static ColorStateList ValueOf(Color color) => new ColorStateList(new[] { Array.Empty<int>() }, new int[] { color });
	}
}
