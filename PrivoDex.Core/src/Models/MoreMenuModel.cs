/*
 * Builds the grouped items of a "more" menu and rebuilds the whole menu whenever open-access mode
 * changes or any user-model property changes. GetMenuItems assembles the groups in a fixed order:
 * account, search, admin (for admins only), features, info, then sign in or sign out, and it drops
 * any empty group. UpdateMenuItemsCollection swaps that list into MenuItems. Each item pairs an
 * icon file, a title and a command that navigates, opens a link, shows an alert or publishes a
 * message through the broker. The event handlers are attached in the constructor and detached in
 * the finalizer.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Input;
using PrivoDex.Core.ApiLib.Localization;
using PrivoDex.Core.ApiLib.Utilities;
using PrivoDex.Core.ApiLib.Utilities.Platform;
using PrivoDex.Core.Collections;
using PrivoDex.Core.Commands;
using PrivoDex.Core.Extensions;
using PrivoDex.Core.Messaging;
using PrivoDex.Core.Messaging.Messages;
using PrivoDex.Core.Models.ValueObjects;
using PrivoDex.Core.ViewModels;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using Xamarin.Essentials;

namespace PrivoDex.Core.Models
{
    public class MoreMenuModel : IMoreMenuModel
    {
        public MoreMenuModel(
            IAppConfigManager appConfigManager,
            IUserModel userModel,
            IMvxNavigationService navigationService,
            IPlatformServices platformServices,
            IMessageBroker messageBroker,
            IAccountsModel accountsModel)
        {
            AppConfigManager = appConfigManager;
            UserModel = userModel;
            NavigationService = navigationService;
            PlatformServices = platformServices;
            MessageBroker = messageBroker;
            AccountsModel = accountsModel;
            AccountsModel = accountsModel;
            // MenuItems must exist before UpdateMenuItemsCollection runs at the end of the
            // constructor, because the rebuild replaces its contents.
            MenuItems = new SynchronizedObservableCollection<ItemsGroup<IMoreMenuItem>>();
            AppConfigManager.OpenAccessModeChanged += AppConfigManager_OpenAccessModeChanged;
            // Any user-model property change triggers a full rebuild, not only a change in admin
            // status.
            UserModel.PropertyChanged += UserModel_PropertyChanged;
            UpdateMenuItemsCollection();
        }

        ~MoreMenuModel()
        {
            AppConfigManager.OpenAccessModeChanged -= AppConfigManager_OpenAccessModeChanged;
            UserModel.PropertyChanged -= UserModel_PropertyChanged;
        }

        public SynchronizedObservableCollection<ItemsGroup<IMoreMenuItem>> MenuItems { get; }

        protected IAppConfigManager AppConfigManager { get; }

        protected IUserModel UserModel { get; }

        protected IMvxNavigationService NavigationService { get; }

        protected IPlatformServices PlatformServices { get; }

        protected IMessageBroker MessageBroker { get; }

        public IAccountsModel AccountsModel { get;}

        /// <summary>
        /// The admin check and the other conditions are evaluated at rebuild time. An item appears
        /// or disappears only when one of the two events causes a rebuild.
        /// </summary>
        protected virtual IEnumerable<ItemsGroup<IMoreMenuItem>> GetMenuItems()
        {
            var groups = new List<ItemsGroup<IMoreMenuItem>>();

            AddItemsGroup(groups, GetAccountMenuGroup());

            AddItemsGroup(groups, GetSearchMenuGroup());

            if (UserModel.IsCurrentUserAdmin)
            {
                AddItemsGroup(groups, GetAdminMenuGroup());
            }

            AddItemsGroup(groups, GetFeaturesMenuGroup());

            AddItemsGroup(groups, GetInfoMenuGroup());

            AddItemsGroup(groups, GetSignInOutMenuGroup());

            return groups;
        }

        /// <summary>
        /// Each group built in this class has at least one item, so only groups supplied by
        /// overrides can be skipped here.
        /// </summary>
        protected virtual void AddItemsGroup(List<ItemsGroup<IMoreMenuItem>> groups, ItemsGroup<IMoreMenuItem> items)
        {
            if (items.Count > 0)
            {
                groups.Add(items);
            }
        }

        protected virtual void UpdateMenuItemsCollection()
        {
            // Titles and the presence of conditional items reflect the configuration at the moment
            // of the rebuild. The commands read their values when they run.
            MenuItems.ReplaceWith(GetMenuItems());
        }

        protected ItemsGroup<IMoreMenuItem> GetSearchMenuGroup()
        {

            var itemsGroup = new ItemsGroup<IMoreMenuItem>();

            var menuItem = new MoreMenuItem(
                "searchicon25.png",
                LocalizationResources.SearchBarPlaceholderText,
                new MvxCommand(() => { NavigationService.Navigate<SearchViewModel>(); }));

            itemsGroup.Add(menuItem);

            return itemsGroup;
        }

        private ItemsGroup<IMoreMenuItem> GetAccountMenuGroup()
        {
            var itemsGroup = new ItemsGroup<IMoreMenuItem>();

            var menuItem = new MoreMenuItem(
                "switchaccounticon25.png",
                $"Set this as your home {AppConfigManager.StaticConfig.ClubTypeText.ToLower()}",
                GetSetAccountCommand());

            itemsGroup.Add(menuItem);

            return itemsGroup;
        }

        private ICommand GetSetAccountCommand()
        {
            return new MvxAsyncCommand(SetAccountCommand_Handler);

        }

        /// <summary>
        /// Uses the account selected when the command runs. For a home account, the alert text has
        /// {0} replaced by the trimmed account name and {1} by the lowercased club type, and
        /// nothing is published. Otherwise, the SetHomeAccountMessage is published and awaited
        /// before the confirmation alert is shown.
        /// </summary>
        private async Task SetAccountCommand_Handler()
        {
            if (AccountsModel.SelectedAccount.IsHomeAccount)
            {
                ShowAlert( LocalizationResources.AlreadyDefaultHomeAccountAlertMessage.Replace("{0}", AccountsModel.SelectedAccount.Name.Trim()).Replace("{1}", AppConfigManager.StaticConfig.ClubTypeText.ToLower()));
                return;
            }

            var setHomeAccountMessage = new SetHomeAccountMessage(AccountsModel.SelectedAccount);

            await MessageBroker.PublishAsync(setHomeAccountMessage);
            ShowAlert("Your home " + AppConfigManager.StaticConfig.ClubTypeText.ToLower() + " is now: " + AccountsModel.SelectedAccount.Name);
        }

        /// <summary>
        /// Resolves IPlatformServices from the MvvmCross IoC container at call time and shows an
        /// alert with an empty title and an OK button. Because the method is async void, callers
        /// carry on without waiting for the dialog.
        /// </summary>
        private async void ShowAlert(string message)
        {
            await Mvx.IoCProvider.Resolve<IPlatformServices>().DialogProvider.DisplayAlert("", message, LocalizationResources.DialogButtonOk);
        }

        protected ItemsGroup<IMoreMenuItem> GetAdminMenuGroup()
        {
            var itemsGroup = new ItemsGroup<IMoreMenuItem>();

            var menuItem1 = new MoreMenuItem(
                "analyticsicon25.png",
                LocalizationResources.AnalyticsMenuItemTitle,
                new MvxCommand(() => { NavigationService.Navigate<AnalyticsReportViewModel>(); }));

            itemsGroup.Add(menuItem1);

            var menuItem2 = new MoreMenuItem(
                "accountsettingsmenuitem25.png",
                LocalizationResources.AccountSettingsMenuItemTitle,
                new MvxCommand(() => { NavigationService.Navigate<AccountSettingsMenuViewModel>(); }));

            itemsGroup.Add(menuItem2);

            return itemsGroup;
        }

        protected ItemsGroup<IMoreMenuItem> GetFeaturesMenuGroup()
        {
            var itemsGroup = new ItemsGroup<IMoreMenuItem>();

            var menuItem = new MoreMenuItem(
                "notificationsmanagericon25.png",
                LocalizationResources.NotificationsManagerMenuItemTitle,
                GetOpenNotificationsManagerPageCommand());

            itemsGroup.Add(menuItem);

            // The Following item is included only when the remote config enables following at
            // rebuild time.
            if (AppConfigManager.RemoteConfig.IsFollowingEnabled)
            {
                var menuItem1 = new MoreMenuItem(
                    "followedusersicon25.png",
                    LocalizationResources.FollowingPageTitle,
                    GetOpenFollowedUsersPageCommand());

                itemsGroup.Add(menuItem1);
            }

            var menuItem2 = new MoreMenuItem(
                "userprofileicon25.png",
                LocalizationResources.UserProfilePageTitle,
                GetOpenMyUserProfilePageCommand());

            itemsGroup.Add(menuItem2);

            return itemsGroup;
        }

        protected ItemsGroup<IMoreMenuItem> GetInfoMenuGroup()
        {
            var appVersionMenuItem = new MoreMenuItem(
                "infoicon25.png",
                LocalizationResources.AppVersionText.Replace("{0}", $"{AppInfo.VersionString}.{AppInfo.BuildString}").Replace(" {1}", ""),
                null);

            var itemsGroup = new ItemsGroup<IMoreMenuItem>
            {

                appVersionMenuItem
            };

            // The privacy item appears only when the remote config supplies a non-empty URL. Its
            // command reads the URL again when tapped.
            if (!string.IsNullOrEmpty(AppConfigManager.RemoteConfig.PrivacyStatementUrl))
            {
                var privacyStatementMenuItem = new MoreMenuItem(
                    "privacystatementicon25.png",
                    LocalizationResources.PrivacyAndTermsPageTitle,
                    GetOpenPrivacyStatementPageCommand());

                itemsGroup.Add(privacyStatementMenuItem);
            }

            return itemsGroup;
        }

        protected ItemsGroup<IMoreMenuItem> GetSignInOutMenuGroup()
        {
            MoreMenuItem menuItem;

            // In open-access mode the slot offers sign-in, and otherwise sign-out, both with the
            // same icon. OpenAccessModeChanged triggers a rebuild, so the label follows the
            // current mode.
            if (AppConfigManager.IsOpenAccessMode)
            {
                menuItem = new MoreMenuItem(
                    "signouticon25.png",
                    LocalizationResources.SignInButton,
                    GetSignInCommand());
            }
            else
            {
                menuItem = new MoreMenuItem(
                    "signouticon25.png",
                    LocalizationResources.SignOutButton,
                    GetSignOutCommand());
            }

            return new ItemsGroup<IMoreMenuItem>
            {
                menuItem
            };
        }

        private ICommand GetOpenNotificationsManagerPageCommand()
        {
            return new MvxCommand(() => { NavigationService.Navigate<NotificationsManagerViewModel>(); });
        }

        private ICommand GetOpenFollowedUsersPageCommand()
        {
            // The sign-in prompt's {1} placeholder is filled with the page title before it is
            // passed to OpenAccessAwareCommand, together with the navigation action.
            return new OpenAccessAwareCommand(
                LocalizationResources.SignInToContinueToDialogMessage
                    .Replace("{1}", LocalizationResources.FollowingPageTitle),
                () => NavigationService.Navigate<FollowedUsersViewModel>());
        }

        private ICommand GetOpenMyUserProfilePageCommand()
        {
            return new OpenAccessAwareCommand(
                LocalizationResources.SignInToContinueToDialogMessage
                    .Replace("{1}", LocalizationResources.UserProfilePageTitle),
                () => NavigationService.Navigate<MyUserProfileViewModel>());
        }

        private ICommand GetShareThisAppCommand()
        {
            return new MvxAsyncCommand(() => NavigationService.Navigate<ShareThisAppViewModel>());
        }

        private ICommand GetOpenPrivacyStatementPageCommand()
        {
            return new MvxCommand(() =>
            {
                // Reads the privacy URL at tap time and opens it with UseSafariWebViewController
                // set.
                PlatformServices.OpenLink(AppConfigManager.RemoteConfig.PrivacyStatementUrl,
                    new BrowserOptions {UseSafariWebViewController = true});
            });
        }

        private ICommand GetSignOutCommand()
        {
            // The publish task is not awaited, so the command returns as soon as publishing
            // starts.
            return new MvxCommand(() => { MessageBroker.PublishAsync(new SignOutMessage()); });
        }

        private ICommand GetSignInCommand()
        {
            return new MvxCommand(() =>
            {
                // Sign-in goes ahead only for the home account. Any other selected account gets an
                // explanatory alert, and no SignInMessage is published.
                if (!AccountsModel.SelectedAccount.IsHomeAccount)
                {
                    ShowAlert("You can only sign into your home " + AppConfigManager.StaticConfig.ClubTypeText.ToLower() + ".  Please make this your home " + AppConfigManager.StaticConfig.ClubTypeText.ToLower() + " before signing in.");
                    return;
                }
                MessageBroker.PublishAsync(new SignInMessage());
            });
        }

        private void AppConfigManager_OpenAccessModeChanged(object sender, System.EventArgs e)
        {
            UpdateMenuItemsCollection();
        }

        /// <summary>
        /// Rebuilds for every property name, including changes that do not affect the menu.
        /// </summary>
        private void UserModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            UpdateMenuItemsCollection();
        }
    }

}
