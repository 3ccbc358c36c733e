// Stand-in for the app's backend API: the endpoints the app's services call on the secure base
// (/api, "S") and the open base (/api/open, "O"), answered from the in-memory state with
// { "data": ... } envelopes (the comment post answers a bare comment, as the app reads it).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using static PrivoDex.Server.ServerHost;

namespace PrivoDex.Server
{
    public static class ApiEndpoints
    {
        public static void Map(WebApplication app, State s)
        {
            app.MapGet("/", () => "ok");
            app.MapGet("/privacy", () => Results.Content(s.Seed.PrivacyHtml ?? "", "text/html"));

            // ---- start-up: remote config, devices, uni-app ----
            app.Api(s, "GET", "/v1/config/mobileapp", Base.O, r =>
            {
                var config = s.Seed.RemoteConfig.DeepClone().AsObject();
                config["privacyStatementUrl"] ??= s.BaseUrl + "/privacy";
                var aws = config["awsConfig"] as JsonObject ?? new JsonObject();
                aws["userPoolId"] = s.Seed.UserPoolId;
                aws["clientId"] = s.Seed.ClientId;
                aws["region"] = s.Seed.Region;
                aws["appDomain"] = s.BaseUrl + "/cognito";
                aws["identityPoolId"] = s.Seed.Region + ":" + s.LibraryId;
                config["awsConfig"] = aws;
                return Ok(config);
            });

            app.Api(s, "POST", "/appdevices/mobileapp", Base.Both, r =>
            {
                var id = State.ReadGuid(r.Body?["appDeviceId"]) ?? Guid.NewGuid();
                if (!s.Devices.TryGetValue(id, out var device)) s.Devices[id] = device = new DeviceRec { Id = id };
                device.LibraryId = Guid.TryParse(r.Http.Request.Headers["X-Lordalix-Library-Id"].FirstOrDefault(), out var l) ? l : s.LibraryId;
                device.UserId = r.User?.Id;
                return Ok(id);
            });

            app.Api(s, "POST", "/appdevices/registerforpn", Base.O, r => SetPnChannel(s, r, (string)r.Body?["pushNotificationChannelId"]));
            app.Api(s, "POST", "/appdevices/deregisterforpn", Base.O, r => SetPnChannel(s, r, null));

            app.Api(s, "GET", "/uniapp/accounts", Base.O, r =>
            {
                var account = s.Seed.Account.DeepClone().AsObject();
                account["id"] = s.LibraryId.ToString();
                return Ok(new[] { account });
            });
            app.Api(s, "GET", "/uniapp/channels", Base.O, r =>
                Ok(s.Channels.Values.Where(c => c.UniApp && s.CanView(c, null)).OrderBy(c => c.OrderIndex)
                    .Select(c => s.ChannelDto(c, null, r.Q("pushNotificationChannel"))).ToList()));
            app.Api(s, "GET", "/uniapp/channels/contentpages", Base.O, r =>
                Pages(s, r, s.Pages.Values.Where(p => s.PageVisible(p, null) && s.Channels[p.ChannelId].UniApp)));

            // ---- channels and feed ----
            app.Api(s, "GET", "/channels", Base.Both, r =>
                Ok(s.Children(null).Where(c => s.CanView(c, r.User)).Select(c => s.ChannelDto(c, r.User, r.Q("pushNotificationChannel"))).ToList()));

            app.Api(s, "GET", "/channels/contentPages", Base.Both, r =>
            {
                var terms = (r.Q("searchTerms") ?? "").Split(' ', StringSplitOptions.RemoveEmptyEntries);
                var author = Guid.TryParse(r.Q("authorId"), out var a) ? a : (Guid?)null;
                var channel = Guid.TryParse(r.Q("channelId"), out var c) ? c : (Guid?)null;
                return Pages(s, r, s.Pages.Values.Where(p => s.PageVisible(p, r.User)
                    && (author == null || p.AuthorId == author) && (channel == null || p.ChannelId == channel)
                    && terms.All(t => State.PlainText(p).Contains(t, StringComparison.OrdinalIgnoreCase))));
            });

            app.Api(s, "GET", "/channels/{channelId:guid}/contentPages", Base.Both, r =>
                !s.Channels.TryGetValue(r.Id("channelId"), out var c) ? Fail(404, "No such channel.")
                : !s.CanView(c, r.User) ? Denied(r)
                : Pages(s, r, s.Pages.Values.Where(p => p.ChannelId == c.Id && s.PageVisible(p, r.User))));

            app.Api(s, "GET", "/contentPages/bookmarks", Base.S, r =>
                Pages(s, r, s.Pages.Values.Where(p => p.Bookmarks.Contains(r.User.Id) && s.PageVisible(p, r.User))));

            app.Api(s, "GET", "/contentPages/{id:guid}", Base.Both, r =>
                WithPage(s, r, r.Id(), p => Ok(s.PageDto(p, r.User, r.Is("projection", "full")))));

            app.Api(s, "GET", "/appShares/{code}", Base.Both, r =>
            {
                var page = s.Pages.Values.FirstOrDefault(p => string.Equals(p.ShareCode, r.Route("code"), StringComparison.OrdinalIgnoreCase));
                return page == null ? Fail(404, "No such share code.") : WithPage(s, r, page.Id, p => Ok(s.PageDto(p, r.User, false)));
            });

            app.Api(s, "POST", "/contentPage/{id:guid}/appComments", Base.S, r => WithPage(s, r, r.Id(), p =>
            {
                var imageIds = Guids(r.Body?["imageSourceIds"]);
                var mediaIds = Guids(r.Body?["mediaBlockSourceIds"]);
                if (imageIds.Any(i => !s.Images.ContainsKey(i)) || mediaIds.Any(m => !s.Media.ContainsKey(m))) return Fail(400, "Unknown attachment.");
                var text = (string)r.Body?["commentText"];
                if (string.IsNullOrWhiteSpace(text) && imageIds.Count + mediaIds.Count == 0) return Fail(400, "Empty comment.");
                var parent = Guid.Empty;
                if (State.ReadGuid(r.Body?["targetCommentId"]) is Guid target)
                {
                    var targetComment = p.Comments.FirstOrDefault(c => c.Id == target);
                    if (targetComment == null) return Fail(404, "No such comment.");
                    parent = targetComment.ParentId == Guid.Empty ? targetComment.Id : targetComment.ParentId;
                }

                var comment = new CommentRec
                {
                    Id = Guid.NewGuid(), ParentId = parent, AuthorId = r.User.Id, Text = text ?? "", At = DateTime.UtcNow,
                    ImageIds = imageIds, MediaIds = mediaIds,
                };
                p.Comments.Add(comment);
                return Results.Json(s.CommentDto(comment, p, r.User), State.Json);
            }));

            app.Api(s, "POST", "/contentPage/{id:guid}/like", Base.S, r => WithPage(s, r, r.Id(), p =>
            {
                if (!p.Likes.Remove(r.User.Id)) { p.Likes.Add(r.User.Id); p.Unlikes.Remove(r.User.Id); }
                return Ok(s.PageDto(p, r.User, false));
            }));
            app.Api(s, "POST", "/contentPage/{id:guid}/unlike", Base.S, r => WithPage(s, r, r.Id(), p =>
            {
                if (!p.Unlikes.Remove(r.User.Id)) { p.Unlikes.Add(r.User.Id); p.Likes.Remove(r.User.Id); }
                return Ok(s.PageDto(p, r.User, false));
            }));
            app.Api(s, "POST", "/contentPage/{id:guid}/bookmark", Base.S, r => WithPage(s, r, r.Id(), p => Ok(p.Bookmarks.Add(r.User.Id) || true)));
            app.Api(s, "DELETE", "/contentPage/{id:guid}/bookmark", Base.S, r => WithPage(s, r, r.Id(), p => Ok(p.Bookmarks.Remove(r.User.Id) || true)));
            app.Api(s, "POST", "/contentPage/{id:guid}/report", Base.S, r => WithPage(s, r, r.Id(), p => Ok(p.Reports.Add(r.User.Id) || true)));

            app.Api(s, "POST", "/contentPages", Base.S, r =>
            {
                var body = r.Body as JsonObject;
                if (body == null) return Fail(400, "A content page is required.");
                var blocks = (body["blocks"] as JsonArray)?.DeepClone().AsArray() ?? new JsonArray();
                foreach (var block in blocks.OfType<JsonObject>())
                {
                    if (State.ReadGuid(block["id"]) == null) block["id"] = Guid.NewGuid().ToString();
                    if (State.ReadGuid(block["imageBlock"]?["imageSource"]?["id"]) is Guid i && !s.Images.ContainsKey(i)) return Fail(400, "Unknown image source.");
                    if (State.ReadGuid(block["mediaBlock"]?["mediaSource"]?["id"]) is Guid m && !s.Media.ContainsKey(m)) return Fail(400, "Unknown media source.");
                }

                var id = State.ReadGuid(body["id"]) ?? Guid.NewGuid();
                var title = (string)body["title"] ?? blocks.Select(b => (string)b["titleBlock"]?["title"]).FirstOrDefault(t => t != null)
                    ?? FirstLine(blocks.Select(b => (string)b["textBlock"]?["text"]).FirstOrDefault(t => t != null));
                if (s.Pages.TryGetValue(id, out var page))
                {
                    if (!s.CanEdit(page, r.User)) return Fail(403, "Only the author or an admin may edit this page.");
                }
                else
                {
                    s.Pages[id] = page = new PageRec { Id = id, AuthorId = r.User.Id, CreatedAt = DateTime.UtcNow, ShareCode = State.NewShareCode() };
                }

                page.Title = title;
                page.Blocks = blocks;
                return Ok(s.PageDto(page, r.User, true));
            });

            app.Api(s, "POST", "/channels/{channelId:guid}/contentPages/{id:guid}", Base.S, r =>
            {
                if (!s.Channels.TryGetValue(r.Id("channelId"), out var c)) return Fail(404, "No such channel.");
                if (!s.Pages.TryGetValue(r.Id(), out var p)) return Fail(404, "No such content page.");
                if (!s.CanPublish(c, r.User) || !s.CanEdit(p, r.User)) return Fail(403, "Not allowed to publish here.");
                p.ChannelId = c.Id;
                p.PublishedDate = DateTime.UtcNow;
                p.IsHighPriority = r.Is("isHighPriority", "true") && r.User.IsAdmin;
                p.IsForcedPopup = r.Is("isForcedPopup", "true") && r.User.IsAdmin;
                p.PublishedWithNotification = r.Is("doSendPn", "true");
                return Ok(s.PageDto(p, r.User, false));
            });

            app.Api(s, "DELETE", "/channels/{channelId:guid}/contentPages/{id:guid}", Base.S, r =>
            {
                if (!s.Pages.TryGetValue(r.Id(), out var p) || p.ChannelId != r.Id("channelId")) return Fail(404, "No such content page in this channel.");
                if (!s.CanEdit(p, r.User) && !s.CanPublish(s.Channels[p.ChannelId], r.User)) return Fail(403, "Not allowed to unpublish.");
                s.Pages.Remove(p.Id);
                return Ok(true);
            });

            app.Api(s, "POST", "/channels/{channelId:guid}/pushnotificationoptout", Base.O, r => OptOut(s, r, true));
            app.Api(s, "DELETE", "/channels/{channelId:guid}/pushnotificationoptout", Base.O, r => OptOut(s, r, false));

            // ---- media sources (from files uploaded to the S3 stand-in), stock images, analytics ----
            app.Api(s, "POST", "/contentPages/blocks/imageSources", Base.S, r => FromUpload(s, r, url =>
            {
                var image = new ImageRec { Id = Guid.NewGuid(), Url = url, Title = (string)r.Body["fileOriginalName"] };
                s.Images[image.Id] = image;
                return Ok(s.ImageDto(image.Id));
            }));
            app.Api(s, "GET", "/contentPages/blocks/imageSources/{id:guid}", Base.S, r =>
                s.ImageDto(r.Id()) is object dto ? Ok(dto) : Fail(404, "No such image source."));
            app.Api(s, "POST", "/contentPages/blocks/mediaSources", Base.S, r => FromUpload(s, r, url =>
            {
                var media = new MediaRec { Id = Guid.NewGuid(), Url = url, Format = ((string)r.Body["fileExtension"] ?? "").TrimStart('.') };
                s.Media[media.Id] = media;
                return Ok(s.MediaDto(media.Id));
            }));
            app.Api(s, "GET", "/contentPages/blocks/mediaSources/{id:guid}", Base.S, r =>
                s.MediaDto(r.Id()) is object dto ? Ok(dto) : Fail(404, "No such media source."));

            app.Api(s, "GET", "/stockimages", Base.S, r => Ok(s.Seed.StockImages.Select(c => new
            {
                title = c.Title,
                stockImages = c.ImageSourceIds.Where(s.Images.ContainsKey)
                    .Select(i => new { imageSourceId = i, title = s.Images[i].Title, iconUrl = s.Images[i].ThumbnailUrl ?? s.Images[i].Url }).ToList(),
            }).ToList()));

            app.Api(s, "POST", "/analytics", Base.O, r =>
            {
                var device = State.ReadGuid(r.Body?["userDeviceId"]) ?? r.DeviceId;
                var user = s.Devices.GetValueOrDefault(device)?.UserId;
                var events = (r.Body?["viewingSessions"] as JsonArray ?? new JsonArray()).Select(v =>
                        new Activity(device, user, (DateTime?)v["startedAt"] ?? DateTime.UtcNow, State.ReadGuid(v["contentPageId"])))
                    .Concat((r.Body?["groupClicks"] as JsonArray ?? new JsonArray()).Select(v =>
                        new Activity(device, user, (DateTime?)v["visitedAt"] ?? DateTime.UtcNow, null))).ToList();
                s.Activities.AddRange(events.Count > 0 ? events : new List<Activity> { new(device, user, DateTime.UtcNow, null) });
                return Ok(new { received = events.Count });
            });

            app.Api(s, "GET", "/analytics/account/mobileapp/v2", Base.S, r => !r.User.IsAdmin ? Fail(403, "Admins only.") : Ok(Report(s)));

            // ---- admin: channels ("groups") and their permissions ----
            app.Api(s, "GET", "/groups", Base.S, r => Admin(r) ?? Ok(s.Children(null).Select(s.AdminChannelDto).ToList()));
            app.Api(s, "POST", "/groups", Base.S, r => Admin(r) ?? SaveChannel(s, r, new ChannelRec
            {
                Id = Guid.NewGuid(), CreatedBy = r.User.Id, CreatedAt = DateTime.UtcNow,
            }));
            app.Api(s, "PUT", "/groups/{id:guid}", Base.S, r => Admin(r)
                ?? (s.Channels.TryGetValue(r.Id(), out var c) ? SaveChannel(s, r, c) : Fail(404, "No such channel.")));
            app.Api(s, "DELETE", "/groups/{id:guid}", Base.S, r =>
            {
                if (Admin(r) is IResult denied) return denied;
                if (!s.Channels.ContainsKey(r.Id())) return Fail(404, "No such channel.");
                var removed = new HashSet<Guid> { r.Id() };
                while (s.Channels.Values.FirstOrDefault(c => c.ParentId is Guid p && removed.Contains(p) && !removed.Contains(c.Id)) is ChannelRec child)
                    removed.Add(child.Id);
                foreach (var id in removed) s.Channels.Remove(id);
                foreach (var p in s.Pages.Values.Where(p => removed.Contains(p.ChannelId)).ToList()) s.Pages.Remove(p.Id);
                return Ok(true);
            });
            app.Api(s, "GET", "/groups/{id:guid}/permissions", Base.S, r => Admin(r)
                ?? (s.Channels.TryGetValue(r.Id(), out var c) ? Ok(Permissions(c)) : Fail(404, "No such channel.")));
            app.Api(s, "POST", "/groups/{id:guid}/permissions", Base.S, r =>
            {
                if (Admin(r) is IResult denied) return denied;
                if (!s.Channels.TryGetValue(r.Id(), out var c)) return Fail(404, "No such channel.");
                foreach (var item in r.Body as JsonArray ?? throw new FormatException("A permission list is required."))
                {
                    var userId = State.ReadGuid(item["libraryUserId"]);
                    if (userId == null || !s.Users.ContainsKey(userId.Value)) return Fail(400, "Unknown user.");
                    var perm = c.Permissions.FirstOrDefault(p => p.UserId == userId);
                    if (perm == null) c.Permissions.Add(perm = new PermRec { Id = Guid.NewGuid(), UserId = userId.Value });
                    perm.CanView = (bool?)item["canView"] ?? false;
                    perm.CanPublish = (bool?)item["canPublish"] ?? false;
                }

                return Ok(Permissions(c));
            });

            // ---- users ----
            app.Api(s, "GET", "/users/myprofile", Base.S, r => Ok(s.UserDto(r.User, r.User)));
            app.Api(s, "PUT", "/users/myprofile", Base.S, r =>
            {
                if (r.Body?["fileSourceModel"] is JsonObject upload)
                {
                    var url = UploadUrl(s, upload);
                    if (url == null) return Fail(400, "The uploaded file was not found.");
                    r.User.ImageUrl = url;
                }

                r.User.Name = (string)r.Body?["userName"] ?? r.User.Name;
                r.User.Description = (string)r.Body?["description"] ?? r.User.Description;
                return Ok(s.UserDto(r.User, r.User));
            });
            app.Api(s, "GET", "/users", Base.S, r => Ok(s.Users.Values.Where(u => !u.Deleted).OrderBy(u => u.Name).Select(u => s.UserDto(u, r.User)).ToList()));
            app.Api(s, "GET", "/users/{id:guid}", Base.Both, r => WithUser(s, r, u => Ok(s.UserDto(u, r.User))));
            app.Api(s, "PUT", "/users/{id:guid}", Base.S, r => WithUser(s, r, u =>
            {
                if (!r.User.IsAdmin && u != r.User) return Fail(403, "Admins only.");
                u.Name = (string)r.Body?["userName"] ?? u.Name;
                u.Description = (string)r.Body?["description"] ?? u.Description;
                if (r.User.IsAdmin) u.IsAdmin = (bool?)r.Body?["isAdmin"] ?? u.IsAdmin;
                return Ok(s.UserDto(u, r.User));
            }));
            app.Api(s, "DELETE", "/users/{id:guid}", Base.S, r => WithUser(s, r, u =>
            {
                if (!r.User.IsAdmin && u != r.User) return Fail(403, "Admins only.");
                u.Deleted = true;
                foreach (var t in s.AccessTokens.Where(t => t.Value.UserId == u.Id).ToList()) s.AccessTokens.Remove(t.Key);
                foreach (var t in s.RefreshTokens.Where(t => t.Value == u.Id).ToList()) s.RefreshTokens.Remove(t.Key);
                return Ok(true);
            }));
            app.Api(s, "POST", "/users/{id:guid}/follow", Base.S, r => WithOtherUser(s, r, u => { r.User.Following.Add(u.Id); return Ok(s.UserDto(u, r.User)); }));
            app.Api(s, "DELETE", "/users/{id:guid}/follow", Base.S, r => WithOtherUser(s, r, u => { r.User.Following.Remove(u.Id); return Ok(s.UserDto(u, r.User)); }));
            app.Api(s, "POST", "/users/{id:guid}/block", Base.S, r => WithOtherUser(s, r, u =>
            {
                r.User.Blocked.Add(u.Id);
                r.User.Following.Remove(u.Id);
                return Ok(true);
            }));
            app.Api(s, "GET", "/users/{email}/exists", Base.O, r =>
            {
                var user = s.FindUser(r.Route("email"));
                var confirmed = user?.Confirmed == true;
                return Ok(new { userExists = confirmed, emailVerified = confirmed, phoneVerified = user?.PhoneVerified == true });
            });

            // ---- loyalty card: the customer's card is keyed by their app device id (their QR code) ----
            app.Api(s, "GET", "/loyaltycard/stamps", Base.Both, r =>
            {
                var qr = r.Q("customerDeviceId");
                if (qr != null && Staff(r) is IResult denied) return denied;
                return WithCard(s, qr ?? r.DeviceId.ToString(), (id, card) => Ok(CardDto(id, card)));
            });
            app.Api(s, "POST", "/loyaltycard/stamps", Base.S, r => Staff(r) ?? WithCard(s, (string)r.Body?["qrCode"], (id, card) =>
            {
                var count = (int?)r.Body["stampCount"] ?? 0;
                if (count <= 0) return Fail(400, "stampCount must be positive.");
                card.Stamps += count;
                card.Redeemable += card.Stamps / State.StampsPerCard;
                card.Stamps %= State.StampsPerCard;
                return Ok(CardDto(id, card));
            }));
            app.Api(s, "POST", "/loyaltycard/redeem", Base.S, r => Staff(r) ?? WithCard(s, (string)r.Body?["qrCode"], (id, card) =>
            {
                var count = (int?)r.Body["redeemItemCount"] ?? 0;
                if (count <= 0 || count > card.Redeemable) return Fail(400, $"Cannot redeem {count} item(s); {card.Redeemable} redeemable.");
                card.Redeemable -= count;
                return Ok(CardDto(id, card));
            }));
        }

