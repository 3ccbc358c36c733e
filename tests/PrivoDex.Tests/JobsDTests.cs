using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Newtonsoft.Json.Linq;
using PrivoDex.Core.ApiLib.Controllers;
using PrivoDex.Core.ApiLib.Localization;
using PrivoDex.Core.ApiLib.Models.ValueObjects;
using PrivoDex.Core.ApiLib.Network;
using PrivoDex.Core.ApiLib.Services;
using PrivoDex.Core.ApiLib.Utilities;
using PrivoDex.Core.ApiLib.Utilities.Platform;
using PrivoDex.Core.Controllers;
using PrivoDex.Core.Messaging;
using PrivoDex.Core.Messaging.Messages;
using PrivoDex.Core.Models;
using PrivoDex.Core.Models.ValueObjects;
using PrivoDex.Core.Services;
using PrivoDex.Core.Utilities;
using PrivoDex.Core.ViewModels;
using PrivoDex.Droid.Services;
using PrivoDex.Droid.Utilities.Platform;
using Xunit;

namespace PrivoDex.Tests
{
    /// <summary>The core app with the device pieces comments, posting and offline copies need: scripted
    /// dialogs, a recording media picker, permissions, network status, 002's S3 client against the
    /// server's /s3 and 002's asset downloader in the host folder; started signed in when asked.</summary>
    public sealed class DApp : IDisposable
    {
        public const string NewsItem = "d0000000-0000-0000-0000-000000000001", RotaItem = "d0000000-0000-0000-0000-000000000004";
        public readonly Queue<string> Sheets = new Queue<string>();
        public readonly List<string[]> SheetOptions = new List<string[]>();
        public readonly List<string> Alerts = new List<string>();
        public readonly List<MediaPickerOptions> Picks = new List<MediaPickerOptions>();
        public readonly List<Type> Asked = new List<Type>();
        public readonly List<IMvxViewModel> Shown = new List<IMvxViewModel>(), Closed = new List<IMvxViewModel>();
        public Func<MediaPickerOptions, MediaPickerResult> Picker;
        public bool Granted = true;
        public AssetDownloader Downloader { get; private set; }
        private string _s3Url;
        private readonly List<Timer> _timers = new List<Timer>();

        public DApp(string email = null, string password = null)
        {
            var dialogs = CoreFake<IDialogProvider>.Make((n, a) =>
            {
                lock (Alerts)
                {
                    if (n == "DisplayAlert") Alerts.Add((string)a[0] + "|" + (string)a[1]);
                    if (n == "DisplayActionSheet") SheetOptions.Add(((string[])a[3]).Prepend((string)a[2]).ToArray());
                    return n == "DisplayAlert" ? Task.FromResult(true) : n == "CreateBusyAlert" ? CoreFake<IDialog>.Make()
                        : n == "DisplayActionSheet" ? Task.FromResult(Sheets.Count > 0 ? Sheets.Dequeue() : (string)a[1]) : null;
                }
            });
            var picker = CoreFake<IMediaPicker>.Make((n, a) =>
            {
                if (n != "OpenMediaPicker") return true;
                Picks.Add((MediaPickerOptions)a[0]);
                return Task.FromResult(Picker((MediaPickerOptions)a[0]));
            });
            var files = CoreFake<IFileLoader>.Make();
            Host = new CoreHost(platform: CoreFake<IPlatformServices>.Make((n, a) => n switch
            {
                "StartTimer" => Timer((TimeSpan)a[0], (Func<bool>)a[1]),
                "get_DialogProvider" => dialogs, "get_MediaPicker" => picker, "get_FileLoader" => files, "get_AssetDownloader" => Downloader, _ => null,
            }));

            try { Start(email, password); }
            catch { Dispose(); throw; }
        }

