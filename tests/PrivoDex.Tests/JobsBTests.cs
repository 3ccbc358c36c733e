using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Amazon.CognitoIdentityProvider;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using PrivoDex.Core.ApiLib.Controllers;
using PrivoDex.Core.ApiLib.Localization;
using PrivoDex.Core.ApiLib.Network;
using PrivoDex.Core.ApiLib.Services;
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
using PrivoDex.Droid.Services;
using Xunit;

namespace PrivoDex.Tests
{
    /// <summary>The core app on the server stand-in with 002's real user-pool service, dialogs that
    /// record what they show and answer yes, and every navigated view model kept in <see cref="Shown"/>.</summary>
    public sealed class JobsBApp : IDisposable
    {
        public static readonly Guid Admin = new Guid("a0000000-0000-0000-0000-000000000001"), Ben = new Guid("a0000000-0000-0000-0000-000000000003");

        public readonly List<string> Dialogs = new List<string>();
        public readonly List<IMvxViewModel> Shown = new List<IMvxViewModel>();
        public readonly CoreHost Host;
        private readonly string _cognito;

        public JobsBApp()
        {
            var dialog = CoreFake<IDialogProvider>.Make((name, args) =>
            {
                if (name == "CreateBusyAlert") return CoreFake<IDialog>.Make();
                if (name == "DisplayActionSheet") return Task.FromResult(LocalizationResources.ConfirmButton);
                if (name == "DisplayAlert") lock (Dialogs) Dialogs.Add(args[0] + "|" + args[1]);
                return name == "DisplayAlert" ? Task.FromResult(true) : null;
            });
            var downloader = CoreFake<IAssetDownloader>.Make(); // for the app controller's start (J16)
            // The host's fake user-pool service hands its calls to 002's real one, made on first use once the host has set the app up.
            AwsCognitoIdentityService real = null;
            Host = new CoreHost(platform: CoreFake<IPlatformServices>.Make((name, args) =>
                name == "get_DialogProvider" ? dialog : name == "get_AssetDownloader" ? downloader : null),
                cognito: CoreFake<IAwsCognitoIdentityService>.Make((name, args) => typeof(IAwsCognitoIdentityService).GetMethod(name).Invoke(real ??= new AwsCognitoIdentityService(), args)));
            Mvx.IoCProvider.RegisterSingleton(CoreFake<INetworkStatusController>.Make((name, args) => name == "get_CurrentStatus" ? NetworkStatus.Online : null));
            (_cognito, AmazonCognitoIdentityProviderConfig.DefaultServiceURL) = (AmazonCognitoIdentityProviderConfig.DefaultServiceURL, Server + "/cognito/");
            CoreHost.Get<ISignInController>();
            CoreHost.Get<IUserController>();
            CoreHost.Get<IChannelFeedController>();
            CoreHost.Get<ConnectivityAwareActionController>();
            CoreHost.Get<IMvxNavigationService>().BeforeNavigate += (s, e) => { lock (Shown) Shown.Add(e.ViewModel); };
        }

        public string Server => Host.Api.Substring(0, Host.Api.Length - "/api".Length);

        public static IMessageBroker Broker => CoreHost.Get<IMessageBroker>();

        public static Task Run(ICommand command, object parameter = null)
        {
            if (command is MvxAsyncCommandBase asyncCommand) return asyncCommand.ExecuteAsync(parameter);
            command.Execute(parameter);
            return Task.CompletedTask;
        }

        public static async Task Until(Func<bool> done, string what)
        {
            for (var i = 0; i < 300 && !done(); i++) await Task.Delay(50);
            Assert.True(done(), "Timed out waiting for " + what);
        }

        /// <summary>The latest view model of type T navigated to after <paramref name="after"/> others were shown.</summary>
        public async Task<T> Page<T>(int after = 0) where T : class
        {
            T Find() { lock (Shown) return Shown.Skip(after).OfType<T>().LastOrDefault(); }
            await Until(() => Find() != null, typeof(T).Name);
            return Find();
        }

