using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using MvvmCross;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PrivoDex.Core.ApiLib.Controllers;
using PrivoDex.Core.ApiLib.Localization;
using PrivoDex.Core.ApiLib.Models.ValueObjects;
using PrivoDex.Core.ApiLib.Network;
using PrivoDex.Core.ApiLib.Services;
using PrivoDex.Core.ApiLib.Utilities.Platform;
using PrivoDex.Core.Controllers;
using PrivoDex.Core.Controls;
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
    /// <summary>The core host with a platform that records links and timers and answers dialogs,
    /// the network online, the start-time controllers resolved, and every navigation logged.</summary>
    internal sealed class JcApp : IDisposable
    {
        public readonly List<string> Calls = new List<string>();
        public readonly List<IMvxViewModel> Shown = new List<IMvxViewModel>();
        public Func<string[], string> Sheet; // gets cancel, destructive, actions...; returns the pick (default: cancel)

        public JcApp()
        {
            var dialog = CoreFake<IDialogProvider>.Make((n, a) => n switch
            {
                "DisplayActionSheet" => Task.FromResult(Pick(new[] { (string)a[1], (string)a[2] }.Concat((string[])a[3]).ToArray())),
                "DisplayAlert" => Task.FromResult(Log("Alert " + a[0] + a[1])),
                _ => null
            });
            var downloader = CoreFake<IAssetDownloader>.Make();
            Host = new CoreHost(platform: CoreFake<IPlatformServices>.Make((n, a) => n switch
            {
                "get_DialogProvider" => dialog,
                "get_AssetDownloader" => downloader,
                "OpenLink" => Task.FromResult(Log("OpenLink " + a[0])),
                "StartTimer" => Log("StartTimer " + a[0]) ? null : null,
                _ => null
            }));
            Mvx.IoCProvider.RegisterSingleton(CoreFake<INetworkStatusController>.Make((n, a) => n == "get_CurrentStatus" ? NetworkStatus.Online : null));
            Mvx.IoCProvider.RegisterSingleton(CoreFake<IDocumentPreviewController>.Make((n, a) =>
                n == nameof(IDocumentPreviewController.StartDocumentPreview) ? Task.FromResult(Log("Preview " + a[0] + " " + a[1])) : null));
            CoreHost.Get<ConnectivityAwareActionController>();
            CoreHost.Get<IChannelFeedController>().FeedItemsRefreshLimit = 50;
            CoreHost.Get<IUserController>();
            CoreHost.Get<IMvxNavigationService>().BeforeNavigate += (s, e) => { lock (Shown) Shown.Add(e.ViewModel); };
        }

        public CoreHost Host { get; }

        public IList<ChannelFeedItem> Feed => CoreHost.Get<IChannelFeedModel>().FeedItems.ToList();

        public ChannelFeedItem Item(string title) => Feed.Single(i => i.Title == title);

        public T Last<T>() { lock (Shown) return Shown.OfType<T>().LastOrDefault(); }

        public static async Task Until(Func<bool> ok)
        {
            for (var i = 0; i < 200 && !ok(); i++) await Task.Delay(50);
            Assert.True(ok());
        }

        public Task Refresh() => CoreHost.Get<IChannelFeedController>().Refresh(CancellationToken.None);

        /// <summary>Runs the app controller's start as MainActivity does and waits until it has started.</summary>
        public async Task Start()
        {
            var controller = CoreHost.Get<IAppController>();
            controller.OnStart(null);
            await Until(() => controller.State == AppControllerStates.Started);
        }

        /// <summary>Signs in (session, silent token, current user) as the sign-in wizard leaves it.</summary>
        public async Task SignIn(string email, string password)
        {
            await Host.SignIn(email, password);
            await CoreHost.Get<IAuthenticationService>().GetAuthenticationToken(new AuthenticationToken());
            await CoreHost.Get<IMessageBroker>().SendRequest<RefreshCurrentUserMessage, bool>(new RefreshCurrentUserMessage(true));
        }

        public ChannelFeedItemDetailViewModel Detail(ChannelFeedItem item)
        {
            var detail = Mvx.IoCProvider.IoCConstruct<ChannelFeedItemDetailViewModel>();
            detail.Prepare(item);
            return detail;
        }

        public T Page<T, TParameter>(TParameter parameter) where T : class, IMvxViewModel<TParameter>
        {
            var page = Mvx.IoCProvider.IoCConstruct<T>();
            page.Prepare(parameter);
            page.Initialize().Wait();
            return page;
        }

        /// <summary>Publishes a page as the admin would from the web console (the app never sets these flags).</summary>
        public async Task Publish(string title, string channel = "c0000000-0000-0000-0000-000000000001", string flags = "")
        {
            using var http = new HttpClient();
            var auth = JsonConvert.SerializeObject(new { AuthFlow = "USER_PASSWORD_AUTH", ClientId = "privodex-local-client", AuthParameters = new { USERNAME = "admin@privodex.test", PASSWORD = "Admin123!" } });
            var reply = await http.PostAsync(Host.Api.Replace("/api", "/cognito/InitiateAuth"), new StringContent(auth));
            http.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer",
                (string)JObject.Parse(await reply.Content.ReadAsStringAsync())["AuthenticationResult"]["AccessToken"]);
            var page = new { title, blocks = new object[] { new { type = "titleBlock", orderIndex = 0, titleBlock = new { title } } } };
            reply = await http.PostAsync($"{Host.Api}/contentPages", new StringContent(JsonConvert.SerializeObject(page)));
            var id = (string)JObject.Parse(await reply.Content.ReadAsStringAsync())["data"]["id"];
            (await http.PostAsync($"{Host.Api}/channels/{channel}/contentPages/{id}?{flags}", null)).EnsureSuccessStatusCode();
        }

        public void Dispose() => Host.Dispose();

        private bool Log(string call)
        {
            lock (Calls) Calls.Add(call);
            return true;
        }

        private string Pick(string[] sheet)
        {
            Log("Sheet " + string.Join("|", sheet));
            return Sheet?.Invoke(sheet) ?? sheet[0];
        }
    }

    public class JobsCTests
    {
        private static readonly Guid AdminId = new Guid("a0000000-0000-0000-0000-000000000001");
        private const string Stand = "New stand opens on Saturday", Match = "Rovers 3 - 1 United";

        private static int Queued(AnalyticsActivityType type)
        {
            var queue = CoreHost.Get<IPersistentQueue<AnalyticsActivityEvent>>();
            var all = new List<AnalyticsActivityEvent>();
            while (!queue.IsEmpty) all.Add(queue.Dequeue());
            all.ForEach(queue.Enqueue);
            return all.Count(e => e.ActivityType == type);
        }

        private static object Run(Action action)
        {
            action();
            return null;
        }

        // ---- G4 Channels & feed ----

        [Fact]
        public async Task J25_OpeningAChannelShowsItsSubChannelsItsFeedOrItsWebsite()
        {
            using var app = new JcApp();
            var top = app.Page<ChannelsViewModel, Channel>(null);
            await top.RefreshChannelsCommand.ExecuteAsync();

            top.SelectChannelCommand.Execute(top.Channels.Single(c => c.Name == "News"));
            await JcApp.Until(() => app.Last<ChannelsViewModel>() != null);
            var news = app.Last<ChannelsViewModel>();
            Assert.Equal("News", news.Title);
            Assert.Equal(new[] { "Match Reports" }, news.Channels.Select(c => c.Name));

            news.SelectChannelCommand.Execute(news.Channels[0]);
            await JcApp.Until(() => app.Last<HomeViewModel>()?.PromotedItem?.Title == Match);
            var feed = app.Last<HomeViewModel>();
            Assert.Equal("Match Reports", feed.Title);
            Assert.Empty(feed.FeedItems);

            var shown = app.Shown.Count;
            top.SelectChannelCommand.Execute(top.Channels.Single(c => c.Name == "Club Website"));
            await JcApp.Until(() => app.Calls.Contains("OpenLink https://www.clubsite.example"));
            Assert.Equal(shown, app.Shown.Count);
            Assert.Equal(3, Queued(AnalyticsActivityType.ChannelClick));
        }

        [Fact]
        public async Task J26_AChannelFeedPromotesItsNewestItemAndPullToRefreshBringsNewOnes()
        {
            using var app = new JcApp();
            await app.Start();
            await JcApp.Until(() => app.Feed.Count == 2);
            var news = CoreHost.Get<IChannelModel>().Channels.Single(c => c.Name == "News");
            var home = app.Page<HomeViewModel, HomeViewModelParams>(new HomeViewModelParams(news, news.Name, i => i.ChannelId == news.Id, true));
            home.ViewAppearing();
            Assert.Equal(Stand, home.PromotedItem.Title);
            Assert.Empty(home.FeedItems);
            Assert.Equal(new[] { "Alex Admin", "Anna Member" }, home.PromotedItemComments.Select(c => c.AuthorFullName).OrderBy(t => t));

            await app.Publish("Season tickets on sale");
            var refreshing = new List<bool>();
            home.PropertyChanged += (s, e) => { if (e.PropertyName == nameof(HomeViewModel.IsRefreshingFeed)) refreshing.Add(home.IsRefreshingFeed); };
            home.RefreshFeedCommand.Execute(null);
            await JcApp.Until(() => home.PromotedItem.Title == "Season tickets on sale" && refreshing.Count == 2);
            Assert.Equal(new[] { Stand }, home.FeedItems.Select(i => i.Title));
            Assert.Equal(new[] { true, false }, refreshing);
        }

        [Fact]
        public async Task J27_TheNotificationCentreListsOnlyItemsSentWithANotification()
        {
            using var app = new JcApp();
            await app.Publish("Training moved to Friday", flags: "doSendPn=true");
            await app.Refresh();
            Assert.Equal(3, app.Feed.Count);

            await app.Page<ChannelsViewModel, Channel>(null).OpenNotificationsCommand.ExecuteAsync();
            var centre = app.Last<HomeViewModel>();
            Assert.Equal("Notification Centre", centre.Title);
            Assert.Null(centre.PromotedItem);
            Assert.Equal(new[] { "Training moved to Friday" }, centre.FeedItems.Select(i => i.Title));
        }

        [Fact]
        public async Task J30_AForcedPopupItemIsShownOnceAfterARefreshAndThenMarkedViewed()
        {
            using var app = new JcApp();
            await app.Publish("Pitch closed today", flags: "isForcedPopup=true");
            await app.Start();
            await JcApp.Until(() => app.Last<ForcedPopupViewModel>() != null);
            var popup = app.Last<ForcedPopupViewModel>();
            Assert.Equal("Pitch closed today", popup.PopupContent.Blocks.OfType<ChannelFeedItemTitleBlock>().Single().Text);
            var item = app.Item("Pitch closed today");
            Assert.False(item.IsViewed);

            popup.CloseCommand.Execute(null);
            await JcApp.Until(() => item.IsViewed);
            await app.Refresh();
            await Task.Delay(300);
            Assert.Single(app.Shown.OfType<ForcedPopupViewModel>());
        }

        [Fact]
        public async Task J31_StartSchedulesTheFeedRefreshAndResumeForcesOne()
        {
            using var app = new JcApp();
            var refreshes = 0;
            CoreHost.Get<IScheduledRefreshController>().RefreshFinished += (s, e) => refreshes++;
            await app.Start();
            await JcApp.Until(() => refreshes == 1);
            Assert.Equal(2, app.Feed.Count);
            Assert.Contains("StartTimer 00:00:01", app.Calls);

            await app.Publish("Under-12s tournament");
            CoreHost.Get<IAppController>().OnResume();
            await JcApp.Until(() => refreshes == 2);
            Assert.Contains(app.Feed, i => i.Title == "Under-12s tournament");
        }

        // ---- G5 Content detail & viewers ----

        [Fact]
        public async Task J33_SelectingAFeedItemOpensItsDetailWithContentAndComments()
        {
            using var app = new JcApp();
            await app.Refresh();
            var news = CoreHost.Get<IChannelModel>().Channels.Single(c => c.Name == "News");
            var home = app.Page<HomeViewModel, HomeViewModelParams>(new HomeViewModelParams(news, news.Name, i => i.ChannelId == news.Id, false));

            home.SelectFeedItemCommand.Execute(home.FeedItems.Single());
            await JcApp.Until(() => app.Last<ChannelFeedItemDetailViewModel>()?.SelectedFeedItem.Content != null);
            var detail = app.Last<ChannelFeedItemDetailViewModel>();
            Assert.Equal(Stand, detail.SelectedFeedItem.Title);
            Assert.Equal(5, detail.SelectedFeedItem.Content.Blocks.Count);
            Assert.True(detail.SelectedFeedItem.IsViewed);
            Assert.Equal(new[] { "Anna Member", "Alex Admin" }, detail.Comments.Select(c => c.Comment.AuthorFullName));

            detail.OnContentRenderingCompleted();
            Assert.Equal(CommentEditorStates.VisibleEnabled, detail.CommentEditorState);
            detail.ViewDestroy();
            Assert.Equal((1, 1), (Queued(AnalyticsActivityType.StartViewingContent), Queued(AnalyticsActivityType.StopViewingContent)));
        }

        [Fact]
        public async Task J34_ItemActionsOfferReportToMembersAndEditOrUnpostToAuthorsAndAdmins()
        {
            async Task<string> Sheet(JcApp app, string title)
            {
                app.Calls.Clear();
                await app.Detail(app.Item(title)).OpenChannelFeedItemActionsCommand.ExecuteAsync();
                return app.Calls.Single(c => c.StartsWith("Sheet "));
            }

            var cancel = LocalizationResources.DialogCancelButtonText;
            using (var app = new JcApp())
            {
                await app.SignIn("anna@privodex.test", "Member123!");
                await app.Refresh();
                Assert.Equal($"Sheet {cancel}||{LocalizationResources.ReportFeedItemButtonTitle}", await Sheet(app, Stand));
                Assert.Equal($"Sheet {cancel}|{LocalizationResources.UnpostFromFeedButtonTitle}|{LocalizationResources.ReportFeedItemButtonTitle}|{LocalizationResources.StartEditContentButtonTitle}",
                    await Sheet(app, "Volunteer rota for May"));
            }

            using (var app = new JcApp())
            {
                await app.SignIn("admin@privodex.test", "Admin123!");
                await app.Refresh();
                Assert.Equal($"Sheet {cancel}|{LocalizationResources.UnpostFromFeedButtonTitle}|{LocalizationResources.StartEditContentButtonTitle}", await Sheet(app, Stand));
            }
        }

        [Fact]
        public async Task J37_BookmarkToggleSetsAndClearsTheBookmarkOnTheServer()
        {
            using var app = new JcApp();
            await app.SignIn("anna@privodex.test", "Member123!");
            await app.Refresh();
            var item = app.Item(Stand);
            var detail = app.Detail(item);
            detail.BookmarkToggleCommand.Execute(null);
            await JcApp.Until(() => item.IsBookmarked && !detail.IsSavingBookmark);
            detail.BookmarkToggleCommand.Execute(null);
            await JcApp.Until(() => !item.IsBookmarked && !detail.IsSavingBookmark);
        }

        [Fact]
        public async Task J38_ReportingAnItemAsksToConfirmAndThenShowsItAsReported()
        {
            using var app = new JcApp();
            await app.SignIn("anna@privodex.test", "Member123!");
            await app.Refresh();
            var detail = app.Detail(app.Item(Stand));

            app.Sheet = sheet => LocalizationResources.ReportFeedItemButtonTitle;
            await detail.OpenChannelFeedItemActionsCommand.ExecuteAsync();
            Assert.Contains("Alert " + LocalizationResources.ReportContentDialogTitle, app.Calls);

            app.Sheet = null;
            await JcApp.Until(() =>
            {
                detail.OpenChannelFeedItemActionsCommand.ExecuteAsync().Wait();
                return app.Calls.Last().EndsWith("|" + LocalizationResources.ReportedFeedItemButtonTitle);
            });
        }

        [Fact]
        public async Task J41_AFileBlockOpensInTheDocumentViewer()
        {
            using var app = new JcApp();
            await app.SignIn("anna@privodex.test", "Member123!");
            await app.Refresh();
            var detail = app.Detail(app.Item("Annual general meeting"));
            var file = (await CoreHost.Get<IChannelFeedService>().GetChannelFeedItemContent(detail.SelectedFeedItem.Id)).Blocks.OfType<ChannelFeedItemFileBlockSource>().Single();

            detail.PreviewDocumentCommand.Execute(file);
            await JcApp.Until(() => app.Calls.Any(c => c.StartsWith("Preview AGM agenda http") && c.EndsWith("/agm-agenda.pdf")));
            await Task.Delay(100);
            detail.ViewDestroy();
            Assert.Equal(1, Queued(AnalyticsActivityType.ViewDocument));
        }

        [Fact]
        public async Task J43_TheAuthorsNameOpensTheirFeed()
        {
            using var app = new JcApp();
            await app.Refresh();
            var detail = app.Detail(app.Item(Stand));

            detail.OpenContentAuthorFeedPageCommand.Execute(null);
            await JcApp.Until(() => app.Last<UserFeedViewModel>()?.Title == "Alex Admin");
            Assert.Equal(AdminId, app.Last<UserFeedViewModel>().SelectedUser.Id);
            await JcApp.Until(() => app.Last<UserFeedViewModel>().FeedItems.Count == 2);
        }
    }
}
