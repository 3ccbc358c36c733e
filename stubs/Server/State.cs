// Stand-in for the app's backend data store: the server stand-in's in-memory state (library, users,
// channels, content pages, media, devices, tokens, loyalty cards, analytics, S3 objects, and what the
// social network's graph API made, with its tokens), loaded from seed.json (or, when it has one, from
// its state file, which keeps every change), and the translation of that state into the JSON shapes
// the app reads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace PrivoDex.Server
{
    public class UserRec
    {
        public Guid Id;
        public string Email, Name, Password, Description, Phone, ImageUrl;
        public bool IsAdmin, IsLoyaltyCardStaff, Confirmed, Deleted, PasswordResetRequired, PhoneVerified;
        public HashSet<Guid> Following = new(), Blocked = new();

        public string Username => "Cognito_" + Email.Replace("@", "-");
    }

    public class PermRec
    {
        public Guid? Id;
        public Guid UserId;
        public bool CanView, CanPublish;
    }

    public class ChannelRec
    {
        public Guid Id, CreatedBy, SingleRelatedContentItemId;
        public Guid? ParentId, IconSourceId;
        public string Name, Description, HyperlinkUrl;
        public int OrderIndex;
        public bool IsPublic, IsSecure, UniApp;
        public DateTime CreatedAt;
        public List<PermRec> Permissions = new();
        public List<ChannelRec> Channels; // seed nesting only
    }

    public class CommentRec
    {
        public Guid Id, ParentId, AuthorId;
        public string Text;
        public DateTime At;
        public List<Guid> ImageIds = new(), MediaIds = new();
    }

    public class PageRec
    {
        public Guid Id, ChannelId, AuthorId;
        public string Title, ShareCode;
        public DateTime CreatedAt, PublishedDate;
        public bool IsHighPriority, IsForcedPopup, PublishedWithNotification;
        public JsonArray Blocks = new();
        public List<CommentRec> Comments = new();
        public HashSet<Guid> Likes = new(), Unlikes = new(), Bookmarks = new(), Reports = new();
    }

    public class ImageRec
    {
        public Guid Id;
        public string Url, ThumbnailUrl, Title;
    }

    public class MediaRec
    {
        public Guid Id;
        public Guid? PreviewImageId;
        public string Url, Format, BitRate;
        public int Duration;
    }

    public class FileRec
    {
        public Guid Id;
        public string Title, Extension, Url;
        public int Size;
    }

    public class StockRec
    {
        public string Title;
        public List<Guid> ImageSourceIds = new();
    }

    public class DeviceRec
    {
        public Guid Id, LibraryId;
        public Guid? UserId;
        public string PnChannel;
    }

    public class CardRec
    {
        public int Stamps, Redeemable;
    }

    public record Activity(Guid DeviceId, Guid? UserId, DateTime At, Guid? PageId);

    public record TokenRec(Guid UserId, DateTime Expires);

    public record S3Object(byte[] Bytes, string ContentType, DateTime Modified);

    public class Seed
    {
        public Guid LibraryId, UniAppId;
        public string ClientId, UserPoolId, Region, PrivacyHtml, UploadUserKeyId;
        public List<string> BrandAssets = new();
        public JsonObject Account, RemoteConfig;
        public List<UserRec> Users = new();
        public List<ChannelRec> Channels = new();
        public List<ImageRec> ImageSources = new();
        public List<MediaRec> MediaSources = new();
        public List<PageRec> ContentPages = new();
        public List<StockRec> StockImages = new();
        public SocialUserRec SocialUser;
    }

    public class State
    {
        public const int StampsPerCard = 9;

        public static readonly JsonSerializerOptions Json = new(JsonSerializerDefaults.Web)
        {
            IncludeFields = true,
            Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
            DefaultIgnoreCondition = System.Text.Json.Serialization.JsonIgnoreCondition.WhenWritingNull,
        };

        public readonly string BaseUrl;
        public readonly Seed Seed;
        public readonly Dictionary<Guid, UserRec> Users;
        public readonly Dictionary<Guid, ChannelRec> Channels = new();
        public readonly Dictionary<Guid, PageRec> Pages;
        public readonly Dictionary<Guid, ImageRec> Images;
        public readonly Dictionary<Guid, MediaRec> Media;
        public readonly Dictionary<Guid, FileRec> Files = new();
        public readonly Dictionary<Guid, DeviceRec> Devices = new();
        public readonly Dictionary<Guid, CardRec> Cards = new();
        public readonly Dictionary<string, TokenRec> AccessTokens = new();
        public readonly Dictionary<string, Guid> RefreshTokens = new();
        public readonly Dictionary<string, string> Codes = new(StringComparer.OrdinalIgnoreCase);

        /// <summary>Mail sent to a user (address, text), as the user pool's delivery sends it; whoever
        /// plays the user's mailbox (the phone) listens.</summary>
        public event Action<string, string> Mailed;
        public readonly HashSet<(Guid Channel, string PnChannel)> OptOuts = new();
        public readonly List<Activity> Activities = new();
        public readonly Dictionary<string, S3Object> Objects = new(StringComparer.Ordinal);
        public readonly Dictionary<string, GraphTokenRec> GraphTokens = new();
        public readonly Dictionary<string, GraphRec> Graph = new();

        private static readonly FieldInfo[] Kept = typeof(State).GetFields(BindingFlags.Public | BindingFlags.Instance).Where(f => f.FieldType.IsGenericType).ToArray();
        private readonly string _path;

        /// <summary><paramref name="path"/>: the state file, read here when it exists and written by Save.</summary>
        public State(string seedPath, int port, string path = null)
        {
            _path = path;
            BaseUrl = $"http://127.0.0.1:{port}";
            var text = File.ReadAllText(seedPath).Replace("{server}", BaseUrl);
            Seed = JsonSerializer.Deserialize<Seed>(text, Json);
            Users = Seed.Users.ToDictionary(u => u.Id);
            Images = Seed.ImageSources.ToDictionary(i => i.Id);
            Media = Seed.MediaSources.ToDictionary(m => m.Id);
            Pages = Seed.ContentPages.ToDictionary(p => p.Id);
            foreach (var c in Seed.Channels) AddChannel(c, null);
            foreach (var block in Pages.Values.SelectMany(p => p.Blocks))
                foreach (var f in block["fileBlock"]?["fileBlockSources"]?.AsArray() ?? new JsonArray())
                {
                    var file = f.Deserialize<FileRec>(Json);
                    Files[file.Id] = file;
                }
            foreach (var p in Pages.Values) p.ShareCode ??= NewShareCode();
            if (path == null || !File.Exists(path)) return;
            var saved = JsonNode.Parse(File.ReadAllText(path));
            foreach (var field in Kept)
            {
                var value = saved[field.Name]?.Deserialize(field.FieldType, Json);
                if (value == null) continue;
                if (field.GetValue(this) is IDictionary map)
                {
                    // Filled in place, so a dictionary keeps its key comparer.
                    map.Clear();
                    foreach (DictionaryEntry entry in (IDictionary)value) map[entry.Key] = entry.Value;
                }
                else field.SetValue(this, value);
            }
        }

        /// <summary>Writes the state that requests change (all but the seed) to the state file, if there is one.</summary>
        public void Save()
        {
            if (_path == null) return;
            var saved = new JsonObject();
            foreach (var field in Kept) saved[field.Name] = JsonSerializer.SerializeToNode(field.GetValue(this), field.FieldType, Json);
            Directory.CreateDirectory(Path.GetDirectoryName(_path));
            File.WriteAllText(_path, saved.ToJsonString(Json));
        }

        public Guid LibraryId => Seed.LibraryId;

        private void AddChannel(ChannelRec c, Guid? parentId)
        {
            c.ParentId = parentId;
            Channels[c.Id] = c;
            foreach (var child in c.Channels ?? new List<ChannelRec>()) AddChannel(child, c.Id);
            c.Channels = null;
        }

        public static string NewToken() => Convert.ToHexString(RandomNumberGenerator.GetBytes(32)).ToLowerInvariant();

        public static string NewShareCode() => Convert.ToHexString(RandomNumberGenerator.GetBytes(4)).ToLowerInvariant();

        /// <summary>A new confirmation code for the address, mailed to it.</summary>
        public void MailCode(string email) => Mailed?.Invoke(email, "code " + (Codes[email] = RandomNumberGenerator.GetInt32(0, 1000000).ToString("D6")));

        /// <summary>
        /// Cognito validates an access token by its signature and claims. This method only looks up
        /// the text after "Bearer " in AccessTokens, so only tokens this server issued pass. An
        /// expired token, or one whose user is deleted, gives null.
        /// </summary>
        public UserRec UserForToken(string authorization)
        {
            if (authorization == null || !authorization.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase)) return null;
            if (!AccessTokens.TryGetValue(authorization.Substring(7).Trim(), out var token) || token.Expires < DateTime.UtcNow) return null;
            return Users.TryGetValue(token.UserId, out var user) && !user.Deleted ? user : null;
        }

        public UserRec FindUser(string usernameOrEmail) => Users.Values.FirstOrDefault(u => !u.Deleted &&
            (string.Equals(u.Username, usernameOrEmail, StringComparison.OrdinalIgnoreCase)
             || string.Equals(u.Email, usernameOrEmail, StringComparison.OrdinalIgnoreCase)));

        // ---- access rules ----

        public PermRec Perm(ChannelRec c, UserRec u) => u == null ? null : c.Permissions.FirstOrDefault(p => p.UserId == u.Id);

        public bool CanView(ChannelRec c, UserRec u) =>
            (c.IsPublic || u != null && (c.IsSecure || u.IsAdmin || c.CreatedBy == u.Id || Perm(c, u)?.CanView == true))
            && (c.ParentId == null || Channels.TryGetValue(c.ParentId.Value, out var parent) && CanView(parent, u));

        public bool CanPublish(ChannelRec c, UserRec u) => u != null && (u.IsAdmin || c.CreatedBy == u.Id || Perm(c, u)?.CanPublish == true);

        public bool PageVisible(PageRec p, UserRec u) => p.ChannelId != Guid.Empty && Channels.TryGetValue(p.ChannelId, out var c)
            && CanView(c, u) && (u == null || !u.Blocked.Contains(p.AuthorId));

        public bool CanEdit(PageRec p, UserRec u) => u != null && (u.IsAdmin || p.AuthorId == u.Id);

        // ---- JSON shapes ----

        public object Summary(UserRec u) => u == null ? null : new { id = u.Id, email = u.Email, name = u.Name, imageUrl = u.ImageUrl ?? "" };

        public object UserDto(UserRec u, UserRec me) => new
        {
            id = u.Id, accountId = LibraryId, name = u.Name, email = u.Email, description = u.Description,
            imageUrl = u.ImageUrl == null ? new string[0] : new[] { u.ImageUrl },
            allowPasswordChange = u.Password != null, isAdmin = u.IsAdmin,
            postCount = Pages.Values.Count(p => p.AuthorId == u.Id && p.ChannelId != Guid.Empty),
            followerCount = Users.Values.Count(f => !f.Deleted && f.Following.Contains(u.Id)),
            followingCount = u.Following.Count,
            followedByMe = me != null && me.Following.Contains(u.Id),
            isDeleted = u.Deleted, isLoyaltyCardStaff = u.IsLoyaltyCardStaff,
        };

        public object ImageDto(Guid? id)
        {
            if (id == null || !Images.TryGetValue(id.Value, out var i)) return null;
            return new
            {
                id = i.Id,
                scaledImageSources = new object[]
                {
                    new { id = i.Id + "-thumbnail", size = "thumbnail", scale = 1, url = i.ThumbnailUrl ?? i.Url },
                    new { id = i.Id + "-full", size = "full", scale = 1, url = i.Url },
                },
            };
        }

        public object MediaDto(Guid? id)
        {
            if (id == null || !Media.TryGetValue(id.Value, out var m)) return null;
            return new
            {
                id = m.Id, duration = m.Duration, format = m.Format, previewStillSource = ImageDto(m.PreviewImageId),
                mediaSourceStreams = new[] { new { id = m.Id, bitRate = m.BitRate ?? "1000", url = m.Url } },
            };
        }

        public object ChannelDto(ChannelRec c, UserRec u, string pnChannel) => new
        {
            id = c.Id, accountId = LibraryId, singleRelatedContentItemId = c.SingleRelatedContentItemId,
            name = c.Name, description = c.Description, iconUrl = IconUrl(c), hyperlinkUrl = c.HyperlinkUrl,
            channels = Children(c.Id).Where(x => CanView(x, u)).Select(x => ChannelDto(x, u, pnChannel)).ToList(),
            userCanPublish = CanPublish(c, u), userCanPriorityPublish = u?.IsAdmin == true,
            deviceOptedOutForPushNotifications = pnChannel != null && OptOuts.Contains((c.Id, pnChannel)),
            hasContent = Pages.Values.Any(p => p.ChannelId == c.Id), orderIndex = c.OrderIndex,
        };

        public object AdminChannelDto(ChannelRec c) => new
        {
            id = c.Id, name = c.Name, hyperlinkUrl = c.HyperlinkUrl, isOpenAccess = c.IsPublic, allUsersCanView = c.IsSecure,
            orderIndex = c.OrderIndex, iconSource = ImageDto(c.IconSourceId),
            groups = Children(c.Id).Select(AdminChannelDto).ToList(),
            created = new { at = c.CreatedAt, by = Summary(Users.GetValueOrDefault(c.CreatedBy)) ?? new { id = c.CreatedBy } },
        };

        public IEnumerable<ChannelRec> Children(Guid? parentId) =>
            Channels.Values.Where(c => c.ParentId == parentId).OrderBy(c => c.OrderIndex).ThenBy(c => c.Name);

        private string IconUrl(ChannelRec c) => c.IconSourceId is Guid id && Images.TryGetValue(id, out var i) ? i.ThumbnailUrl ?? i.Url : null;

        public object CommentDto(CommentRec c, PageRec p, UserRec me) => new
        {
            id = c.Id, accountId = LibraryId, parentCommentId = c.ParentId,
            commentReplies = p.Comments.Where(r => r.ParentId == c.Id && (me == null || !me.Blocked.Contains(r.AuthorId)))
                .OrderBy(r => r.At).Select(r => CommentDto(r, p, me)).ToList(),
            imageAttachments = c.ImageIds.Select(i => ImageDto(i)).ToList(),
            mediaAttachments = c.MediaIds.Select(i => MediaDto(i)).ToList(),
            commentText = c.Text, postedAt = c.At,
            postedBy = new { userId = c.AuthorId, fullName = Users.GetValueOrDefault(c.AuthorId)?.Name, imageUrl = Users.GetValueOrDefault(c.AuthorId)?.ImageUrl },
        };

        public object PageDto(PageRec p, UserRec me, bool full)
        {
            var blocks = p.Blocks.Select(b => b.AsObject()).OrderBy(b => (int?)b["orderIndex"] ?? 0).ToList();
            var mediaIds = blocks.Select(b => ReadGuid(b["mediaBlock"]?["mediaSource"]?["id"])).Where(id => id != null && Media.ContainsKey(id.Value)).ToList();
            var preview = blocks.Select(b => ReadGuid(b["imageBlock"]?["imageSource"]?["id"])).FirstOrDefault(id => id != null && Images.ContainsKey(id.Value))
                ?? mediaIds.Select(id => Media[id.Value].PreviewImageId).FirstOrDefault(id => id != null);
            return new
            {
                id = p.Id, accountId = LibraryId, title = p.Title,
                hasPlayableMedia = mediaIds.Count > 0, totalPlayableMediaDuration = mediaIds.Sum(id => Media[id.Value].Duration),
                created = new { at = p.CreatedAt, by = Summary(Users.GetValueOrDefault(p.AuthorId)) },
                publishDetails = new
                {
                    publishedDate = p.PublishedDate, channelId = p.ChannelId, isHighPriority = p.IsHighPriority,
                    isForcedPopup = p.IsForcedPopup, publishedWithNotification = p.PublishedWithNotification,
                },
                previewImageSource = ImageDto(preview),
                blocks = full ? blocks.Select(Hydrate).ToList() : null,
                comments = p.Comments.Where(c => c.ParentId == Guid.Empty && (me == null || !me.Blocked.Contains(c.AuthorId)))
                    .OrderBy(c => c.At).Select(c => CommentDto(c, p, me)).ToList(),
                likeCount = p.Likes.Count, unlikeCount = p.Unlikes.Count,
                likedByMe = me != null && p.Likes.Contains(me.Id), unlikedByMe = me != null && p.Unlikes.Contains(me.Id),
                positiveAvailabilityResponses = p.Likes.Where(Users.ContainsKey).Select(id => Summary(Users[id])).ToList(),
                negativeAvailabilityResponses = p.Unlikes.Where(Users.ContainsKey).Select(id => Summary(Users[id])).ToList(),
                isBookmarked = me != null && p.Bookmarks.Contains(me.Id), appShareCode = p.ShareCode,
            };
        }

        /// <summary>A stored block with its image, media and file references replaced by the full sources.</summary>
        private JsonNode Hydrate(JsonObject block)
        {
            var b = block.DeepClone().AsObject();
            if (b["imageBlock"] is JsonObject image && ReadGuid(image["imageSource"]?["id"]) is Guid imageId)
                image["imageSource"] = JsonSerializer.SerializeToNode(ImageDto(imageId), Json);
            if (b["mediaBlock"] is JsonObject media && ReadGuid(media["mediaSource"]?["id"]) is Guid mediaId)
                media["mediaSource"] = JsonSerializer.SerializeToNode(MediaDto(mediaId), Json);
            if (b["fileBlock"]?["fileBlockSources"] is JsonArray files)
                foreach (var f in files.OfType<JsonObject>())
                    if (ReadGuid(f["id"]) is Guid fileId && Files.TryGetValue(fileId, out var file))
                    {
                        f["title"] ??= file.Title;
                        f["extension"] = file.Extension;
                        f["size"] = file.Size;
                        f["url"] = file.Url;
                    }
            return b;
        }

        public static Guid? ReadGuid(JsonNode node) => Guid.TryParse(node?.ToString(), out var g) && g != Guid.Empty ? g : null;

        public static string PlainText(PageRec p) => Regex.Replace(p.Title + " " + string.Join(" ",
            p.Blocks.Select(b => (string)b["textBlock"]?["text"] ?? (string)b["titleBlock"]?["title"])), "<[^>]*>", " ");
    }
}
