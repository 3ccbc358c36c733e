/*
 * Kinds of toolbar item: formatting, alignment, list, separator and done.
 */
namespace PrivoDex.Core.ApiLib.Controls
{
	public enum QuilljsToolbarItemActionGroup
	{
		Formatting,
		Alignment,
		List,
		Separator,
		Done
	}
}
