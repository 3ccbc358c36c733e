using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Newtonsoft.Json.Linq;
using PrivoDex.Core.ApiLib.Controllers;
using PrivoDex.Core.ApiLib.Localization;
using PrivoDex.Core.ApiLib.Models.ValueObjects;
using PrivoDex.Core.ApiLib.Network;
using PrivoDex.Core.ApiLib.Utilities.Platform;
using PrivoDex.Core.Controllers;
using PrivoDex.Core.Events;
using PrivoDex.Core.Messaging;
using PrivoDex.Core.Messaging.Messages;
using PrivoDex.Core.Models;
using PrivoDex.Core.Models.ValueObjects;
using PrivoDex.Core.Services;
using PrivoDex.Core.Utilities;
using PrivoDex.Core.ViewModels;
using PrivoDex.LoyaltyCard.Shared.Controllers;
using PrivoDex.LoyaltyCard.Shared.Controls;
using PrivoDex.LoyaltyCard.Shared.Events;
using PrivoDex.LoyaltyCard.Shared.Models;
using PrivoDex.LoyaltyCard.Shared.Models.ValueObjects;
using PrivoDex.LoyaltyCard.Shared.Services;
using PrivoDex.LoyaltyCard.Shared.ViewModels;
using Xunit;

namespace PrivoDex.Tests
{
    /// <summary>Test helpers for JobsETests: dialogs that answer, app start, navigation log, polling.</summary>
    public static class EApp
    {
        public static readonly Guid News = new Guid("c0000000-0000-0000-0000-000000000001"), MatchReports = new Guid("c0000000-0000-0000-0000-000000000002");
        public static readonly Guid StandItem = new Guid("d0000000-0000-0000-0000-000000000001");

        /// <summary>Platform whose action sheets pick <paramref name="pick"/>'s answer; alerts are logged in <paramref name="said"/> and accepted.</summary>
        public static IPlatformServices Platform(List<string> said = null, Func<string[], string> pick = null) => CoreFake<IPlatformServices>.Make((n, a) => n switch
        {
            "get_AssetDownloader" => CoreFake<IAssetDownloader>.Make(),
            "get_DialogProvider" => CoreFake<IDialogProvider>.Make((d, args) => d switch
            {
                "DisplayActionSheet" => Task.FromResult(pick?.Invoke((string[])args[3])),
                "DisplayAlert" => Say(said ?? new List<string>(), args),
                "CreateBusyAlert" => CoreFake<IDialog>.Make(),
                _ => null,
            }),
            _ => null,
        });

        private static Task<bool> Say(List<string> said, object[] args)
        {
            lock (said) said.Add(string.Join("|", args.Take(2)));
            return Task.FromResult(true);
        }

        /// <summary>Device-side services 002 registers: network status (online) and document preview.</summary>
        public static void Online()
        {
            Mvx.IoCProvider.RegisterSingleton(CoreFake<INetworkStatusController>.Make((n, a) => n == "get_CurrentStatus" ? NetworkStatus.Online : null));
            Mvx.IoCProvider.RegisterSingleton(CoreFake<IDocumentPreviewController>.Make());
        }

        /// <summary>Runs AppController's start, as MainActivity does, and waits until it reports Started.</summary>
        /// <summary>Dispose (before the host) to stop the scheduled refreshes the start set going.</summary>
        public static async Task<IDisposable> Start(JObject extras = null)
        {
            var app = CoreHost.Get<IAppController>();
            app.OnStart(extras);
            await Until(() => app.State == AppControllerStates.Started);
            return new Stop(CoreHost.Get<IScheduledRefreshController>());
        }

        private sealed class Stop : IDisposable
        {
            private readonly IScheduledRefreshController _refresh;

            public Stop(IScheduledRefreshController refresh) => _refresh = refresh;

            public void Dispose() => _refresh.StopAndReset();
        }

        public static List<IMvxViewModel> Shown()
        {
            var shown = new List<IMvxViewModel>();
            CoreHost.Get<IMvxNavigationService>().BeforeNavigate += (s, e) => { lock (shown) shown.Add(e.ViewModel); };
            return shown;
        }

        public static async Task<T> Next<T>(List<IMvxViewModel> shown)
        {
            T found = default;
            await Until(() => { lock (shown) return (found = shown.OfType<T>().LastOrDefault()) != null; });
            return found;
        }

