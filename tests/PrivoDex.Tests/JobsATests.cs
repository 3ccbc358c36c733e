using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using BranchXamarinSDK;
using MvvmCross;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Newtonsoft.Json.Linq;
using PrivoDex.Core.ApiLib.Controllers;
using PrivoDex.Core.ApiLib.Localization;
using PrivoDex.Core.ApiLib.Logging;
using PrivoDex.Core.ApiLib.Network;
using PrivoDex.Core.ApiLib.Models.ValueObjects;
using PrivoDex.Core.ApiLib.Services;
using PrivoDex.Core.ApiLib.Utilities;
using PrivoDex.Core.ApiLib.Utilities.Platform;
using PrivoDex.Core.Controllers;
using PrivoDex.Core.Messaging;
using PrivoDex.Core.Messaging.Messages;
using PrivoDex.Core.Models;
using PrivoDex.Core.Models.ValueObjects;
using PrivoDex.Core.PersistentStore;
using PrivoDex.Core.Services;
using PrivoDex.Core.Utilities;
using PrivoDex.Core.ViewModels;
using Xunit;

namespace PrivoDex.Tests
{
    /// <summary>Helpers for JobsATests: a platform that records what the app asks of it, waiting, and the app start.</summary>
    internal static class JobsA
    {
        public static IPlatformServices Platform(List<string> log)
        {
            object Note(string entry) { lock (log) log.Add(entry); return null; }
            var dialog = CoreFake<IDialogProvider>.Make((n, a) => n == nameof(IDialogProvider.DisplayAlert) ? Note("alert " + a[1]) : null);
            var sharing = CoreFake<ISharingService>.Make((n, a) => Note($"share {a[0]}|{a[1]}"));
            var downloader = CoreFake<IAssetDownloader>.Make();
            return CoreFake<IPlatformServices>.Make((name, args) => name switch
            {
                "get_DialogProvider" => dialog,
                "get_SharingService" => sharing,
                "get_AssetDownloader" => downloader,
                nameof(IPlatformServices.OpenLink) or nameof(IPlatformServices.AddRemoteFont) => Note($"{name} {args[0]}"),
                _ => null,
            });
        }

        public static async Task Until(Func<bool> done, int seconds = 15)
        {
            for (var i = 0; i < seconds * 20 && !done(); i++) await Task.Delay(50);
            Assert.True(done());
        }

        /// <summary>Registers the referral service the multi-account path needs (nothing registers it in this head).</summary>
        public static void NoReferral() => Mvx.IoCProvider.RegisterSingleton(CoreFake<IAppInstallReferringParamsService>.Make());

        public static ICommand Item(MoreViewModel more, string title) => more.MenuItems.SelectMany(g => g).Single(i => i.Title == title).Command;
    }

    public class JobsATests
    {
        private static readonly Guid Library = new Guid("11111111-1111-1111-1111-111111111111");

        private class Referral : Droid.Services.AppInstallReferringParamsService
        {
            public Referral() : base(CoreHost.Get<ILogManager>(), CoreHost.Get<ITrackEventManager>(), CoreHost.Get<IAppConfigManager>()) { }
        }

        [Fact] // J02
        public async Task RemoteConfigBrandsTheAppAndLoadsTheCustomFontFaces()
        {
            var log = new List<string>();
            using var host = new CoreHost(platform: JobsA.Platform(log));
            var config = AppConfigManager.Current.StaticConfig;
            var name = config.GetType().GetProperty(nameof(IAppStaticConfig.CustomFontName));
            name.SetValue(config, "ClubSans");
            try
            {
                Assert.True(await AppConfigManager.Current.FetchRemoteConfig());
            }
            finally
            {
                name.SetValue(config, "");
            }

            var remote = AppConfigManager.Current.RemoteConfig;
            Assert.Equal((0x1E, 0x5A, 0xA8), (remote.Colors.AppPrimaryColor.R, remote.Colors.AppPrimaryColor.G, remote.Colors.AppPrimaryColor.B));
            Assert.Equal((0xF2, 0xB7, 0x05), (remote.Colors.AuthButtonColor.R, remote.Colors.AuthButtonColor.G, remote.Colors.AuthButtonColor.B));
            Assert.Equal(host.Api.Replace("/api", "/privacy"), remote.PrivacyStatementUrl);
            Assert.StartsWith(config.RemoteAssetsBaseUrl + "/33333333-3333-3333-3333-333333333333/", remote.GetRemoteAssetUrl("brandlogo.png"));
            Assert.EndsWith("/brandlogo.png", remote.GetRemoteAssetUrl("brandlogo.png"));
            Assert.Equal(new[] { "Regular", "Bold", "Italic", "BoldItalic" }.Select(s => $"AddRemoteFont {config.CustomFontBaseUrl}/ClubSans/ClubSans-{s}.ttf"), log);
        }

