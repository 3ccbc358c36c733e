/*
 * Registers the loyalty card controller, service and model as lazily built singletons in the
 * module's child container, and exposes a refresh hook that resolves the controller and asks it to
 * refresh. It declares a ten-minute refresh interval and opts into refresh on push notifications.
 * Callers pick the tab item by role: vendors get the scanner tab, everyone else the card tab. The
 * view models reach the same child container through IoCProvider, so they share the singletons
 * registered in Initialize.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using PrivoDex.Core.ApiLib.Framework;
using PrivoDex.Core.ApiLib.Models.ValueObjects;
using PrivoDex.LoyaltyCard.Shared.Controllers;
using PrivoDex.LoyaltyCard.Shared.Models;
using PrivoDex.LoyaltyCard.Shared.Models.ValueObjects;
using PrivoDex.LoyaltyCard.Shared.Services;
using MvvmCross.IoC;

namespace PrivoDex.LoyaltyCard.Shared
{
    public class LoyaltyCardModule : AbstractChildModule, IRefreshableModule
    {
        private CancellationTokenSource _refreshCancellation;

        /// <summary>
        /// Creates the token source on first read and then keeps reusing it, so every refresh
        /// shares one token; nothing in this class cancels or replaces it.
        /// </summary>
        private CancellationToken RefreshCancellationToken
        {
            get
            {
                return (_refreshCancellation ?? (_refreshCancellation = new CancellationTokenSource())).Token;
            }
        }

        public LoyaltyCardModule()
        {
            RefreshAction = LoyaltyCardRefresh;

            RefreshInterval = TimeSpan.FromMinutes(10);

            RefreshOnPushNotification = true;
        }

        public TimeSpan RefreshInterval { get; }

        public Func<Task> RefreshAction { get; }

        public bool RefreshOnPushNotification { get; }

        internal IMvxIoCProvider IoCProvider
        {
            get
            {
                return ChildIoCProvider;
            }
        }

        /// <summary>
        /// These registrations are what LoyaltyCardRefresh and the view models resolve later, so
        /// they have to be in place before either runs.
        /// </summary>
        public override void Initialize()
        {
            ChildIoCProvider.LazyConstructAndRegisterSingleton<ILoyaltyCardController, LoyaltyCardController>();
            ChildIoCProvider.LazyConstructAndRegisterSingleton<ILoyaltyCardService, LoyaltyCardService>();
            ChildIoCProvider.LazyConstructAndRegisterSingleton<ILoyaltyCardModel, LoyaltyCardModel>();
        }

        public ITabNavigationItem CreateTabNavigationItem(bool isVendor)
        {
            if (isVendor)
            {
                return new ScannerTabNavigationItem();
            }

            return new CardTabNavigationItem();
        }

        private Task LoyaltyCardRefresh()
        {
            return ChildIoCProvider.Resolve<ILoyaltyCardController>().Refresh(RefreshCancellationToken);
        }
    }
}
