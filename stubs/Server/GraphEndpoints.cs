// Stand-in for the social network a post is shared to, as far as PostShareOptionsViewModel calls it
// (app.config.json points its hosts here): the sign-in dialog (/facebook/{version}/dialog/oauth) signs
// in the seed's social user and sends the browser back to the app's callback address with a user
// token for the scopes asked; the graph API (/graph/[{version}/]...) answers the user's id, granted
// permissions and pages (with a page token and Instagram account each), and takes a page's posts,
// photos and videos and its Instagram account's media containers and published media. A call
// without a token that the dialog or the pages call issued is refused, as is one that lacks the
// page, account or permission it needs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace PrivoDex.Server
{
    public class SocialUserRec
    {
        public string Id, Name;
        public List<SocialPageRec> Pages = new();
    }

    public class SocialPageRec
    {
        public string Id, Name, InstagramAccountId;
    }

    /// <summary>A user token (PageId null) or a page token, with the scopes the user granted.</summary>
    public record GraphTokenRec(string UserId, string PageId, List<string> Scopes);

    /// <summary>What the graph API made: a page's post, photo or video, or an Instagram account's
    /// container or media; Owner is the page or account, Urls the photos' or videos' addresses.</summary>
    public class GraphRec
    {
        public string Id, Owner, Type, Text;
        public List<string> Urls = new();
        public bool Published;
    }

    public static class GraphEndpoints
    {
        public static void Map(WebApplication app, State s)
        {
            app.MapGet("/facebook/{version}/dialog/oauth", (HttpContext ctx) =>
            {
                var q = ctx.Request.Query;
                if (string.IsNullOrEmpty(q["redirect_uri"])) return Refuse(400, "redirect_uri is required", 100);
                var token = State.NewToken();
                lock (s)
                {
                    s.GraphTokens[token] = new GraphTokenRec(s.Seed.SocialUser.Id, null, q["scope"].ToString().Split(',').ToList());
                    s.Save();
                }
                return Results.Redirect($"{q["redirect_uri"]}#access_token={token}&granted_scopes={q["scope"]}&state={q["state"]}");
            });

            app.MapMethods("/graph/{**path}", new[] { "GET", "POST" }, async (HttpContext ctx, string path) =>
            {
                var text = await new StreamReader(ctx.Request.Body).ReadToEndAsync();
                var body = string.IsNullOrWhiteSpace(text) ? new JsonObject() : JsonNode.Parse(text).AsObject();
                string Arg(string key) => ctx.Request.Query[key].FirstOrDefault() ?? body[key]?.ToString();
                lock (s) return Answer(s, ctx.Request.Method, Regex.Replace(path, @"^v\d+\.\d+/", "").Split('/'), Arg, body);
            });
        }

        private static IResult Answer(State s, string verb, string[] path, Func<string, string> arg, JsonObject body)
        {
            if (arg("access_token") is not string token || !s.GraphTokens.TryGetValue(token, out var t))
                return Refuse(400, "Invalid OAuth access token.", 190);
            var user = s.Seed.SocialUser;
            var node = path[0] == "me" && t.PageId == null ? user.Id : path[0];
            var page = user.Pages.FirstOrDefault(p => p.Id == node || p.InstagramAccountId == node);
            var onPage = page != null && (t.PageId == null || t.PageId == page.Id);
            (Func<object> Make, string Scope) route = (verb, path.ElementAtOrDefault(1)) switch
            {
                ("GET", null) when node == user.Id && t.PageId == null => (() => new { id = user.Id, name = user.Name }, null),
                ("GET", "permissions") when node == user.Id && t.PageId == null =>
                    (() => new { data = t.Scopes.Select(p => new { permission = p, status = "granted" }) }, null),
                ("GET", "accounts") when node == user.Id && t.PageId == null =>
                    (() => new { data = user.Pages.Select(p => new { id = p.Id, name = p.Name, access_token = PageToken(s, p, t) }).ToList() }, "pages_show_list"),
                ("GET", null) when onPage && page.Id == node =>
                    (() => new { id = page.Id, instagram_business_account = page.InstagramAccountId == null ? null : new { id = page.InstagramAccountId } }, "instagram_basic"),
                ("POST", "feed" or "photos" or "videos") when page?.Id == node && t.PageId == node =>
                    (() => Post(s, page, path[1], arg, body), "pages_manage_posts"),
                ("POST", "media" or "media_publish") when onPage && page.InstagramAccountId == node =>
                    (() => Publish(s, node, path[1], arg, body), "instagram_content_publish"),
                _ => (null, null),
            };
            if (route.Make == null) return Refuse(400, "Unsupported request: object " + node + " does not exist or cannot be reached with this token.", 100);
            if (route.Scope != null && !t.Scopes.Contains(route.Scope)) return Refuse(403, "(#200) Requires the " + route.Scope + " permission.", 200);
            var answer = route.Make();
            return answer is string error ? Refuse(400, error, 100) : Results.Json(answer, State.Json);
        }

        /// <summary>A page's post (with the photos it attaches), photo or video; an error text when what it names is missing.</summary>
        private static object Post(State s, SocialPageRec page, string edge, Func<string, string> arg, JsonObject body)
        {
            var photos = (body["attached_media"] as JsonArray ?? new JsonArray()).Select(m => s.Graph.GetValueOrDefault(m?["media_fbid"]?.ToString())).ToList();
            if (photos.Any(p => p?.Owner != page.Id || p.Type != "photo")) return "attached_media names a photo this page does not have";
            var url = edge == "photos" ? arg("url") : arg("file_url");
            if (edge != "feed" && string.IsNullOrEmpty(url)) return "url is required";
            if (edge == "feed" && string.IsNullOrEmpty(arg("message")) && photos.Count == 0) return "message or attached_media is required";
            photos.ForEach(p => p.Published = true);
            var made = Add(s, page.Id, edge == "feed" ? "post" : edge.TrimEnd('s'), arg(edge == "feed" ? "message" : "description"),
                edge == "feed" ? photos.SelectMany(p => p.Urls) : new[] { url }, arg("published") != "false");
            return new { id = edge == "feed" ? page.Id + "_" + made.Id : made.Id };
        }

        /// <summary>An Instagram container (of a photo or video, or a carousel of containers), or the
        /// media published from one; an error text when what it names is missing.</summary>
        private static object Publish(State s, string account, string edge, Func<string, string> arg, JsonObject body)
        {
            if (edge == "media_publish")
            {
                if (!s.Graph.TryGetValue(arg("creation_id") ?? "", out var container) || container.Owner != account || container.Type != "container" || container.Published)
                    return "creation_id names no container of this account that is ready to publish";
                container.Published = true;
                return new { id = Add(s, account, "media", container.Text, container.Urls, true).Id };
            }
            var children = (body["children"] as JsonArray)?.Select(c => s.Graph.GetValueOrDefault(c?.ToString() ?? "")).ToList();
            if (children != null && children.Any(c => c?.Owner != account || c.Type != "container")) return "children names a container this account does not have";
            var urls = children?.SelectMany(c => c.Urls) ?? new[] { arg("image_url") ?? arg("video_url") };
            if (urls.Contains(null) || !urls.Any()) return "image_url or video_url is required";
            return new { id = Add(s, account, "container", arg("caption"), urls, false).Id };
        }

        private static GraphRec Add(State s, string owner, string type, string text, IEnumerable<string> urls, bool published)
        {
            var made = new GraphRec { Id = (40000001 + s.Graph.Count).ToString(), Owner = owner, Type = type, Text = text, Urls = urls.ToList(), Published = published };
            return s.Graph[made.Id] = made;
        }

        private static string PageToken(State s, SocialPageRec page, GraphTokenRec user)
        {
            var token = State.NewToken();
            s.GraphTokens[token] = user with { PageId = page.Id };
            s.Save();
            return token;
        }

        private static IResult Refuse(int status, string message, int code) =>
            Results.Json(new { error = new { message, type = code == 190 ? "OAuthException" : "GraphMethodException", code } }, State.Json, statusCode: status);
    }
}