        // ---- helpers ----

        private static IResult Pages(State s, Req r, IEnumerable<PageRec> pages)
        {
            var max = int.TryParse(r.Q("maxResults"), out var m) && m > 0 ? m : int.MaxValue;
            pages = r.Is("sortBy", "publishedDate") ? pages.OrderBy(p => p.PublishedDate) : pages.OrderByDescending(p => p.PublishedDate);
            return Ok(pages.Take(max).Select(p => s.PageDto(p, r.User, r.Is("projection", "full"))).ToList());
        }

        /// <summary>Runs <paramref name="action"/> on a published page the caller may see: 404 if there is
        /// none, 401 on the open base (the app then retries signed in), 403 for a signed-in caller.</summary>
        private static IResult WithPage(State s, Req r, Guid id, Func<PageRec, IResult> action) =>
            !s.Pages.TryGetValue(id, out var p) || p.ChannelId == Guid.Empty || !s.Channels.ContainsKey(p.ChannelId) ? Fail(404, "No such content page.")
            : !s.PageVisible(p, r.User) ? Denied(r)
            : action(p);

        /// <summary>A page's title when it has no title block, as the simple editor sends: the first line of its first text block.</summary>
        private static string FirstLine(string html) => System.Net.WebUtility.HtmlDecode(System.Text.RegularExpressions.Regex.Replace(
            System.Text.RegularExpressions.Regex.Replace(html ?? "", "<br[^>]*>|</p>|</div>|</h\\d>|</li>", "\n"), "<[^>]*>", "")).Trim().Split('\n')[0].Trim();

