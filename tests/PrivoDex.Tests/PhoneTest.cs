using System;
using System.Diagnostics;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Reflection;
using System.Runtime.Loader;
using System.Text.Json.Nodes;
using Xunit;

namespace PrivoDex.Tests
{
    /// <summary>A job's test: starts the app as stubs/Phone does (server stand-in, MainApplication,
    /// MainActivity) and drives it with the phone's input lines, reading the printed screen.</summary>
    [Collection("Start")]
    public abstract class PhoneTest : IDisposable
    {
        private readonly string _dataFolder, _appMode;

        /// <summary><paramref name="dataFolder"/>: a folder the app keeps its data in (deleted at the
        /// end), so that <see cref="Restart"/> starts it again on the same data; <paramref name="appMode"/>:
        /// the app's appMode (e.g. LoyaltyCard), null for the shipped one.</summary>
        protected PhoneTest(string dataFolder = null, string appMode = null)
        {
            (_dataFolder, _appMode) = (dataFolder, appMode);
            Boot();
        }

        /// <summary>The phone (stubs/Phone's PhoneDriver) of the current boot.</summary>
        protected dynamic Phone { get; private set; }

        /// <summary>The screen as the last step left it.</summary>
        protected string Screen { get; private set; }

        /// <summary>Runs one input line and returns the settled screen.</summary>
        protected string Step(string line) => Screen = Phone.Step(line);

        /// <summary>Runs input lines in order and returns the last screen.</summary>
        protected string Steps(params string[] lines)
        {
            foreach (var line in lines) Step(line);
            return Screen;
        }

        /// <summary>Signs in from the More tab as "email password"; returns the screen after the sign-in tap.</summary>
        protected string SignIn(string user) => Steps("pick BottomNavigationView 4", "pick ListView 12", "tap SignInButton",
            "type EmailEditText " + user.Split(' ')[0], "type PasswordEditText " + user.Split(' ')[1], "tap SignInButton");

        /// <summary>The server stand-in's saved state (in the data folder).</summary>
        protected JsonNode Server => JsonNode.Parse(File.ReadAllText(Path.Combine((string)Phone.DataFolder, "server", "state.json")));

        /// <summary>A client of the server stand-in signed in through its user pool as another person (the
        /// web console's admin, staff at a till), outside the app.</summary>
        protected static HttpClient SignedIn(string email, string password)
        {
            var http = new HttpClient { BaseAddress = new Uri("http://127.0.0.1:5080/") };
            var auth = http.PostAsync("cognito/InitiateAuth", new StringContent($"{{\"AuthFlow\":\"USER_PASSWORD_AUTH\",\"ClientId\":\"privodex-local-client\",\"AuthParameters\":{{\"USERNAME\":\"{email}\",\"PASSWORD\":\"{password}\"}}}}")).Result;
            http.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", (string)JsonNode.Parse(auth.Content.ReadAsStringAsync().Result)["AuthenticationResult"]["AccessToken"]);
            return http;
        }

        /// <summary>Reads the screen again, as a person looks again after a while, until it shows what
        /// is awaited (at most <paramref name="seconds"/>); returns it.</summary>
        protected string Until(Func<string, bool> shows, int seconds = 20)
        {
            for (var clock = Stopwatch.StartNew(); !shows(Screen) && clock.Elapsed.TotalSeconds < seconds;) Screen = Phone.Settle();
            return Screen;
        }

        /// <summary>Quits the phone and starts it again on the same data folder (with the app not
        /// running when <paramref name="launch"/> is false); returns the first settled screen.</summary>
        protected string Restart(bool launch = true)
        {
            Phone.Stop();
            return Boot(launch);
        }

        /// <summary>Starts the phone as a new process: stubs/Phone, the stand-ins and the app load
        /// afresh, so that no static state is left from an earlier start.</summary>
        private string Boot(bool launch = true)
        {
            var driver = new PhoneProcess().LoadFromAssemblyName(new AssemblyName("PrivoDex.Phone")).GetType("PrivoDex.Phone.PhoneDriver");
            Phone = Activator.CreateInstance(driver, _dataFolder, _appMode);
            Phone.Start(launch);
            return Screen = Phone.Settle();
        }

        public void Dispose()
        {
            Phone.Stop();
            if (_dataFolder != null) Directory.Delete(_dataFolder, true);
        }

        /// <summary>The assemblies of one boot; not collectible, as the app's last background work may
        /// still run after the phone stopped.</summary>
        private sealed class PhoneProcess : AssemblyLoadContext
        {
            public PhoneProcess() : base("phone")
            {
            }

            protected override Assembly Load(AssemblyName name)
            {
                var path = Path.Combine(AppContext.BaseDirectory, name.Name + ".dll");
                var shared = name.Name.StartsWith("System.") || name.Name.StartsWith("Microsoft.") || name.Name.StartsWith("xunit");
                return shared || !File.Exists(path) ? null : LoadFromAssemblyPath(path);
            }
        }
    }
}
