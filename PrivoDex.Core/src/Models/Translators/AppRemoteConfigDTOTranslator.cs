/*
 * Turns the remote app configuration DTO into an IAppRemoteConfig. It converts the theme colors
 * from hex and copies the Cognito identity settings field by field. It also builds a
 * device-specific asset path from the base URL, the config id, a platform name and a screen
 * density bucket. The density is read inside a main-thread callback, so the bucket is delivered
 * through a TaskCompletionSource that Translate awaits before it builds the path.
 */
using System;
using System.Threading.Tasks;
using PrivoDex.Core.ApiLib.Models.ValueObjects;
using PrivoDex.Core.Models.DataTransferObjects;
using PrivoDex.Core.Models.ValueObjects;
using PrivoDex.Core.Utilities;
using Xamarin.Essentials;

namespace PrivoDex.Core.Models.Translators
{
    public static class AppRemoteConfigDTOTranslator
    {
        /// <summary>
        /// These platform names go into the asset path and also serve as switch labels in
        /// GetDeviceScreenDensity, so changing one affects both the path and the bucket choice.
        /// </summary>
        private const string AndroidPlafrom = "android";
        private const string iOSPlatform = "ios";
        private const string UnknownPlatform = "unknown";
        
        public static async Task<IAppRemoteConfig> Translate(AppRemoteConfigDTO dto, string remoteAssetsBaseUrl)
        {
            var colors = new AppColorTheme
            {
                AppPrimaryColor = ColorConverters.FromHex(dto.AppPrimaryColor),
                AppPrimaryContrastColor = ColorConverters.FromHex(dto.AppPrimaryContrastColor),
                AuthBackgroundColor = ColorConverters.FromHex(dto.AuthBackgroundColor),
                AuthBackgroundContrastColor = ColorConverters.FromHex(dto.AuthBackgroundContrastColor),
                AuthButtonColor = ColorConverters.FromHex(dto.AuthButtonColor),
                AuthButtonContrastColor = ColorConverters.FromHex(dto.AuthButtonContrastColor)
            };
            
            var awsCognitoIdentityConfig = new AwsCognitoIdentityConfig()
            {
                UserPoolId = dto.AwsConfig.UserPoolId,
                ClientId = dto.AwsConfig.ClientId,
                Region = dto.AwsConfig.Region,
                AppDomain = dto.AwsConfig.AppDomain,
                OAuthSignInCallBackUrl = dto.AwsConfig.OAuthSignInCallBackUrl,
                OAuthScope = dto.AwsConfig.OAuthScope,
                OAuthResponseType = dto.AwsConfig.OAuthResponseType,
                IdentityPoolId = dto.AwsConfig.IdentityPoolId
            };
            
            var devicePlatform = GetDevicePlatform();
            
            var deviceDensity = await GetDeviceScreenDensity(devicePlatform);
            
            // Example: base B, id I, on Android with density 2.0 gives "B/I/android/dpi3".
            var devicePrefix = string.Format("{0}/{1}/{2}/{3}", remoteAssetsBaseUrl, dto.Id, devicePlatform, deviceDensity);
    
            var appRemoteConfig = new AppRemoteConfig
            {
                PrivacyStatementUrl = dto.PrivacyStatementUrl,
                IsInviteOnlyMode = dto.IsInviteOnlyMode,
                IsFollowingEnabled = dto.IsFollowingEnabled,
                IsPostToFeedEnabled = dto.IsPostToFeedEnabled,
                IsCommentingEnabled = dto.IsCommentingEnabled,
                IsLikeEnabled = true,
                IsSocialSignInEnabled = dto.IsSocialSignInEnabled,
                FeedCardSize = dto.FeedCardSize,
                DefaultAppStartupView = dto.DefaultAppStartupView,
                GoogleAnalyticsTrackerId = dto.GoogleAnalyticsTrackerId,
                RemoteAssetsBaseUrl = devicePrefix,
                Colors = colors,
                AwsCognitoIdentity = awsCognitoIdentityConfig,
            };
            
            return appRemoteConfig;
        }

        /// <summary>
        /// Any platform other than Android or iOS maps to "unknown", which GetDeviceScreenDensity
        /// then handles in its default branch.
        /// </summary>
        private static string GetDevicePlatform()
        {
            if (DeviceInfo.Platform == DevicePlatform.Android)
            {
                return AndroidPlafrom;
            }

            if (DeviceInfo.Platform == DevicePlatform.iOS)
            {
                return iOSPlatform;
            }
            
            return UnknownPlatform;
        }

        /// <summary>
        /// The returned task completes only once the main-thread callback has run. Each branch of
        /// the switch calls SetResult exactly once.
        /// </summary>
        private static Task<string> GetDeviceScreenDensity(string platform)
        {
            var taskCompletionSource = new TaskCompletionSource<string>();
            InvocationHelper.InvokeOnMainThreadAsync(() =>
            {
                double density = 0;
                var display = DeviceDisplay.MainDisplayInfo;
                // see https://developer.android.com/training/multiscreen/screendensities.html
                density = display.Density;
                switch (platform)
                {
                    case AndroidPlafrom:
                        // Android density is a scale factor relative to 160 dpi. For example, 1.5
                        // gives 240 ("dpi2"), 2.625 gives 420 ("dpi3"), 1.0 gives 160 ("dpi1"),
                        // and anything under 160 falls to "dpi0.75".
                        var dpi = density * 160;
                        if (dpi >= 480)
                            taskCompletionSource.SetResult("dpi4");
                        else if (dpi >= 320 && dpi < 480)
                            taskCompletionSource.SetResult("dpi3");
                        else if (dpi >= 240 && dpi < 320)
                            taskCompletionSource.SetResult("dpi2");
                        else if (dpi >= 213 && dpi < 240)
                            taskCompletionSource.SetResult("dpi1.5");
                        else if (dpi >= 160 && dpi < 213)
                            taskCompletionSource.SetResult("dpi1");
                        else
                            taskCompletionSource.SetResult("dpi0.75");
                        break;
                    case iOSPlatform:
                        // iOS uses the raw scale factor, so a scale of 2 gives "dpi2" and a scale
                        // of 3 gives "dpi3".
                        taskCompletionSource.SetResult(string.Format("dpi{0}", density));
                        break;
                    default: 
                        // Unknown platforms use the same raw-density format as iOS.
                        taskCompletionSource.SetResult(string.Format("dpi{0}", density));
                        break;
                }
            });
            return taskCompletionSource.Task;
        }
    }
}