        private static IResult Denied(Req r) => r.User == null ? Fail(401, "Sign in to see this content.") : Fail(403, "Not allowed.");

        private static IResult WithUser(State s, Req r, Func<UserRec, IResult> action) =>
            s.Users.TryGetValue(r.Id(), out var u) && !u.Deleted ? action(u) : Fail(404, "No such user.");

        private static IResult WithOtherUser(State s, Req r, Func<UserRec, IResult> action) =>
            r.Id() == r.User.Id ? Fail(400, "Not allowed on yourself.") : WithUser(s, r, action);

        private static IResult Admin(Req r) => r.User.IsAdmin ? null : Fail(403, "Admins only.");

        private static IResult Staff(Req r) => r.User != null && (r.User.IsLoyaltyCardStaff || r.User.IsAdmin) ? null : Fail(403, "Loyalty card staff only.");

        private static IResult WithCard(State s, string qr, Func<Guid, CardRec, IResult> action)
        {
            if (!Guid.TryParse(qr, out var id) || id == Guid.Empty) return Fail(400, "A customer device id is required.");
            if (!s.Devices.ContainsKey(id)) return Fail(404, "Unknown customer device.");
            if (!s.Cards.TryGetValue(id, out var card)) s.Cards[id] = card = new CardRec();
            return action(id, card);
        }

