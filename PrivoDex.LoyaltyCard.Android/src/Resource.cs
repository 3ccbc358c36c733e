// Resource ids of this part, as the Android build would generate them from Resources/ (layouts,
// drawables, values); ids with the same name share one value across the app's parts.

namespace PrivoDex.LoyaltyCard.Android
{
    public partial class Resource
    {
        /// <summary>
        /// Hands these ids and the Resources folder to the Android resource table when the assembly
        /// is first used, so layouts inflate and @+id/ names resolve to the values below.
        /// </summary>
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void RegisterResources()
        {
            global::Android.Views.ResourceIdRegistry.Register(typeof(Resource), "PrivoDex.LoyaltyCard.Android/Resources");
        }

        public static class Drawable
        {
            public const int loyaltycardtabicon25 = 0x7f07001b;
            public const int qrscannertabicon25 = 0x7f070029;
        }

        public static class Id
        {
            public const int CancelButton = 0x7f0b0012;
            public const int CircleContainer = 0x7f0b0023;
            public const int FreeItemsLabel = 0x7f0b0051;
            public const int LoyaltyCardTitle = 0x7f0b0060;
            public const int NumberedButtonCollection = 0x7f0b006c;
            public const int QRContainerView = 0x7f0b007e;
            public const int QRImageView = 0x7f0b00c7;
            public const int QRScannerFrame = 0x7f0b007f;
            public const int QuestionMarkLabel = 0x7f0b0080;
            public const int RedeemButton = 0x7f0b0086;
            public const int RefreshButton = 0x7f0b0087;
            public const int StampButton = 0x7f0b009e;
            public const int StampCollection = 0x7f0b009f;
            public const int Title = 0x7f0b00a7;
        }

        public static class Layout
        {
            public const int CardPage = 0x7f0c0018;
            public const int NumberedButtonViewCell = 0x7f0c0040;
            public const int QRScannerBusyOverlay = 0x7f0c0049;
            public const int ScannerPage = 0x7f0c004a;
            public const int ScannerResultActionsPage = 0x7f0c004b;
            public const int ScannerResultPage = 0x7f0c004c;
            public const int StampViewCell = 0x7f0c0051;
        }
    }
}
