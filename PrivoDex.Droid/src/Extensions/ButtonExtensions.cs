/*
 * Applies flat, theme-colored styling to Android buttons. The primary and secondary presets read
 * colors from the remote config, resolved through the MvvmCross IoC container. They pass these
 * colors to SetCustomButtonStyle, which builds a padded solid background and a state-aware text
 * color list.
 */
using Android.Animation;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Widget;
using PrivoDex.Controls.Droid.Extensions;
using PrivoDex.Core.ApiLib.Utilities;
using MvvmCross;
using Xamarin.Essentials;

namespace PrivoDex.Droid.Extensions
{
    public static class ButtonExtensions
    {
        public static void SetPrimaryButtonStyle(this Button button)
        {
            var colorTheme = Mvx.IoCProvider.Resolve<IAppConfigManager>().RemoteConfig.Colors;
            // Primary uses the app's secondary color as the background, with its contrast color
            // for the text.
            SetCustomButtonStyle(button, colorTheme.AppSecondaryColor, colorTheme.AppSecondaryContrastColor);
        }

        public static void SetSecondaryButtonStyle(this Button button)
        {
            var colorTheme = Mvx.IoCProvider.Resolve<IAppConfigManager>().RemoteConfig.Colors;
            // Secondary uses a white background with gray text.
            SetCustomButtonStyle(button, System.Drawing.Color.White, colorTheme.AppGrayColor);
        }

        public static void SetCustomButtonStyle(this Button button, System.Drawing.Color backgroundColor, System.Drawing.Color textColor)
        {
            var backgroundDrawable = CreateDrawable(backgroundColor.ToPlatformColor(), button.Context);
            var textColorList = CreateColorStateList(textColor.ToPlatformColor());

            button.Background = backgroundDrawable;
            // Clearing the state list animator and zeroing elevation removes the raised look and
            // press shadow, leaving a plain colored rectangle.
            button.StateListAnimator = null;
            button.Elevation = 0;
            button.SetTextColor(textColorList);
            button.SetCustomTypeFace(button.Typeface.Style);
        }

        public static void SetTextColorStateListBasedOn(this Button button, Color color)
        {
            button.SetTextColor(CreateColorStateList(color));
        }

        private static Drawable CreateDrawable(Color color, Context context)
        {
            // Padding is 8 dp on every side, converted to pixels for the current screen density.
            int dp16inPixel = (int)context.ConvertDpToPx(8);
            var shapeDrawable = new ShapeDrawable(new Android.Graphics.Drawables.Shapes.RectShape());
            shapeDrawable.SetPadding(dp16inPixel, dp16inPixel, dp16inPixel, dp16inPixel);
            shapeDrawable.Paint.Color = color;
            return shapeDrawable;
        }

        private static ColorStateList CreateColorStateList(Color color)
        {
            // Android uses the first state set that matches, so the empty default set must stay
            // last or it would hide the others.
            var states = new int[][]
            {
                new int[] {-Android.Resource.Attribute.StateEnabled},
                new int[] { Android.Resource.Attribute.StatePressed },  // pressed
                new int[0],  // default
            };

            // Disabled and pressed text use the same color with its alpha scaled by 0.8, while the
            // default keeps the color unchanged. Entries pair by index with the state sets above.
            var colors = new int[]
            {
                color.ToSystemColor().MultiplyAlpha(80.0f / 100).ToPlatformColor(),
                color.ToSystemColor().MultiplyAlpha(80.0f / 100).ToPlatformColor(),
                color
            };

            return new ColorStateList(states, colors);
        }
    }
}
