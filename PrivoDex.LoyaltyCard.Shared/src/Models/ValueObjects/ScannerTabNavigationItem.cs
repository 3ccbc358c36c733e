/*
 * Tab entry for staff, built like the card tab: each getter returns a fixed scanner image, a
 * localized title and ScannerViewModel as the screen to open, and IsModal true opens it modally.
 */
using System;
using PrivoDex.Core.ApiLib.Models.ValueObjects;
using PrivoDex.LoyaltyCard.Shared.Constants;
using PrivoDex.LoyaltyCard.Shared.Localization;
using PrivoDex.LoyaltyCard.Shared.ViewModels;

namespace PrivoDex.LoyaltyCard.Shared.Models.ValueObjects
{
    /// <summary>
    /// The staff tab: opens the QR scanner modally.
    /// </summary>
    public class ScannerTabNavigationItem : ITabNavigationItem
    {
        public string ImageFile => LoyaltyCardConstants.ScannerTabImageFile;

        public string Title => LocalizationResources.LoyaltyCardScannerTitle;

        public Type ViewModelType => typeof(ScannerViewModel);

        public bool IsModal => true;
    }
}