        public async Task SignIn(string email, string password)
        {
            Assert.Equal(AwsAuthenticaitonStatus.Success, await Broker.SendRequest<AwsSignInMessage, AwsAuthenticaitonStatus>(new AwsSignInMessage(email, password)));
            await CoreHost.Get<IAuthenticationService>().GetAuthenticationToken(new AuthenticationToken());
        }

        public void Dispose()
        {
            AmazonCognitoIdentityProviderConfig.DefaultServiceURL = _cognito;
            Host.Dispose();
        }
    }

    public class JobsBTests
    {
        private static AuthenticationToken Prompt(string context, out Task authenticating)
        {
            var token = new AuthenticationToken();
            authenticating = CoreHost.Get<IAuthenticationService>().GetAuthenticationToken(token, context);
            return token;
        }

        [Fact] // J09, J13
        public async Task J09_SignInPromptShowsTheContextAndCancellingLeavesTheAppInOpenAccess()
        {
            using var app = new JobsBApp();
            var token = Prompt("Sign in to comment", out var authenticating);

            var welcome = await app.Page<AuthWelcomeViewModel>();
            Assert.True(welcome.IsWizardEntryView);
            Assert.Equal("Sign in to comment", welcome.AuthenticationContextMessage);
            await JobsBApp.Run(welcome.OpenSignInViewCommand);
            var signIn = await app.Page<AuthSignInViewModel>();
            Assert.False(signIn.IsWizardEntryView);

            await signIn.DismissWizardCommand.ExecuteAsync(false);
            await authenticating;
            Assert.Equal(AuthenticationTokenState.Canceled, token.State);
            Assert.False((await AwsSessionSecureStorageHelper.GetSession()).IsValid);
            Assert.True(AppConfigManager.Current.IsOpenAccessMode);
        }

        [Fact]
        public async Task J16_SignInAndSignOutFromTheMoreMenu()
        {
            using var app = new JobsBApp();
            var controller = CoreHost.Get<IAppController>();
            controller.OnStart(null);
            await JobsBApp.Until(() => controller.State == AppControllerStates.Started, "app start");
            var menu = CoreHost.Get<IMoreMenuModel>();
            IMoreMenuItem Item(string title) => menu.MenuItems.SelectMany(g => g).SingleOrDefault(i => i.Title == title);

            await JobsBApp.Run(Item(LocalizationResources.SignInButton).Command);
            await JobsBApp.Run((await app.Page<AuthWelcomeViewModel>()).OpenSignInViewCommand);
            var signIn = await app.Page<AuthSignInViewModel>();
            signIn.Email = "anna@privodex.test";
            signIn.Password = "Member123!";
            await JobsBApp.Run(signIn.SignInCommand);
            await JobsBApp.Until(() => CoreHost.Get<IUserModel>().CurrentUser?.Name == "Anna Member", "current user after sign-in");
            Assert.NotNull(Item(LocalizationResources.SignOutButton));

            await JobsBApp.Run(Item(LocalizationResources.SignOutButton).Command);
            await JobsBApp.Until(() => Item(LocalizationResources.SignInButton) != null && controller.State == AppControllerStates.Started, "restart after sign-out");
            Assert.Null(CoreHost.Get<IUserModel>().CurrentUser);
            Assert.False((await AwsSessionSecureStorageHelper.GetSession()).IsValid);
            Assert.True(AppConfigManager.Current.IsOpenAccessMode);
        }

        private static async Task<MyUserProfileViewModel> Profile(JobsBApp app)
        {
            await app.SignIn("anna@privodex.test", "Member123!");
            await CoreHost.Get<IMvxNavigationService>().Navigate<MyUserProfileViewModel>();
            var profile = await app.Page<MyUserProfileViewModel>();
            await JobsBApp.Until(() => profile.Profile != null, "my profile");
            return profile;
        }