        [Fact] // J03
        public async Task ResumingTheStartedAppForcesAFeedRefreshUnlessADeepLinkIsOpening()
        {
            using var host = new CoreHost(platform: JobsA.Platform(new List<string>()));
            var refreshes = 0;
            Mvx.IoCProvider.RegisterSingleton(CoreFake<IScheduledRefreshController>.Make((n, a) => n == nameof(IScheduledRefreshController.ForceRefresh) ? refreshes++ : null));
            var app = CoreHost.Get<IAppController>();

            app.OnResume(false); // not started yet: nothing to refresh
            await Task.Delay(300);
            Assert.Equal((AppControllerStates.NotStarted, 0), (app.State, refreshes));

            app.OnStart(null);
            await JobsA.Until(() => app.State == AppControllerStates.Started);
            app.OnResume(true);
            await JobsA.Until(() => app.State == AppControllerStates.Resumed);
            Assert.Equal(0, refreshes);
            app.OnResume(false);
            await JobsA.Until(() => refreshes == 1);
            app.OnResume(false);
            await JobsA.Until(() => refreshes == 2);
        }

        [Fact] // J04
        public async Task TabShellShowsItsFiveTabsOpensModalTabsAndReportsSignOut()
        {
            using var host = new CoreHost();
            Mvx.IoCProvider.RegisterSingleton(CoreFake<INetworkStatusController>.Make());
            var tabs = Mvx.IoCProvider.IoCConstruct<TabNavigationViewModel>();
            tabs.Prepare();
            Assert.Equal(new[] { typeof(ChannelsViewModel), typeof(UniAppAccountSelectorViewModel), typeof(LanviVelWebSiteViewModel), typeof(ShareThisAppViewModel), typeof(MoreViewModel) },
                tabs.Tabs.Select(t => t.ViewModelType));
            Assert.Equal(new[] { false, true, true, true, false }, tabs.Tabs.Select(t => t.IsModal));
            Assert.Equal(0, tabs.StartupTabIndex);

            var shown = new List<IMvxViewModel>();
            CoreHost.Get<IMvxNavigationService>().AfterNavigate += (s, e) => shown.Add(e.ViewModel);
            tabs.SelectModalTabCommand.Execute(tabs.Tabs[3]);
            await JobsA.Until(() => shown.Count == 1);
            Assert.IsType<ShareThisAppViewModel>(shown[0]);

            var signedOut = 0;
            tabs.UserSignedOut += (s, e) => signedOut++;
            await CoreHost.Get<IMessageBroker>().PublishAsync(new SignOutMessage());
            Assert.Equal(1, signedOut);
        }

        [Fact] // J08
        public async Task InstallReferralLinksNameTheReferredAccount()
        {
            using var host = new CoreHost();
            JobsA.NoReferral();
            CoreHost.Get<IAccountsController>();
            Assert.True(await CoreHost.Get<IMessageBroker>().SendRequest<RefreshAccountsMessage, bool>(new RefreshAccountsMessage()));

            async Task<Guid?> Referred(object clicked, string link)
            {
                Branch.GetInstance().SetLastReferringParams(new Dictionary<string, object> { ["+clicked_branch_link"] = clicked, ["~referring_link"] = link });
                var service = new Referral();
                service.InitSessionComplete(null, null);
                return await service.GetReferredAccountId(new CancellationTokenSource(TimeSpan.FromSeconds(5)).Token);
            }

            Assert.Equal(Library, await Referred(true, "https://join.example/install?club=riverside"));
            Assert.Equal(Library, await Referred("True", $"https://join.example/installapp/{Library}"));
            Assert.Null(await Referred(true, "https://join.example/install?club=elsewhere"));
            Assert.Null(await Referred(false, "https://join.example/install?club=riverside"));
            Branch.GetInstance().SetLastReferringParams(null);
        }

