/*
 * Plain data for one toolbar item: its icon, the action group it belongs to, and its formatting
 * attribute.
 */
namespace PrivoDex.Core.ApiLib.Controls
{
    public class QuilljsToolbarItemModel
    {
        public QuilljsToolbarItemModel(string itemIcon, QuilljsToolbarItemActionGroup itemActionGroup, string itemFormattingAttribute)
        {
            ActionGroup = itemActionGroup;
            QuilljsFormattingAttribute = itemFormattingAttribute;
            Icon = itemIcon;
        }

        public QuilljsToolbarItemActionGroup ActionGroup { get; }
	    public string QuilljsFormattingAttribute { get; }
        /// <summary>
        /// Icon is the only settable property, so it can be swapped after construction while the
        /// group and attribute stay fixed.
        /// </summary>
        public string Icon { get; set; }
    }
}
