/*
 * Builds and keeps the app's tab bar. Prepare fills Tabs, and each change of
 * IUserModel.CurrentUser rebuilds the list, because the loyalty-card tab depends on whether the
 * current user is loyalty staff. SelectModalTabCommand opens a link for the web-site tab, ignores
 * tabs with no view model type and navigates to all others. A SignOutMessage from the broker is
 * turned into the UserSignedOut event.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using PrivoDex.Core.ApiLib.Models.ValueObjects;
using PrivoDex.Core.ApiLib.Utilities;
using PrivoDex.Core.ApiLib.Utilities.Platform;
using PrivoDex.Core.Messaging;
using PrivoDex.Core.Messaging.Messages;
using PrivoDex.Core.Models;
using PrivoDex.Core.Models.ValueObjects;
using PrivoDex.LoyaltyCard.Shared;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;

namespace PrivoDex.Core.ViewModels
{
    public class TabNavigationViewModel : MvxViewModel
    {
        #region Private members

        
        private readonly IMvxNavigationService _navigationService;
        private readonly IUserModel _userModel;
        private readonly IAppConfigManager _appConfigManager;
        private IChannelFeedModel _channelFeedModel;
        private readonly IMessageBroker _messageBroker;
        private readonly IPlatformServices _platformServices;

        #endregion

        #region Bindable Properties

        public MvxObservableCollection<ITabNavigationItem> Tabs { get; } = new MvxObservableCollection<ITabNavigationItem>();

        #endregion

        #region Constructor

        public TabNavigationViewModel(IMvxNavigationService navigationService, IMessageBroker messageBroker, IUserModel userModel, IAppConfigManager appConfigManager, IChannelFeedModel channelFeedModel, IPlatformServices platformServices)
        {
            _platformServices = platformServices;
            _messageBroker = messageBroker;
            _channelFeedModel = channelFeedModel;
            _appConfigManager = appConfigManager;
            _navigationService = navigationService;
            _userModel = userModel;
            messageBroker.Subscribe<SignOutMessage>(SignOutMessageHandler);

            _userModel.PropertyChanged += UserModel_PropertyChanged;
        }

        #endregion

        #region Events

        public event EventHandler UserSignedOut;

        #endregion

        #region Bindable Properties

        /// <summary>
        /// Both are fixed at 0, so startup selects the first tab in the list, the channels tab.
        /// </summary>
        public int StartupTabIndex => DefaultTabIndex;
        public int DefaultTabIndex => 0;

        public IMvxCommand SelectModalTabCommand => new MvxCommand<ITabNavigationItem>(
            async tab =>
        {
            
            // The web-site tab is matched by type and opens an external link through the platform
            // services resolved from the IoC container, instead of navigating.
            if (tab.ViewModelType == typeof(LanviVelWebSiteViewModel))
            {
                Mvx.IoCProvider.Resolve<IPlatformServices>().OpenLink("https://www.clubsite.example", new BrowserOptions());
                return;
            }

            // Tabs with no view model type do nothing. This check comes after the web-site test,
            // so that tab never reaches Navigate.
            if (tab.ViewModelType == null)
            {
                return;
            }
            
            await _navigationService.Navigate(tab.ViewModelType);
        });

        #endregion
        
        public override void Prepare()
        {
            base.Prepare();
            UpdateTabsCollection();
        }

        #region Private methods

        private void SignOutMessageHandler(SignOutMessage message)
        {
            UserSignedOut?.Invoke(this, EventArgs.Empty);
        }

        private void UserModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a CurrentUser change rebuilds the tabs; changes to other user model properties
            // are ignored.
            if (e.PropertyName.Equals(nameof(IUserModel.CurrentUser)))
            {
                UpdateTabsCollection();
            }
        }

        private void UpdateTabsCollection()
        {
            System.Globalization.CultureInfo.CurrentCulture.TextInfo.ToTitleCase(_appConfigManager.StaticConfig.ClubTypeText);

            // The fixed tabs in display order. The insertion index below, Count - 1, relies on the
            // More tab staying last.
            var newTabsCollection = new List<ITabNavigationItem>
            {
                new TabNavigationItem("channelstabicon25.png", null, typeof(ChannelsViewModel), false),
                new TabNavigationItem("swapaccounticon25.png", null, typeof(UniAppAccountSelectorViewModel), true),
                new TabNavigationItem("lanvivellogotab.png", null, typeof(LanviVelWebSiteViewModel), true),
                new TabNavigationItem("sharethisappicon25.png", null, typeof(ShareThisAppViewModel), true),
                new TabNavigationItem("moretabicon25.png", null, typeof(MoreViewModel), false),
            };

            // A loyalty-card app also has the loyalty module's tab before More: the scanner for staff, the card for others.
            if (Mvx.IoCProvider.TryResolve<LoyaltyCardModule>(out var loyaltyCardModule))
            {
                // With five fixed tabs, Count - 1 is 4, so the loyalty tab lands at index 4 and
                // More moves to 5. A null CurrentUser counts as not staff.
                newTabsCollection.Insert(newTabsCollection.Count - 1, loyaltyCardModule.CreateTabNavigationItem(_userModel.CurrentUser?.IsLoyaltyCardStaff == true));
            }

            // Only update the tabs collection if it has changed  
            if (Tabs.Select(tab => tab.ViewModelType).SequenceEqual(newTabsCollection.Select(tab => tab.ViewModelType)))
            {
                return;
            }

            // ReplaceWith replaces the whole contents in one call rather than adding items one by
            // one.
            Tabs.ReplaceWith(newTabsCollection);
        }

        #endregion
    }
}