        [Fact]
        public async Task J54_MyProfileShowsTheSignedInUserFromTheServer()
        {
            using var app = new JobsBApp();
            var profile = await Profile(app);
            Assert.Equal(("Anna Member", "Season ticket holder", 1), (profile.Profile.Name, profile.Profile.Description, profile.Profile.FollowingCount));
            Assert.True(profile.OpenProfileEditorPageCommand.CanExecute(null));
        }

        [Fact]
        public async Task J55_EditProfileSavesNameAndDescriptionAndRefreshesTheProfile()
        {
            using var app = new JobsBApp();
            var profile = await Profile(app);
            profile.OpenProfileEditorPageCommand.Execute(null);
            var editor = await app.Page<MyUserProfileEditorViewModel>();
            Assert.Equal("Anna Member", editor.Name);

            editor.Name = "";
            await JobsBApp.Run(editor.SaveCommand);
            Assert.Contains(app.Dialogs, d => d.StartsWith(LocalizationResources.DialogTitleErrorEnterFullName));

            editor.Name = "Anna Editor";
            editor.Description = "Away days";
            await JobsBApp.Run(editor.SaveCommand);
            await JobsBApp.Until(() => profile.Profile.Name == "Anna Editor", "saved profile");
            Assert.Equal("Away days", profile.Profile.Description);
            Assert.Equal("Anna Editor", (await CoreHost.Get<IUserService>().GetCurrentUser()).Name);
        }

        [Fact]
        public async Task J56_ChangePasswordNeedsTheCurrentPasswordAndThenSignsInWithTheNewOne()
        {
            using var app = new JobsBApp();
            await app.SignIn("anna@privodex.test", "Member123!");
            var page = Mvx.IoCProvider.IoCConstruct<PasswordChangeViewModel>();

            (page.CurrentPassword, page.NewPassword, page.ConfirmPassword) = ("Wrong123!", "Anna5678!", "Anna5678!");
            await JobsBApp.Run(page.ChangePasswordCommand);
            Assert.Equal(LocalizationResources.DialogTitleFailedText + "|" + LocalizationResources.DialogCurrentPasswordIncorrectExeptionMessage, app.Dialogs.Last());
            Assert.Null(page.CurrentPassword);

            (page.CurrentPassword, page.NewPassword, page.ConfirmPassword) = ("Member123!", "Anna5678!", "Anna5678!");
            await JobsBApp.Run(page.ChangePasswordCommand);
            Assert.StartsWith(LocalizationResources.DialogTitleSuccessText, app.Dialogs.Last());
            Assert.Equal(AwsAuthenticaitonStatus.Success, await JobsBApp.Broker.SendRequest<AwsSignInMessage, AwsAuthenticaitonStatus>(new AwsSignInMessage("anna@privodex.test", "Anna5678!")));
            Assert.NotEqual(AwsAuthenticaitonStatus.Success, await JobsBApp.Broker.SendRequest<AwsSignInMessage, AwsAuthenticaitonStatus>(new AwsSignInMessage("anna@privodex.test", "Member123!")));
        }

        [Fact]
        public async Task J58_FollowedUsersListsWhoIFollowAndOpensTheirFeed()
        {
            using var app = new JobsBApp();
            await app.SignIn("anna@privodex.test", "Member123!");
            await CoreHost.Get<IMvxNavigationService>().Navigate<FollowedUsersViewModel>();
            var page = await app.Page<FollowedUsersViewModel>();
            Assert.True(page.ShowEmptyListMessage);

            page.RefreshUsersCommand.Execute(null);
            await JobsBApp.Until(() => page.FollowedUsers.Any(), "followed users");
            Assert.Equal(new[] { "Alex Admin" }, page.FollowedUsers.Select(u => u.Name));
            Assert.False(page.ShowEmptyListMessage);
            Assert.Equal(3, (await CoreHost.Get<IPersistentStore<User>>().RestoreAll()).Count());

            page.SelectUserCommand.Execute(page.FollowedUsers[0]);
            Assert.Equal(JobsBApp.Admin, (await app.Page<UserFeedViewModel>()).SelectedUser?.Id);
        }