        [Fact] // J17
        public async Task WelcomePageOpensTheSelectorOrSwitchesToTheOrganisationAccount()
        {
            using var host = new CoreHost(platform: JobsA.Platform(new List<string>()));
            JobsA.NoReferral();
            Mvx.IoCProvider.RegisterSingleton(CoreFake<INetworkStatusController>.Make());
            var shown = new List<IMvxViewModel>();
            CoreHost.Get<IMvxNavigationService>().AfterNavigate += (s, e) => { lock (shown) shown.Add(e.ViewModel); };
            CoreHost.Get<IAccountsModel>().SelectedAccount = null;
            var welcome = Mvx.IoCProvider.IoCConstruct<UniAppWelcomeViewModel>();
            Assert.Equal(("Go to our club", "Not sure which club to select? Visit:", "FIND YOUR CLUB"),
                (welcome.WelcomeScreenOrgButtonText, welcome.NotSureLabelText, welcome.FindYourClubButtonText));

            await welcome.SelectAccountCommand.ExecuteAsync();
            Assert.IsType<UniAppAccountSelectorViewModel>(shown.Single());

            await welcome.GoToOrgAccountCommand.ExecuteAsync();
            Assert.Equal(Library, CoreHost.Get<IAccountsModel>().SelectedAccount.Id);
            Assert.Equal(AppControllerStates.Started, CoreHost.Get<IAppController>().State);
            Assert.IsType<AccountSwitchingSplashViewModel>(shown[1]);
            Assert.Contains(shown, v => v is TabNavigationViewModel);
        }

        [Fact] // J19
        public async Task SetHomeAccountFromMoreMovesTheHomeFlagAndKeepsIt()
        {
            var log = new List<string>();
            using var host = new CoreHost(platform: JobsA.Platform(log));
            JobsA.NoReferral();
            Mvx.IoCProvider.RegisterSingleton(CoreFake<INetworkStatusController>.Make());
            CoreHost.Get<IAccountsController>();
            var accounts = CoreHost.Get<IAccountsModel>();
            var here = accounts.SelectedAccount;
            var other = new Account(Guid.NewGuid()) { Name = "Other FC", IsHomeAccount = true };
            var more = Mvx.IoCProvider.IoCConstruct<MoreViewModel>();
            await more.Initialize();
            var setHome = JobsA.Item(more, "Set this as your home club");

            setHome.Execute(null); // already home: only says so
            await JobsA.Until(() => log.Count == 1);
            Assert.Equal("alert " + LocalizationResources.AlreadyDefaultHomeAccountAlertMessage.Replace("{0}", here.Name).Replace("{1}", "club"), log[0]);

            here.IsHomeAccount = false;
            accounts.UpsertAccount(other);
            setHome.Execute(null);
            await JobsA.Until(() => log.Count == 2 && here.IsHomeAccount && !other.IsHomeAccount);
            Assert.Equal("alert Your home club is now: " + here.Name, log[1]);
            await JobsA.Until(() => CoreHost.Get<IPersistentStore<IAccount>>().RestoreAll().Result.Count(a => a.IsHomeAccount) == 1);
            var stored = await CoreHost.Get<IPersistentStore<IAccount>>().RestoreAll();
            Assert.Equal(here.Id, stored.Single(a => a.IsHomeAccount).Id);
            Assert.Same(here, accounts.GetHomeAccount());
        }

