/*
 * Tab entry for the customer's own card: each getter returns a fixed image, a localized title and
 * CardViewModel as the screen to open, and IsModal true opens that screen modally.
 */
using System;
using PrivoDex.Core.ApiLib.Models.ValueObjects;
using PrivoDex.LoyaltyCard.Shared.Constants;
using PrivoDex.LoyaltyCard.Shared.Localization;
using PrivoDex.LoyaltyCard.Shared.ViewModels;

namespace PrivoDex.LoyaltyCard.Shared.Models.ValueObjects
{
    /// <summary>
    /// The customer's tab: opens their own card modally.
    /// </summary>
    public class CardTabNavigationItem : ITabNavigationItem
    {
        public string ImageFile => LoyaltyCardConstants.CardTabImageFile;

        public string Title => LocalizationResources.LoyaltyCardTitle;

        public Type ViewModelType => typeof(CardViewModel);

        public bool IsModal => true;
    }
}
