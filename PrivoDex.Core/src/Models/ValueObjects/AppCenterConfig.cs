using PrivoDex.Core.ApiLib.Models.ValueObjects;
using PrivoDex.Core.Models.DataTransferObjects;
using Xamarin.Essentials;

namespace PrivoDex.Core.Models.ValueObjects
{
    // The app builds run against production services, so the production secret of this platform is used.
    internal class AppCenterConfig : IAppCenterConfig
    {
        public AppCenterConfig(AppCenterConfigDTO dto)
        {
            var secrets = dto?.ProductionAppSecret;
            AppSecret = DeviceInfo.Platform == DevicePlatform.iOS ? secrets?.IOS : secrets?.Android;
        }

        public string AppSecret { get; }
    }
}
