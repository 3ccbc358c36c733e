/*
 * Backs the customer's loyalty card screen: it shows a QR code built from the model's device id,
 * the model's stamp collection and a redeemable-item count whose text color turns gray at zero. It
 * listens to the shared model's PropertyChanged, re-raises the matching view properties, and
 * unsubscribes when the view is destroyed. Refreshing reuses the module's RefreshAction, so a
 * manual refresh takes the same controller path as the module's own refresh.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using PrivoDex.Core.ApiLib.Controllers;
using PrivoDex.Core.ApiLib.Utilities;
using PrivoDex.Core.ApiLib.ViewModels;
using PrivoDex.LoyaltyCard.Shared.Models;
using PrivoDex.LoyaltyCard.Shared.Models.ValueObjects;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;

namespace PrivoDex.LoyaltyCard.Shared.ViewModels
{
    public class CardViewModel : BaseNetworkStatusMonitoringViewModel
    {
        private readonly ILoyaltyCardModel _loyaltyCardModel;
        private readonly IAppConfigManager _appConfigManager;

        /// <summary>
        /// Resolves the model from the module's child container, so this view model sees the same
        /// singleton as the rest of the module. Stamps is read once and holds the model's
        /// collection object; later changes reach the view only through that same collection.
        /// </summary>
        public CardViewModel(LoyaltyCardModule module) : base(module.IoCProvider.Resolve<INetworkStatusController>())
        {
            _appConfigManager = module.IoCProvider.Resolve<IAppConfigManager>();

            _loyaltyCardModel = module.IoCProvider.Resolve<ILoyaltyCardModel>();
            _loyaltyCardModel.PropertyChanged += LoyaltyCardModel_PropertyChanged;

            Stamps = _loyaltyCardModel.Stamps;

            RefreshCardCommand = new MvxAsyncCommand(module.RefreshAction);
        }

        /// <summary>
        /// An empty device id means no id is known yet, so null is returned instead of formatting
        /// Guid.Empty, leaving the view with nothing to encode.
        /// </summary>
        public string QrCode
        {
            get
            {
                if (_loyaltyCardModel.AppDeviceId.Equals(Guid.Empty))
                {
                    return null;
                }

                return _loyaltyCardModel.AppDeviceId.ToString();
            }
        }

        public MvxObservableCollection<Stamp> Stamps { get; }

        public Color RedeemableItemsTextColor
        {
            get
            {
                // A count of zero or less, e.g. 0, selects the gray config color; 1 or more
                // selects the default text color.
                if (TotalRedeemableItemsCount <= 0)
                {
                    return _appConfigManager.RemoteConfig.Colors.AppGrayColor;
                }

                return _appConfigManager.RemoteConfig.Colors.DefaultTextColor;
            }
        }

        public int TotalRedeemableItemsCount
        {
            get
            {
                return _loyaltyCardModel.TotalRedeemableItemsCount;
            }
        }

        public IMvxCommand CloseCommand
        {
            get
            {
                return new MvxCommand(() => Mvx.IoCProvider.Resolve<IMvxNavigationService>().Close(this));
            }
        }

        public IMvxCommand RefreshCardCommand { get; }

        public override void ViewDestroy(bool viewFinishing = true)
        {
            base.ViewDestroy(viewFinishing);

            _loyaltyCardModel.PropertyChanged -= LoyaltyCardModel_PropertyChanged;
        }

        /// <summary>
        /// The color depends on the count, so both are raised together; any other property name is
        /// ignored.
        /// </summary>
        private void LoyaltyCardModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals(nameof(ILoyaltyCardModel.AppDeviceId)))
            {
                RaisePropertyChanged(nameof(QrCode));
            }
            else if (e.PropertyName.Equals(nameof(ILoyaltyCardModel.TotalRedeemableItemsCount)))
            {
                RaisePropertyChanged(nameof(TotalRedeemableItemsCount));
                RaisePropertyChanged(nameof(RedeemableItemsTextColor));
            }
        }
    }
}