        private static object CardDto(Guid id, CardRec card) => new
        {
            appDeviceId = id, stampCount = card.Stamps, stampsPerCard = State.StampsPerCard, totalRedeemableItemCount = card.Redeemable,
        };

        private static IResult SetPnChannel(State s, Req r, string pnChannel)
        {
            var ids = Guids(r.Body?["appDeviceIds"]).Where(s.Devices.ContainsKey).ToList();
            foreach (var id in ids) s.Devices[id].PnChannel = pnChannel;
            return Ok(ids.Count);
        }

        private static IResult OptOut(State s, Req r, bool optOut)
        {
            var pn = r.Q("pushNotificationChannel");
            if (string.IsNullOrEmpty(pn)) return Fail(400, "pushNotificationChannel is required.");
            if (!s.Channels.ContainsKey(r.Id("channelId"))) return Fail(404, "No such channel.");
            if (optOut) s.OptOuts.Add((r.Id("channelId"), pn));
            else s.OptOuts.Remove((r.Id("channelId"), pn));
            return Ok(optOut);
        }

        private static List<Guid> Guids(JsonNode node) =>
            (node as JsonArray ?? new JsonArray()).Select(State.ReadGuid).Where(g => g != null).Select(g => g.Value).ToList();

        /// <summary>The public URL of an upload named by a FileUploadData body (public/{temp}{ext} in any bucket).</summary>
        private static string UploadUrl(State s, JsonNode upload)
        {
            var key = $"/public/{(string)upload?["fileTempName"]}{(string)upload?["fileExtension"]}";
            var found = s.Objects.Keys.FirstOrDefault(k => k.EndsWith(key, StringComparison.Ordinal));
            return found == null ? null : $"{s.BaseUrl}/s3/{found}";
        }

