/*
 * File names of the images for the card tab and the scanner tab.
 */
namespace PrivoDex.LoyaltyCard.Shared.Constants
{
    public static class LoyaltyCardConstants
    {
        public const string CardTabImageFile = "loyaltycardtabicon25.png";

        public const string ScannerTabImageFile = "qrscannertabicon25.png";
    }
}