        public static async Task Until(Func<bool> ok, int ms = 10000)
        {
            for (var waited = 0; waited < ms && !ok(); waited += 20) await Task.Delay(20);
            Assert.True(ok());
        }

        public static Task Run(ICommand command, object parameter = null)
        {
            if (command is MvxAsyncCommandBase async) return async.ExecuteAsync(parameter);
            command.Execute(parameter);
            return Task.CompletedTask;
        }

        public static T Page<T>(object parameter = null) where T : class, IMvxViewModel
        {
            var page = Mvx.IoCProvider.IoCConstruct<T>();
            page.Prepare();
            if (parameter != null) ((dynamic)page).Prepare((dynamic)parameter);
            page.Initialize().Wait();
            return page;
        }
    }

    /// <summary>A loyalty-card app: the static config's AppMode is LoyaltyCard until disposed (create before the host).</summary>
    public sealed class ELoyaltyMode : IDisposable
    {
        private readonly AppFeatureModes _was;

        public ELoyaltyMode()
        {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(CoreHost).TypeHandle);
            _was = AppConfigManager.Current.StaticConfig.AppMode;
            Set(AppFeatureModes.LoyaltyCard);
        }

        public void Dispose() => Set(_was);

        private static void Set(AppFeatureModes mode)
        {
            var config = AppConfigManager.Current.StaticConfig;
            config.GetType().GetProperty(nameof(IAppStaticConfig.AppMode)).SetValue(config, mode);
        }

        /// <summary>The customer's card page, refreshed: its QR code is the card's key.</summary>
        public static async Task<CardViewModel> Card()
        {
            var card = Mvx.IoCProvider.IoCConstruct<CardViewModel>();
            await EApp.Run(card.RefreshCardCommand);
            return card;
        }

