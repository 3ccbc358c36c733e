using Android.Graphics;
using Android.Views;

namespace PrivoDex.Controls.Droid.Extensions
{
    public static class MenuItemExtensions
    {
        /// <summary>
        /// Paints the item's icon in the colour; an item without an icon is left alone. The icon is
        /// mutated first so other users of the same drawable keep their colour.
        /// </summary>
        public static void SetTintColor(this IMenuItem menuItem, Color color)
        {
            var icon = menuItem.Icon?.Mutate();
            if (icon == null)
            {
                return;
            }

            icon.SetColorFilterSrcAtop(color, true);
            menuItem.SetIcon(icon);
        }
    }
}
