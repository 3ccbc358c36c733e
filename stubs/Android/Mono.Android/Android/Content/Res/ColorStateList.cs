// Stand-in for android.content.res.ColorStateList (Mono.Android binding): colours per view state.
using System;
using Android.Graphics;
using Android.Runtime;

namespace Android.Content.Res
{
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

		/// <summary>The colour of the first entry whose states (positive ids required, negative ids
		/// forbidden) all agree with the given state set.</summary>
		public int GetColorForState(int[] stateSet, Color defaultColor)
		{
			stateSet ??= Array.Empty<int>();
			for (var i = 0; i < _states.Length && i < _colors.Length; i++)
			{
				var match = true;
				foreach (var s in _states[i])
				{
					var present = Array.IndexOf(stateSet, Math.Abs(s)) >= 0;
					if (s > 0 ? !present : present) { match = false; break; }
				}
				if (match) return _colors[i];
			}
			return defaultColor;
		}
	}
}