        public static Task<bool> Stamp(string qr, int count) => new LoyaltyCardController(new LoyaltyCardService(CoreHost.Get<PrivoDex.Core.ApiLib.Services.ICoreWebServiceFactory>()), new LoyaltyCardModel())
            .StampLoyaltyCard(qr, count, CancellationToken.None);
    }

    public class JobsETests
    {
        // ---- G9 Admin ----

        [Fact]
        public async Task J69_AdminsAreListedAndAnotherUserIsMadeAdminButNotOneself()
        {
            var said = new List<string>();
            using var host = new CoreHost(platform: EApp.Platform(said));
            EApp.Online();
            await host.SignIn("admin@privodex.test", "Admin123!");
            using var app = await EApp.Start();
            var shown = EApp.Shown();
            await EApp.Run(EApp.Page<AccountSettingsMenuViewModel>().OpenSelectAdminsViewCommand);
            var list = await EApp.Next<AccountSettingsAdminListViewModel>(shown);
            await EApp.Until(() => list.AdminUsers.Count == 1);
            Assert.Equal("Alex Admin", list.AdminUsers.Single().Name);

            await EApp.Run(list.SelectAdminUsersCommand);
            var selector = await EApp.Next<AccountSettingsAdminUserSelectorViewModel>(shown);
            await EApp.Until(() => selector.GroupedUsers.Count > 0);
            await CoreHost.Get<IMessageBroker>().SendRequest<RefreshUserListMessage, bool>(new RefreshUserListMessage(true));
            await Task.Delay(200); // the page's own user refresh has landed, as it has by the time a user taps
            var users = selector.GroupedUsers.SelectMany(g => g.Cast<AdminSelectorUser>()).ToList();
            await EApp.Run(selector.ToggleAdminUserCommand, users.Single(u => u.User.Name == "Alex Admin"));
            Assert.Single(said, s => s.Contains(LocalizationResources.AccountSettingsAlertCannotChangeCurrentUser));
            await EApp.Run(selector.ToggleAdminUserCommand, users.Single(u => u.User.Name == "Anna Member"));
            await EApp.Run(selector.DoneCommand);

            var server = await CoreHost.Get<IUserService>().GetUsers(CancellationToken.None);
            Assert.Equal(new[] { "Alex Admin", "Anna Member" }, server.Where(u => u.IsAdmin).Select(u => u.Name).OrderBy(n => n));
            await EApp.Until(() => list.AdminUsers.Count == 2);
        }

        // ---- G10 Push, notifications, deep links, devices ----

        /// <summary>A push SDK with a channel id whose events the test raises; counts Enable calls.</summary>
        private sealed class EPush
        {
            public readonly List<EventHandler<PushNotificationServiceArgs>> Received = new(), Opened = new();
            public int Enabled;
            public bool On;

            public EPush(string channelId = "pn-test") => Mvx.IoCProvider.RegisterSingleton(CoreFake<IPushNotificationService>.Make((n, a) => n switch
            {
                "get_ChannelId" => channelId,
                "add_NotificationReceived" => Add(Received, a[0]),
                "add_NotificationOpened" => Add(Opened, a[0]),
                "CheckPushNotificationsEnabled" => Task.FromResult(On),
                "EnablePushNotifications" => Task.FromResult(Enabled++),
                _ => null,
            }));

            private static object Add(List<EventHandler<PushNotificationServiceArgs>> list, object handler)
            {
                list.Add((EventHandler<PushNotificationServiceArgs>)handler);
                return null;
            }

            public static JObject Payload(Guid library, Guid channel, Guid item) => new JObject
            {
                ["notificationType"] = "newContent", ["lordalixContentLibraryId"] = library.ToString(),
                ["lordalixChannelId"] = channel.ToString(), ["lordalixRelatedIds"] = item.ToString(),
            };
        }

        [Fact]
        public async Task J71_ChannelNotificationsOptOutAndBackInOnTheServer()
        {
            using var host = new CoreHost(platform: EApp.Platform());
            EApp.Online();
            new EPush { On = true };
            using var app = await EApp.Start();
            var page = EApp.Page<NotificationsManagerViewModel>();
            await EApp.Run(page.RefreshCannelsCommand);
            await EApp.Until(() => page.Channels.Count == 3);
            Assert.False(page.MuteAllNotifications);
            var news = page.Channels.Single(c => c.Name == "News");
            Assert.True(news.HasEnabledPushNotifications);

            await EApp.Run(page.ToggleChannelNotificationsCommand, news);
            await EApp.Until(() => !news.HasEnabledPushNotifications);
            var server = await CoreHost.Get<IChannelFeedService>().GetOpenAccessChannels(CancellationToken.None);
            Assert.False(server.Single(c => c.Id == EApp.News).HasEnabledPushNotifications);

            await EApp.Run(page.ToggleChannelNotificationsCommand, news);
            await EApp.Until(() => news.HasEnabledPushNotifications);
            server = await CoreHost.Get<IChannelFeedService>().GetOpenAccessChannels(CancellationToken.None);
            Assert.True(server.Single(c => c.Id == EApp.News).HasEnabledPushNotifications);
        }

        // ---- G12 Loyalty card ----

        [Fact]
        public async Task J82_CardPageShowsTheQrCodeStampsAndRedeemableCount()
        {
            using var mode = new ELoyaltyMode();
            using var host = new CoreHost(platform: EApp.Platform());
            EApp.Online();
            var card = Mvx.IoCProvider.IoCConstruct<CardViewModel>();
            var changed = new List<string>();
            card.PropertyChanged += (s, e) => changed.Add(e.PropertyName);
            Assert.Null(card.QrCode);

            await EApp.Run(card.RefreshCardCommand);
            Assert.True(Guid.TryParse(card.QrCode, out _));
            Assert.Contains(nameof(CardViewModel.QrCode), changed);
            Assert.Equal((9, 0, 0), (card.Stamps.Count, card.Stamps.Count(s => s.IsActive), card.TotalRedeemableItemsCount));
            var gray = card.RedeemableItemsTextColor;

            await host.SignIn("ben@privodex.test", "Staff1234!");
            Assert.True(await ELoyaltyMode.Stamp(card.QrCode, 11));
            await EApp.Run(card.RefreshCardCommand);
            Assert.Equal((2, 1), (card.Stamps.Count(s => s.IsActive), card.TotalRedeemableItemsCount));
            Assert.NotEqual(gray, card.RedeemableItemsTextColor);
        }

        [Fact]
        public async Task J83_StartAndPushRefreshTheCardWithoutItsPage()
        {
            using var mode = new ELoyaltyMode();
            using var host = new CoreHost(platform: EApp.Platform());
            EApp.Online();
            var push = new EPush();
            var card = Mvx.IoCProvider.IoCConstruct<CardViewModel>();
            using var app = await EApp.Start();
            await EApp.Until(() => card.QrCode != null);

            await host.SignIn("ben@privodex.test", "Staff1234!");
            Assert.True(await ELoyaltyMode.Stamp(card.QrCode, 3));
            var library = CoreHost.Get<IAccountsModel>().SelectedAccount.Id;
            push.Received.ForEach(h => h(this, new PushNotificationServiceArgs(EPush.Payload(library, EApp.News, EApp.StandItem))));
            await EApp.Until(() => card.Stamps.Count(s => s.IsActive) == 3);
        }

        [Fact]
        public async Task J84_ScannedQrCodeOpensTheCardsResultAndAnUnknownCodeAnAlert()
        {
            var said = new List<string>();
            using var mode = new ELoyaltyMode();
            using var host = new CoreHost(platform: EApp.Platform(said));
            EApp.Online();
            var qr = (await ELoyaltyMode.Card()).QrCode;
            await host.SignIn("ben@privodex.test", "Staff1234!");
            var shown = EApp.Shown();
            var scanner = Mvx.IoCProvider.IoCConstruct<ScannerViewModel>();
            EventHandler<QRScannerEventArgs> found = null;
            var starts = 0;
            scanner.RegisterQRScanner(CoreFake<IQRScanner>.Make((n, a) =>
            {
                if (n == "set_QRCodeFound") found = (EventHandler<QRScannerEventArgs>)a[0];
                if (n == "StartScanning") starts++;
                return null;
            }));

            found(this, new QRScannerEventArgs(Guid.NewGuid().ToString()));
            await EApp.Until(() => said.Count == 1 && starts == 2);
            Assert.Empty(shown);
            found(this, new QRScannerEventArgs(qr));
            var result = await EApp.Next<ScannerResultViewModel>(shown);
            Assert.Equal(0, result.TotalRedeemableItemCount);
            Assert.False(result.OpenReedemViewCommand.CanExecute(null));
            await EApp.Run(result.CancelCommand);
            await EApp.Until(() => starts == 3 && !scanner.IsSubmittingQRCode);
        }

        [Fact]
        public async Task J85_StaffIssueStampsFromTheResultPage()
        {
            using var mode = new ELoyaltyMode();
            using var host = new CoreHost(platform: EApp.Platform());
            EApp.Online();
            var card = await ELoyaltyMode.Card();
            await host.SignIn("ben@privodex.test", "Staff1234!");
            var shown = EApp.Shown();
            var result = EApp.Page<ScannerResultViewModel>(new LoyaltyCardScanResult(card.QrCode, 0));
            var closed = false;
            CoreHost.Get<IMvxNavigationService>().AfterClose += (s, e) => closed |= e.ViewModel == result;

            await EApp.Run(result.OpenStampViewCommand);
            var actions = await EApp.Next<ScannerResultActionsViewModel>(shown);
            await EApp.Until(() => actions.NumberedButtons.Count == 9);
            Assert.Equal(StaffLoyaltyCardActions.Stamp, actions.SelectedAction);
            await actions.SelectNumberCommand.ExecuteAsync(3);
            await EApp.Until(() => closed);

            await EApp.Run(card.RefreshCardCommand);
            Assert.Equal(3, card.Stamps.Count(s => s.IsActive));
        }

        [Fact]
        public async Task J86_StaffRedeemRewardsAndTheResultIsReRead()
        {
            using var mode = new ELoyaltyMode();
            using var host = new CoreHost(platform: EApp.Platform());
            EApp.Online();
            var card = await ELoyaltyMode.Card();
            await host.SignIn("ben@privodex.test", "Staff1234!");
            Assert.True(await ELoyaltyMode.Stamp(card.QrCode, 18));
            var shown = EApp.Shown();
            var scan = new LoyaltyCardScanResult(card.QrCode, 2);
            var result = EApp.Page<ScannerResultViewModel>(scan);
            Assert.True(result.OpenReedemViewCommand.CanExecute(null));

            await EApp.Run(result.OpenReedemViewCommand);
            var actions = await EApp.Next<ScannerResultActionsViewModel>(shown);
            await EApp.Until(() => actions.NumberedButtons.Count == 2);
            await actions.SelectNumberCommand.ExecuteAsync(1);
            Assert.Equal(1, scan.TotalRedeemableItemCount);
            Assert.Equal(1, result.TotalRedeemableItemCount);

            await EApp.Run(card.RefreshCardCommand);
            Assert.Equal(1, card.TotalRedeemableItemsCount);
        }
    }
}