        private static IResult FromUpload(State s, Req r, Func<string, IResult> create) =>
            UploadUrl(s, r.Body) is string url ? create(url) : Fail(400, "The uploaded file was not found.");

        private static IResult SaveChannel(State s, Req r, ChannelRec c)
        {
            var name = (string)r.Body?["name"];
            if (string.IsNullOrWhiteSpace(name)) return Fail(400, "A channel name is required.");
            var parent = State.ReadGuid(r.Body["parentGroupId"]);
            for (var p = parent; p != null; p = s.Channels.GetValueOrDefault(p.Value)?.ParentId)
                if (p == c.Id || !s.Channels.ContainsKey(p.Value)) return Fail(400, "Invalid parent channel.");
            var icon = State.ReadGuid(r.Body["iconSourceId"]);
            if (icon != null && !s.Images.ContainsKey(icon.Value)) return Fail(400, "Unknown icon source.");
            c.Name = name;
            c.ParentId = parent;
            c.IconSourceId = icon;
            c.HyperlinkUrl = (string)r.Body["hyperlinkUrl"];
            c.OrderIndex = (int?)r.Body["orderIndex"] ?? 0;
            c.IsPublic = (bool?)r.Body["isOpenAccess"] ?? false;
            c.IsSecure = (bool?)r.Body["allUsersCanView"] ?? false;
            s.Channels[c.Id] = c;
            return Ok(s.AdminChannelDto(c));
        }