        [Fact] // J20
        public async Task MoreMenuGroupsFollowSignInAndAdminState()
        {
            var log = new List<string>();
            using var host = new CoreHost(platform: JobsA.Platform(log));
            Mvx.IoCProvider.RegisterSingleton(CoreFake<INetworkStatusController>.Make());
            var more = Mvx.IoCProvider.IoCConstruct<MoreViewModel>();
            await more.Initialize();
            string[][] Groups() => more.MenuItems.Select(g => g.Select(i => i.Title).ToArray()).ToArray();
            var features = new[] { LocalizationResources.NotificationsManagerMenuItemTitle, LocalizationResources.FollowingPageTitle, LocalizationResources.UserProfilePageTitle };
            var info = new[] { "Version 1.0.0.1", LocalizationResources.PrivacyAndTermsPageTitle };

            Assert.Equal(new[] { new[] { "Set this as your home club" }, new[] { LocalizationResources.SearchBarPlaceholderText }, features, info, new[] { LocalizationResources.SignInButton } }, Groups());
            var signIns = 0;
            CoreHost.Get<IMessageBroker>().Subscribe<SignInMessage>(m => signIns++);
            JobsA.Item(more, LocalizationResources.SignInButton).Execute(null);
            await JobsA.Until(() => signIns == 1);

            CoreHost.Get<IUserController>();
            await host.SignIn("admin@privodex.test", "Admin123!");
            await CoreHost.Get<IAuthenticationService>().GetAuthenticationToken(new AuthenticationToken());
            await CoreHost.Get<IMessageBroker>().SendRequest<RefreshCurrentUserMessage, bool>(new RefreshCurrentUserMessage(true));
            await JobsA.Until(() => more.MenuItems.Count == 6);
            Assert.Equal(new[] { LocalizationResources.AnalyticsMenuItemTitle, LocalizationResources.AccountSettingsMenuItemTitle }, Groups()[2]);
            Assert.Equal(new[] { LocalizationResources.SignOutButton }, Groups()[5]);

            var signOuts = 0;
            CoreHost.Get<IMessageBroker>().Subscribe<SignOutMessage>(m => signOuts++);
            JobsA.Item(more, LocalizationResources.SignOutButton).Execute(null);
            await JobsA.Until(() => signOuts == 1);
        }

        [Fact] // J21
        public async Task StartupAccountIsRefreshedStoredSwitchedToAndAnnounced()
        {
            using var host = new CoreHost(platform: JobsA.Platform(new List<string>()));
            JobsA.NoReferral();
            var announced = new List<IAccount>();
            CoreHost.Get<IMessageBroker>().Subscribe<StartupAccountMessage>(m => announced.Add(m.Account));

            await CoreHost.Get<IAccountsController>().ResolveStartupAccount(null, CancellationToken.None);

            var account = announced.Single();
            Assert.Equal((Library, "Riverside Rovers FC", "riverside", true), (account.Id, account.Name, account.SubDomain, account.IsHomeAccount));
            Assert.Same(account, CoreHost.Get<IAccountsModel>().SelectedAccount);
            Assert.Equal(AppControllerStates.Started, CoreHost.Get<IAppController>().State);
            Assert.Equal("Riverside Rovers FC", (await CoreHost.Get<IPersistentStore<IAccount>>().RestoreAll()).Single().Name);
        }

        [Fact] // J23
        public async Task PrivacyStatementAndClubWebsiteOpenInTheBrowserAndTheVersionIsShown()
        {
            var log = new List<string>();
            using var host = new CoreHost(platform: JobsA.Platform(log));
            Mvx.IoCProvider.RegisterSingleton(CoreFake<INetworkStatusController>.Make());
            Xamarin.Essentials.AppInfo.VersionString = "2.4.0";
            try
            {
                var more = Mvx.IoCProvider.IoCConstruct<MoreViewModel>();
                await more.Initialize();
                var info = more.MenuItems.Single(g => g.Any(i => i.Title == LocalizationResources.PrivacyAndTermsPageTitle));
                Assert.Equal("Version 2.4.0.1", info[0].Title);
                Assert.Null(info[0].Command);
                more.SelectMenuItemCommand.Execute(info[1]);

                var tabs = Mvx.IoCProvider.IoCConstruct<TabNavigationViewModel>();
                tabs.Prepare();
                tabs.SelectModalTabCommand.Execute(tabs.Tabs.Single(t => t.ViewModelType == typeof(LanviVelWebSiteViewModel)));
                await JobsA.Until(() => log.Count == 2);
                Assert.Equal(new[] { "OpenLink " + host.Api.Replace("/api", "/privacy"), "OpenLink https://www.clubsite.example" }, log);
            }
            finally
            {
                Xamarin.Essentials.AppInfo.VersionString = "1.0.0";
            }
        }
    }
}
