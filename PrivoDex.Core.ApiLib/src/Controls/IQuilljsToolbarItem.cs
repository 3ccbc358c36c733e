/*
 * A clickable toolbar item with its action group, its formatting attribute and an active flag that
 * its owner can set.
 */
using System;

namespace PrivoDex.Core.ApiLib.Controls
{
    public interface IQuilljsToolbarItem
    {
        event EventHandler Clicked;

		QuilljsToolbarItemActionGroup ActionGroup { get; }

		string QuilljsFormattingAttribute { get; }

		bool IsActive { get; set; }
    }
}