        private static List<object> Permissions(ChannelRec c) => c.Permissions.Select(p => (object)new
        {
            id = p.Id, groupId = c.Id, libraryUserId = p.UserId, canView = p.CanView, canPublish = p.CanPublish,
        }).ToList();

        private static object Report(State s)
        {
            var now = DateTime.UtcNow;
            int Active(int fromDays, int toDays) => s.Activities.Where(a => a.At <= now.AddDays(-fromDays) && a.At > now.AddDays(-toDays))
                .Select(a => a.DeviceId).Distinct().Count();
            var period = s.Activities.Where(a => a.At > now.AddDays(-30)).ToList();
            var registered = period.Where(a => a.UserId != null).Select(a => a.UserId).Distinct().Count();
            var guests = period.Where(a => a.UserId == null).Select(a => a.DeviceId).Distinct().Count();
            int recent = Active(0, 7), before = Active(7, 14);
            var change = before == 0 ? (recent > 0 ? 100 : 0) : (recent - before) * 100 / before;
            return new
            {
                primaryReportColor = (string)s.Seed.RemoteConfig["appPrimaryColor"],
                totalContentViewsForPeriod = period.Count(a => a.PageId != null),
                totalUniqueRegisteredUsers = registered, totalUniqueGuestUsers = guests,
                totalUniqueGuestUsersPercent = registered + guests == 0 ? 0 : guests * 100 / (registered + guests),
                recentActiveUsers = recent, recentActiveUsersPercentChange = change, recentActiveUsersChangeTendency = Math.Sign(change),
                recentActiveUsersChartData = Enumerable.Range(0, 7).Select(i => now.Date.AddDays(i - 6)).Select(d => new
                {
                    key = d.ToString("ddd"), value = s.Activities.Where(a => a.At.Date == d).Select(a => a.DeviceId).Distinct().Count(),
                }).ToList(),
            };
        }
    }
}
