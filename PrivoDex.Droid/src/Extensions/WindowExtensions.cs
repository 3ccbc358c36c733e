/*
 * Sets a window's status bar to the app's primary color taken from the remote config.
 */
using Android.Graphics;
using Android.Views;

using PrivoDex.Core.Utilities;

using Xamarin.Essentials;

namespace PrivoDex.Droid.Extensions
{
    public static class WindowExtensions
    {
        public static void SetDefaultStatusBarColor(this Window window)
        {
            var colorTheme = AppConfigManager.Current.RemoteConfig.Colors;
            var statusbarColor = colorTheme.AppPrimaryColor.ToPlatformColor();
            // Without this flag the window does not draw the status bar background, so the color
            // set next would not show.
            window.AddFlags(WindowManagerFlags.DrawsSystemBarBackgrounds);
            window.SetStatusBarColor(statusbarColor);
        }
    }
}
