/*
 * Maps the Xamarin.Essentials device idiom to the form factor value used in the registration data.
 */
using PrivoDex.Core.Models.DataTransferObjects;
using Xamarin.Essentials;

namespace PrivoDex.Core.Shared.Extensions
{
    public static class DeviceIdiomExtensions
    {
        // The form factor sent with the app device registration.
        public static FormFactorType ToFormFactorType(this DeviceIdiom idiom)
        {
            if (idiom == DeviceIdiom.Phone) return FormFactorType.Phone;
            if (idiom == DeviceIdiom.Tablet) return FormFactorType.Tablet;
            if (idiom == DeviceIdiom.Desktop) return FormFactorType.Desktop;
            if (idiom == DeviceIdiom.TV) return FormFactorType.TV;
            if (idiom == DeviceIdiom.Watch) return FormFactorType.Watch;
            // Any idiom not matched above, DeviceIdiom.Unknown included, falls back to Unknown.
            return FormFactorType.Unknown;
        }
    }
}