        private void Start(string email, string password)
        {
            var home = Environment.GetEnvironmentVariable("HOME");
            Environment.SetEnvironmentVariable("HOME", Directory.CreateDirectory(Path.Combine(Host.Folder, "personal", "Documents")).Parent.FullName);
            Downloader = new AssetDownloader();
            Environment.SetEnvironmentVariable("HOME", home);

            var ioc = Mvx.IoCProvider;
            _s3Url = PrivoDex.Core.Utilities.AppConfigManager.Current.StaticConfig.AwsS3.ServiceUrl;
            ioc.RegisterSingleton(CoreFake<INetworkStatusController>.Make((n, a) => n == "get_CurrentStatus" ? NetworkStatus.Online : null));
            ioc.RegisterSingleton(CoreFake<IDocumentPreviewController>.Make());
            ioc.RegisterSingleton(CoreFake<IPermissionsManager>.Make((n, a) =>
            {
                Asked.AddRange(((IEnumerable<Xamarin.Essentials.Permissions.BasePermission>)a[0]).Select(p => p.GetType()));
                return Task.FromResult(Granted);
            }));
            SetS3Url(new Uri(Host.Api).GetLeftPart(UriPartial.Authority) + "/s3");
            ioc.RegisterSingleton<IAwsS3Client>(new AwsS3Client(CoreFake<IAwsCognitoIdentityService>.Make()));
            ioc.LazyConstructAndRegisterSingleton<ICoreWebServiceFactory, CoreWebServiceFactory>(); // its services take the S3 client when built
            var navigation = CoreHost.Get<IMvxNavigationService>();
            navigation.AfterNavigate += (s, e) => { lock (Shown) Shown.Add(e.ViewModel); };
            navigation.AfterClose += (s, e) => { lock (Shown) Closed.Add(e.ViewModel); };

            if (email != null)
            {
                Host.SignIn(email, password).Wait();
                CoreHost.Get<IAuthenticationService>().GetAuthenticationToken(new AuthenticationToken()).Wait();
            }

            // as AppController's start does
            CoreHost.Get<ConnectivityAwareActionController>();
            CoreHost.Get<IUserController>();
            CoreHost.Get<IAssetDownloadController>();
            CoreHost.Get<MediaPickerController>();
            CoreHost.Get<MediaAttachmentController>();
            CoreHost.Get<IChannelFeedController>().Refresh(CancellationToken.None).Wait();
            Broker.SendRequest<RefreshCurrentUserMessage, bool>(new RefreshCurrentUserMessage()).Wait();
        }

        public CoreHost Host { get; }

        public IMessageBroker Broker => CoreHost.Get<IMessageBroker>();

        public ChannelFeedItem Item(string id) => CoreHost.Get<IChannelFeedModel>().FeedItems.Single(i => i.Id == new Guid(id));

        public async Task<T> Open<T, TParameter>(TParameter parameter) where T : IMvxViewModel<TParameter>
        {
            await CoreHost.Get<IMvxNavigationService>().Navigate<T, TParameter>(parameter);
            return (T)Shown.Last();
        }

        public async Task<T> Shows<T>() where T : class
        {
            await Until(() => Shown.OfType<T>().Any());
            return Shown.OfType<T>().Last();
        }

        /// <summary>A picked file as the platform picker leaves it in the app's folder.</summary>
        public MediaPickerFile File(string name, MediaPickerMediaType type)
        {
            var path = Path.Combine(Host.Folder, name);
            System.IO.File.WriteAllBytes(path, System.Text.Encoding.UTF8.GetBytes("bytes of " + name));
            return new MediaPickerFile(new Uri(path), type);
        }

        public async Task<JObject> Server(string path)
        {
            using var http = new HttpClient();
            return JObject.Parse(await http.GetStringAsync(Host.Open + path));
        }

        public static async Task Until(Func<bool> done, int seconds = 20)
        {
            for (var end = DateTime.UtcNow.AddSeconds(seconds); !done() && DateTime.UtcNow < end;) await Task.Delay(50);
            Assert.True(done());
        }

        public void Dispose()
        {
            lock (_timers) _timers.ForEach(t => t.Dispose());
            if (_s3Url != null) SetS3Url(_s3Url);
            Host.Dispose();
        }

        private object Timer(TimeSpan interval, Func<bool> tick)
        {
            Timer timer = null;
            timer = new Timer(_ => { if (!tick()) timer.Dispose(); }, null, interval, interval);
            lock (_timers) _timers.Add(timer);
            return null;
        }

        private static void SetS3Url(string url)
        {
            var config = PrivoDex.Core.Utilities.AppConfigManager.Current.StaticConfig.AwsS3;
            config.GetType().GetProperty("ServiceUrl").SetValue(config, url);
        }
    }

    public class JobsDTests
    {
        private static readonly Guid MembersArea = new Guid("c0000000-0000-0000-0000-000000000004");

        private static string T(CommentViewModel c) => c.Comment.CommentText.StripHtmlTags();

