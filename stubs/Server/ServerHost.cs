// Stand-in for the app's backend host: starts the server stand-in on 127.0.0.1 in-process (for the
// phone and the tests), and runs each request against the shared in-memory state: secure API under
// /api (Bearer token required, else 401), open API under /api/open, user pool under /cognito, S3
// under /s3, static assets under /assets, the social network's sign-in dialog and graph API under
// /facebook and /graph.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace PrivoDex.Server
{
    [Flags]
    public enum Base
    {
        S = 1,
        O = 2,
        Both = 3,
    }

    public sealed class Req
    {
        public HttpContext Http;
        public UserRec User;
        public bool Secure;
        public JsonNode Body;

        public string Route(string key) => Http.Request.RouteValues[key]?.ToString();

        public Guid Id(string key = "id") => Guid.TryParse(Route(key), out var g) ? g : Guid.Empty;

        public string Q(string key) => Http.Request.Query[key].FirstOrDefault();

        public bool Is(string key, string value) => string.Equals(Q(key), value, StringComparison.OrdinalIgnoreCase);

        public Guid DeviceId => Guid.TryParse(Http.Request.Headers["X-Lordalix-User-Device-Id"].FirstOrDefault(), out var g) ? g : Guid.Empty;
    }

    public static class ServerHost
    {
        /// <summary>Starts the server on 127.0.0.1:<paramref name="port"/> with fresh state from the seed
        /// file (default: seed.json beside this assembly), or with the state kept in <paramref name="statePath"/>
        /// by an earlier start. Dispose or StopAsync the app to stop it.</summary>
        public static async Task<WebApplication> StartAsync(int port = 5080, string seedPath = null, string statePath = null)
        {
            seedPath ??= Path.Combine(Path.GetDirectoryName(typeof(ServerHost).Assembly.Location), "seed.json");
            var state = new State(seedPath, port, statePath);

            var builder = WebApplication.CreateSlimBuilder(new WebApplicationOptions { ContentRootPath = AppContext.BaseDirectory, Args = new[] { "--hostBuilder:reloadConfigOnChange=false" } });
            builder.Logging.ClearProviders();
            builder.WebHost.ConfigureKestrel(k => k.Listen(IPAddress.Loopback, port));
            builder.Services.AddSingleton(state);
            var app = builder.Build();
            // Every request that may change the state writes it through to the state file.
            app.Use(async (ctx, next) =>
            {
                await next();
                if (!HttpMethods.IsGet(ctx.Request.Method) && !HttpMethods.IsHead(ctx.Request.Method))
                    lock (state) state.Save();
            });

            ApiEndpoints.Map(app, state);
            CognitoEndpoints.Map(app, state);
            StorageEndpoints.Map(app, state);
            GraphEndpoints.Map(app, state);

            await app.StartAsync();
            return app;
        }

        public static IResult Ok(object data) => Results.Json(new { data }, State.Json);

        public static IResult Fail(int status, string message) => Results.Json(new { message }, State.Json, statusCode: status);

        /// <summary>Maps one API path on the secure base, the open base, or both.</summary>
        public static void Api(this WebApplication app, State state, string verb, string path, Base bases, Func<Req, IResult> handler)
        {
            if (bases.HasFlag(Base.S)) app.MapMethods("/api" + path, new[] { verb }, ctx => Run(ctx, state, true, handler));
            if (bases.HasFlag(Base.O)) app.MapMethods("/api/open" + path, new[] { verb }, ctx => Run(ctx, state, false, handler));
        }

        private static async Task Run(HttpContext ctx, State state, bool secure, Func<Req, IResult> handler)
        {
            var req = new Req { Http = ctx, Secure = secure };
            IResult result;
            try
            {
                var text = await new StreamReader(ctx.Request.Body).ReadToEndAsync();
                req.Body = string.IsNullOrWhiteSpace(text) ? null : JsonNode.Parse(text, new JsonNodeOptions { PropertyNameCaseInsensitive = true });
                result = Check(ctx, state) ?? RunLocked(req, state, handler);
            }
            catch (Exception e) when (e is JsonException || e is FormatException || e is InvalidOperationException)
            {
                result = Fail(400, e.Message);
            }

            await result.ExecuteAsync(ctx);
        }

        private static IResult RunLocked(Req req, State state, Func<Req, IResult> handler)
        {
            lock (state)
            {
                if (req.Secure)
                {
                    req.User = state.UserForToken(req.Http.Request.Headers.Authorization.FirstOrDefault());
                    if (req.User == null)
                    {
                        req.Http.Response.Headers.WWWAuthenticate = "Bearer";
                        return Fail(401, "A valid bearer token is required.");
                    }
                }

                return handler(req);
            }
        }

        /// <summary>Refuses requests scoped to another library or uni-app than this server's.</summary>
        private static IResult Check(HttpContext ctx, State state)
        {
            var library = ctx.Request.Headers["X-Lordalix-Library-Id"].FirstOrDefault();
            if (Guid.TryParse(library, out var l) && l != Guid.Empty && l != state.LibraryId) return Fail(404, "Unknown library.");
            var uniApp = ctx.Request.Headers["X-Lordalix-UniApp-Id"].FirstOrDefault();
            if (Guid.TryParse(uniApp, out var u) && u != Guid.Empty && u != state.Seed.UniAppId) return Fail(404, "Unknown uni-app.");
            return null;
        }
    }
}