        private static async Task<UserFeedViewModel> UserFeed(JobsBApp app, Guid user)
        {
            var shown = app.Shown.Count;
            _ = CoreHost.Get<IMvxNavigationService>().Navigate<UserFeedViewModel, Guid>(user);
            var page = await app.Page<UserFeedViewModel>(shown);
            await JobsBApp.Until(() => page.SelectedUser != null, "selected user");
            return page;
        }

        [Fact]
        public async Task J59_FollowAndUnfollowAnotherUser()
        {
            using var app = new JobsBApp();
            await app.SignIn("anna@privodex.test", "Member123!");
            var page = await UserFeed(app, JobsBApp.Ben);
            await JobsBApp.Until(() => page.CanFollowUser, "current user loaded");
            Assert.False(page.SelectedUser.IsFollowedByMe);

            page.ToggleFollowUserCommand.Execute(null);
            await JobsBApp.Until(() => CoreHost.Get<IUserModel>().GetUser(JobsBApp.Ben).IsFollowedByMe, "follow");
            Assert.True((await CoreHost.Get<IUserService>().GetUser(JobsBApp.Ben, default)).IsFollowedByMe);
            page = await UserFeed(app, JobsBApp.Ben);
            page.ToggleFollowUserCommand.Execute(null);
            await JobsBApp.Until(() => !CoreHost.Get<IUserModel>().GetUser(JobsBApp.Ben).IsFollowedByMe, "unfollow");
            Assert.False((await CoreHost.Get<IUserService>().GetUser(JobsBApp.Ben, default)).IsFollowedByMe);
        }

        [Fact]
        public async Task J60_AUsersPageShowsTheirProfileAndTheirPostsTheViewerMaySee()
        {
            using var app = new JobsBApp();
            var page = await UserFeed(app, JobsBApp.Admin);
            Assert.Equal("Alex Admin", page.Title);
            await JobsBApp.Until(() => page.FeedItems.Count == 2, "open-access posts");
            Assert.Equal(new[] { "New stand opens on Saturday", "Rovers 3 - 1 United" }, page.FeedItems.Select(i => i.Title).OrderBy(t => t));

            await app.SignIn("anna@privodex.test", "Member123!");
            await page.RefreshUserFeedCommand.ExecuteAsync();
            await JobsBApp.Until(() => page.FeedItems.Count == 3, "members' posts");
            Assert.Contains("Annual general meeting", page.FeedItems.Select(i => i.Title));
            Assert.All(page.FeedItems, i => Assert.Equal(JobsBApp.Admin, i.AuthorUserId));
        }

        [Fact]
        public async Task J61_BlockingAUserHidesTheirPostsAndEndsFollowing()
        {
            using var app = new JobsBApp();
            await app.SignIn("anna@privodex.test", "Member123!");
            var feed = await UserFeed(app, JobsBApp.Admin);
            await JobsBApp.Until(() => feed.OpenUserActonsPageCommand.CanExecute(null) && feed.FeedItems.Count == 3, "current user and posts");
            var blocked = feed.OpenUserActonsPageCommand.ExecuteAsync();
            var actions = await app.Page<UserActionsViewModel>();
            Assert.Equal("Alex Admin", actions.SelectedUser.Name);

            await actions.BlockUserCommand.ExecuteAsync();
            await blocked;
            Assert.Contains(app.Dialogs, d => d.StartsWith(LocalizationResources.BlockUserDialogTitle.Replace("{0}", "Alex Admin")));
            Assert.False((await CoreHost.Get<IUserService>().GetUser(JobsBApp.Admin, default)).IsFollowedByMe);
            await feed.RefreshUserFeedCommand.ExecuteAsync();
            Assert.Empty(feed.FeedItems);
        }
    }
}