        private static async Task Publish(BaseSocialFooterBarViewModel page, string text, Func<bool> shown)
        {
            page.CommentText = text;
            page.PublishCommentCommand.Execute();
            await DApp.Until(() => shown() && page.CommentText == null && page.CommentEditorState != CommentEditorStates.Busy);
        }

        [Fact]
        public async Task J45_CommentAttachmentIsPickedUploadedAndPostedWithTheComment()
        {
            using var app = new DApp("anna@privodex.test", "Member123!");
            var page = await app.Open<ChannelFeedItemDetailViewModel, ChannelFeedItem>(app.Item(DApp.NewsItem));
            var picked = new Queue<string>(new[] { "kit.jpg", "dropped.jpg" });
            app.Picker = o => new MediaPickerResult(o, app.File(picked.Dequeue(), MediaPickerMediaType.Photo));

            app.Sheets.Enqueue(LocalizationResources.DialogButtonCancel);
            await ((IMvxAsyncCommand)page.AddCommentAttachmentCommand).ExecuteAsync();
            Assert.Empty(app.Picks);
            foreach (var i in new[] { 1, 2 })
            {
                app.Sheets.Enqueue(LocalizationResources.DialogButtonChooseFromLibraryText);
                await ((IMvxAsyncCommand)page.AddCommentAttachmentCommand).ExecuteAsync();
            }

            Assert.True(app.Picks.All(o => o.Source == MediaPickerSource.Library && o.AllowMultipleSelection));
            var kit = page.CommentAttachments[0];
            ((MediaAttachmentViewModel)page.CommentAttachments[1]).RemoveAttachmentCommand.Execute();
            Assert.Single(page.CommentAttachments);
            await DApp.Until(() => kit.UploadState == MediaAttachmentUploadState.Complete);

            await Publish(page, null, () => page.Comments.Any(c => c.CommentAttachments.Any()));
            var posted = page.Comments.Single(c => c.CommentAttachments.Any());
            Assert.Equal(kit.RemoteSourceUrl, posted.CommentAttachments.Single().SourceUrl);
            Assert.False(page.HasCommentAttachments);
            using var http = new HttpClient();
            Assert.Equal("bytes of kit.jpg", await http.GetStringAsync(kit.RemoteSourceUrl));
        }

        [Fact]
        public async Task J49_ShareOptionsPostToAPublishableChannelWhenNoSocialPageIsLinked()
        {
            using var app = new DApp("anna@privodex.test", "Member123!");
            var config = PrivoDex.Core.Utilities.AppConfigManager.Current.StaticConfig;
            var sharing = config.FacebookSharingEnabled;
            config.GetType().GetProperty("FacebookSharingEnabled").SetValue(config, "yes");
            try
            {
                var posted = false;
                var channels = CoreHost.Get<IChannelModel>().Channels;
                var editor = await app.Open<SimplePostViewModel, SimplePostViewModelParameter>(new SimplePostViewModelParameter(channels.First(), () => posted = true));
                ((ChannelFeedItemTextBlock)editor.ContentBlocks[0]).Text = "Shared rota";
                editor.PostContentCommand.Execute(null);
                var options = await app.Shows<PostShareOptionsViewModel>();
                Assert.Equal(new[] { MembersArea }, options.PublishChannels.Where(c => options.PostToChannelCommand.CanExecute(c)).Select(c => c.Id));
                Assert.False(options.FacebookSharingEnabled || options.InstagramSharingEnabled);

                app.Sheets.Enqueue(LocalizationResources.DialogPostWithNotification);
                await options.PostToChannelCommand.ExecuteAsync(options.PublishChannels.Single(c => c.Id == MembersArea));
                await DApp.Until(() => posted);
                Assert.Contains(editor, app.Closed);
                var item = CoreHost.Get<IChannelFeedModel>().FeedItems.Single(i => i.ChannelId == MembersArea && i.Id != new Guid(DApp.RotaItem));
                var content = await CoreHost.Get<IChannelFeedService>().GetChannelFeedItemContent(item.Id);
                Assert.Equal("Shared rota", content.Blocks.OfType<ChannelFeedItemTextBlock>().Single().Text);
            }
            finally
            {
                config.GetType().GetProperty("FacebookSharingEnabled").SetValue(config, sharing);
            }
        }

