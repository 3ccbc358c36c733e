using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Reflection;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using MvvmCross;
using MvvmCross.IoC;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PrivoDex.Core.ApiLib.Exceptions;
using PrivoDex.Core.ApiLib.Logging;
using PrivoDex.Core.ApiLib.Models.ValueObjects;
using PrivoDex.Core.ApiLib.Services;
using PrivoDex.Core.ApiLib.Utilities;
using PrivoDex.Core.ApiLib.Utilities.Platform;
using PrivoDex.Core.Services;
using PrivoDex.Core.Utilities;
using PrivoDex.Server;
using Xunit;

namespace PrivoDex.Tests
{
    /// <summary>An interface whose members do nothing and return defaults unless <c>On</c> answers (non-null).</summary>
    public class CoreFake<T> : DispatchProxy
    {
        private Func<string, object[], object> _on;

        public static T Make(Func<string, object[], object> on = null)
        {
            var fake = Create<T, CoreFake<T>>();
            ((CoreFake<T>)(object)fake)._on = on;
            return fake;
        }

        protected override object Invoke(MethodInfo method, object[] args)
        {
            var type = method.ReturnType;
            var result = _on?.Invoke(method.Name, args);
            if (result != null || type == typeof(void)) return result;
            if (type == typeof(Task)) return Task.CompletedTask;
            var inner = type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Task<>) ? type.GetGenericArguments()[0] : null;
            if (inner != null) return typeof(Task).GetMethod(nameof(Task.FromResult)).MakeGenericMethod(inner).Invoke(null, new[] { Default(inner) });
            return Default(type);
        }

        private static object Default(Type type) => type.IsValueType ? Activator.CreateInstance(type) : null;
    }

    /// <summary>The platform-neutral app as 004's MainApplication and 002's setup join it: 005's
    /// config and BrandedApp start, device-side services faked, data in a fresh folder, and the
    /// server stand-in on a free port that the static config is pointed at (restored on Dispose).</summary>
    public sealed class CoreHost : IDisposable
    {
        private static readonly int Port = FreePort();
        private static readonly IAppStaticConfig Config = AppConfigManager.Initialize("app.config.json", typeof(BrandedApp.Shared.Framework.BrandedApp).Assembly).StaticConfig;
        private static readonly string ConfiguredApi = Config.ApiBaseUrl, ConfiguredOpen = Config.NoAuthApiBaseUrl;
        private WebApplication _server;

        /// <summary><paramref name="restartFrom"/>: the folder of an earlier host, whose data (Realm files,
        /// secure storage) this one starts from, as a restarted process would read it from disk.</summary>
        public CoreHost(bool server = true, IPlatformServices platform = null, string restartFrom = null, IPushNotificationService push = null, IAwsCognitoIdentityService cognito = null)
        {
            foreach (var file in restartFrom == null ? new string[0] : Directory.GetFiles(restartFrom, "*", SearchOption.AllDirectories))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(file.Replace(restartFrom, Folder)));
                File.Copy(file, file.Replace(restartFrom, Folder));
            }

            Xamarin.Essentials.FileSystem.Root = Folder;
            Realms.RealmConfiguration.DefaultConfiguration = new Realms.RealmConfiguration(Path.Combine(Folder, "files", "default.realm"));
            Xamarin.Essentials.MainThread.Dispatcher = null;
            Xamarin.Essentials.MainThread.IsMainThreadCheck = null;
            SetBase($"http://127.0.0.1:{Port}/api", $"http://127.0.0.1:{Port}/api/open");
            foreach (var name in new[] { "OpenAccessModeChanged", "RemoteConfigFetched" })
                typeof(AppConfigManager).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(AppConfigManager.Current, null);
            AppConfigManager.Current.IsOpenAccessMode = true;

            var ioc = MvxIoCProvider.Initialize();
            ioc.RegisterSingleton(CoreFake<ILogManager>.Make((n, a) => CoreFake<ILogger>.Make()));
            // The refresh scheduler takes its static logger on first use, which may be a timer tick after a host is disposed.
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(PrivoDex.Core.Controllers.RefreshScheduler).TypeHandle);
            ioc.RegisterSingleton(CoreFake<ITrackEventManager>.Make());
            ioc.RegisterSingleton(CoreFake<PrivoDex.Core.ApiLib.Services.IHttpClientFactory>.Make((n, a) => new HttpClient()));
            ioc.RegisterSingleton(push ?? CoreFake<IPushNotificationService>.Make());
            ioc.RegisterSingleton(platform ?? CoreFake<IPlatformServices>.Make());
            ioc.RegisterSingleton(CoreFake<IAwsS3Client>.Make());
            ioc.RegisterSingleton(cognito ?? CoreFake<IAwsCognitoIdentityService>.Make());
            ioc.RegisterSingleton<MvvmCross.Base.IMvxMainThreadAsyncDispatcher>(new MvvmCross.Base.MvxInlineMainThreadDispatcher());
            ioc.RegisterSingleton<IMvxNavigationService>(new MvxNavigationService(new MvxViewModelLoader()));
            var app = new BrandedApp.Shared.Framework.BrandedApp();
            ioc.RegisterSingleton<IMvxApplication>(app);
            app.Initialize();
            ioc.Resolve<IMvxAppStart>().StartAsync().GetAwaiter().GetResult();
            if (server) StartServer();
            AppConfigManager.Current.FetchRemoteConfig().GetAwaiter().GetResult();
        }

        public string Folder { get; } = Path.Combine(Path.GetTempPath(), "privodex-core-" + Guid.NewGuid().ToString("N"));

        public string Api => Config.ApiBaseUrl;

        public string Open => Config.NoAuthApiBaseUrl;

        public static T Get<T>() where T : class => Mvx.IoCProvider.Resolve<T>();

        /// <summary>The server stand-in's state, for what the app sends and never reads back.</summary>
        public State Server => _server.Services.GetRequiredService<State>();

        public void StartServer() => _server = ServerHost.StartAsync(Port).GetAwaiter().GetResult();

        public void StopServer()
        {
            _server?.DisposeAsync().AsTask().GetAwaiter().GetResult();
            _server = null;
        }

        /// <summary>Stores a signed-in session as the sign-in controller does; with no password the token is one the server never issued.</summary>
        public async Task SignIn(string email, string password = null)
        {
            var token = "never-issued";
            if (password != null)
            {
                using var http = new HttpClient();
                var body = JsonConvert.SerializeObject(new { AuthFlow = "USER_PASSWORD_AUTH", ClientId = "privodex-local-client", AuthParameters = new { USERNAME = email, PASSWORD = password } });
                var reply = await http.PostAsync($"http://127.0.0.1:{Port}/cognito/InitiateAuth", new StringContent(body));
                token = (string)JObject.Parse(await reply.Content.ReadAsStringAsync())["AuthenticationResult"]["AccessToken"];
            }

            await AwsSessionSecureStorageHelper.SetSession(new AwsAuthenticationSession(token, "id", "refresh", "Bearer", DateTime.Now, DateTime.Now.AddHours(1)));
        }

        public void Dispose()
        {
            StopServer();
            SetBase(ConfiguredApi, ConfiguredOpen);
            AppConfigManager.Current.IsOpenAccessMode = true;
            MvxIoCProvider.Initialize();
        }

        private static void SetBase(string api, string open)
        {
            Config.GetType().GetProperty(nameof(IAppStaticConfig.ApiBaseUrl)).SetValue(Config, api);
            Config.GetType().GetProperty(nameof(IAppStaticConfig.NoAuthApiBaseUrl)).SetValue(Config, open);
        }

        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }
}