        private static async Task<ChannelFeedItemDetailViewModel> OpenWithActions(DApp app, string id, string choice)
        {
            var item = app.Item(id);
            await app.Broker.PublishAsync(new LoadChannelFeedItemContentMessage(item));
            await DApp.Until(() => item.Content != null);
            var page = await app.Open<ChannelFeedItemDetailViewModel, ChannelFeedItem>(item);
            app.Sheets.Enqueue(choice);
            await page.OpenChannelFeedItemActionsCommand.ExecuteAsync();
            Assert.Equal(new[] { LocalizationResources.UnpostFromFeedButtonTitle, LocalizationResources.ReportFeedItemButtonTitle, LocalizationResources.StartEditContentButtonTitle }, app.SheetOptions.Last());
            return page;
        }

        [Fact]
        public async Task J50_AuthorEditsHerPostAndTheItemShowsTheNewText()
        {
            using var app = new DApp("anna@privodex.test", "Member123!");
            var page = await OpenWithActions(app, DApp.RotaItem, LocalizationResources.StartEditContentButtonTitle);
            var editor = await app.Shows<ChannelFeedItemEditorViewModel>();
            var text = editor.ContentBlocks.OfType<ChannelFeedItemTextBlock>().First();
            text.Text = "Rota moved to June";
            Assert.Equal("Rota moved to June", editor.Title);

            editor.PostContentCommand.Execute(null);
            await DApp.Until(() => app.Closed.Contains(editor));
            Assert.Equal("Rota moved to June", page.SelectedFeedItem.Content.Blocks.OfType<ChannelFeedItemTextBlock>().First().Text);
            var stored = await CoreHost.Get<IChannelFeedService>().GetChannelFeedItemContent(new Guid(DApp.RotaItem));
            Assert.Equal("Rota moved to June", stored.Blocks.OfType<ChannelFeedItemTextBlock>().First().Text);
        }

        [Fact]
        public async Task J51_AuthorUnpostsHerPostAndItLeavesTheChannel()
        {
            using var app = new DApp("anna@privodex.test", "Member123!");
            var page = await OpenWithActions(app, DApp.RotaItem, LocalizationResources.UnpostFromFeedButtonTitle);
            await DApp.Until(() => app.Alerts.Contains("Volunteer rota for May|" + LocalizationResources.UnpostFeedItemSuccessTitle));
            Assert.Contains(page, app.Closed);
            using var http = new HttpClient();
            var reply = await http.GetAsync($"{app.Host.Open}/contentPages/{DApp.RotaItem}?projection=summary");
            Assert.Equal(System.Net.HttpStatusCode.NotFound, reply.StatusCode);
            await DApp.Until(() => CoreHost.Get<IChannelFeedModel>().FeedItems.All(i => i.Id != new Guid(DApp.RotaItem)));
        }

        [Fact]
        public async Task J52_MediaPickerAsksForTheRightPermissionsAndReportsFailures()
        {
            using var app = new DApp();
            var video = new MediaPickerOptions(MediaPickerSource.Camera, MediaPickerMediaType.Video);
            Task<MediaPickerResult> Pick(MediaPickerOptions o) => app.Broker.SendRequest<MediaPickerMessage, MediaPickerResult>(new MediaPickerMessage(o));

            app.Granted = false;
            Assert.True((await Pick(video)).HasFailed);
            Assert.Empty(app.Picks);
            Assert.Contains(typeof(Xamarin.Essentials.Permissions.Microphone), app.Asked);

            app.Granted = true;
            app.Picker = o => new MediaPickerResult(o, app.File("clip.mp4", MediaPickerMediaType.Video));
            Assert.Equal(MediaPickerMediaType.Video, (await Pick(video)).Files.Single().Type);
            app.Asked.Clear();
            app.Picker = o => new MediaPickerResult(o, new MediaPickerError("Picker closed"));
            Assert.True((await Pick(new MediaPickerOptions(MediaPickerSource.Library, MediaPickerMediaType.Image))).HasFailed);
            Assert.DoesNotContain(typeof(Xamarin.Essentials.Permissions.Camera), app.Asked);
            Assert.Contains(LocalizationResources.DialogTitleUnableToAttach + "|Picker closed", app.Alerts);
        }

        [Fact]
        public async Task J53_VideoUploadGoesThroughS3AndWaitsForTheMediaSource()
        {
            using var app = new DApp("anna@privodex.test", "Member123!");
            var video = new MediaAttachment(MediaPickerMediaType.Video, app.File("clip.mp4", MediaPickerMediaType.Video).Uri);
            var states = new List<MediaAttachmentUploadState>();
            video.PropertyChanged += (s, e) => { if (e.PropertyName == nameof(video.UploadState)) states.Add(video.UploadState); };

            await app.Broker.PublishAsync(new UploadMediaAttachmentMessage(video));
            await DApp.Until(() => video.UploadState == MediaAttachmentUploadState.Complete || video.UploadState == MediaAttachmentUploadState.Failed);
            Assert.Equal(new[] { MediaAttachmentUploadState.InProgress, MediaAttachmentUploadState.Processing, MediaAttachmentUploadState.Complete }, states.Distinct());
            var source = await CoreHost.Get<IMediaAttachmentService>().GetVideoSource(video.RemoteSourceId, CancellationToken.None);
            Assert.Equal(video.RemoteSourceUrl, source.GetLargestMediaSourceStream().Url);
            using var http = new HttpClient();
            Assert.Equal("bytes of clip.mp4", await http.GetStringAsync(video.RemoteSourceUrl));

            var cancelled = new MediaAttachment(MediaPickerMediaType.Photo, app.File("late.jpg", MediaPickerMediaType.Photo).Uri);
            await app.Broker.PublishAsync(new UploadMediaAttachmentMessage(cancelled));
            cancelled.UploadState = MediaAttachmentUploadState.Cancelled; // removed before the queue's next tick
            await Task.Delay(2000);
            Assert.Equal((MediaAttachmentUploadState.Cancelled, Guid.Empty), (cancelled.UploadState, cancelled.RemoteSourceId));
        }

        private static async Task<(DApp App, ChannelFeedItemDetailViewModel Page)> SaveNewsOffline()
        {
            var app = new DApp();
            var page = await app.Open<ChannelFeedItemDetailViewModel, ChannelFeedItem>(app.Item(DApp.NewsItem));
            try
            {
                page.OfflineStateToggleCommand.Execute();
                await DApp.Until(() => page.IsAvailableOffline);
                return (app, page);
            }
            catch
            {
                app.Dispose();
                throw;
            }
        }

        private static string[] Saved(DApp app) => Directory.GetFiles(Path.Combine(app.Host.Folder, "personal"), "*", SearchOption.AllDirectories);

        [Fact]
        public async Task J78_SaveForOfflineDownloadsTheItemAndItsAssets()
        {
            var (app, page) = await SaveNewsOffline();
            using (app)
            {
                Assert.Equal(ChannelFeedItemOfflineState.Offline, page.OfflineState);
                Assert.Contains(Saved(app), f => f.EndsWith("stadium.jpg"));
                await DApp.Until(() => CoreHost.Get<PrivoDex.Core.PersistentStore.IPersistentStore<ChannelFeedItem>>().Restore(page.SelectedFeedItem.Id).Result?.IsAvailableOffline == true);
            }
        }

        [Fact]
        public async Task J79_RemoveOfflineCopyDeletesTheAssetsAndGoesBackOnline()
        {
            var (app, page) = await SaveNewsOffline();
            using (app)
            {
                page.OfflineStateToggleCommand.Execute();
                await DApp.Until(() => page.OfflineState == ChannelFeedItemOfflineState.Online);
                Assert.Empty(Saved(app));
                await DApp.Until(() => CoreHost.Get<PrivoDex.Core.PersistentStore.IPersistentStore<ChannelFeedItem>>().Restore(page.SelectedFeedItem.Id).Result?.IsAvailableOffline == false);
            }
        }

        [Fact]
        public async Task J80_OfflineContentIsReadFromTheSavedCopyWithLocalAssets()
        {
            var (app, page) = await SaveNewsOffline();
            using (app)
            {
                app.Host.StopServer();
                page.SelectedFeedItem.Content = null;
                await app.Broker.PublishAsync(new LoadChannelFeedItemContentMessage(page.SelectedFeedItem));
                await DApp.Until(() => page.SelectedFeedItem.Content != null);
                var content = page.SelectedFeedItem.Content;
                Assert.Equal("The new north stand", content.Blocks.OfType<ChannelFeedItemImageBlock>().Single().CaptionText);
                var image = content.Blocks.OfType<ChannelFeedItemImageBlock>().Single().ImageSourceUrl;
                Assert.True(File.Exists(image), image);
            }
        }
    }
}
