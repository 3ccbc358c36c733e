// Stand-in for the app's file storage: a path-style S3 endpoint (PUT/GET/HEAD object under
// /s3/{bucket}/{key}, bytes kept in memory; the app's S3 client is pointed here by its service URL)
// and the static assets under /assets (the brand images and the files the seed names; others are not
// found), served as placeholders. A PUT is taken when its signature's credential names the upload
// user's access key id (the signature itself is not checked).
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Net.Http.Headers;

namespace PrivoDex.Server
{
    public static class StorageEndpoints
    {
        private static readonly byte[] Png = Convert.FromBase64String(
            "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==");

        public static void Map(WebApplication app, State s)
        {
            var assets = Regex.Matches(JsonSerializer.Serialize(s.Seed, State.Json), Regex.Escape(s.BaseUrl + "/assets/") + "([^\"]+)")
                .Select(m => m.Groups[1].Value).ToHashSet();
            app.MapPut("/s3/{bucket}/{**key}", async (HttpContext ctx, string bucket, string key) =>
            {
                if (string.IsNullOrEmpty(ctx.Request.Headers.Authorization)) return Error(403, "AccessDenied", "Access Denied", key);
                // The signature's credential names the access key it was made with.
                var keyId = Regex.Match(ctx.Request.Headers.Authorization.ToString(), "Credential=([^/,]+)/").Groups[1].Value;
                if (keyId != s.Seed.UploadUserKeyId) return Error(403, "InvalidAccessKeyId", "The AWS Access Key Id you provided does not exist in our records.", key);
                using var buffer = new MemoryStream();
                await ctx.Request.Body.CopyToAsync(buffer);
                var bytes = buffer.ToArray();
                if (ctx.Request.Headers.ContentEncoding.ToString().Contains("aws-chunked")
                    || ctx.Request.Headers["x-amz-content-sha256"].ToString().StartsWith("STREAMING-"))
                    bytes = Unchunk(bytes);
                var obj = new S3Object(bytes, ctx.Request.ContentType ?? "application/octet-stream", DateTime.UtcNow);
                lock (s) s.Objects[bucket + "/" + key] = obj;
                ctx.Response.Headers.ETag = ETag(obj);
                return Results.Ok();
            });

            app.MapMethods("/s3/{bucket}/{**key}", new[] { "GET", "HEAD" }, (HttpContext ctx, string bucket, string key) =>
            {
                S3Object obj;
                lock (s) s.Objects.TryGetValue(bucket + "/" + key, out obj);
                var head = HttpMethods.IsHead(ctx.Request.Method);
                if (obj == null) return head ? Results.NotFound() : Error(404, "NoSuchKey", "The specified key does not exist.", key);
                ctx.Response.Headers.ETag = ETag(obj);
                if (!head) return Results.Bytes(obj.Bytes, obj.ContentType, lastModified: obj.Modified, enableRangeProcessing: true);
                ctx.Response.ContentType = obj.ContentType;
                ctx.Response.ContentLength = obj.Bytes.Length;
                ctx.Response.Headers.LastModified = obj.Modified.ToString("R");
                return Results.Empty;
            });

            app.MapGet("/assets/{**path}", (string path) =>
            {
                // A brand image is asked for as {remote config id}/{platform}/{density}/{name}.
                var parts = path.Split('/');
                if (!assets.Contains(path) && !(parts.Length == 4 && parts[0] == (string)s.Seed.RemoteConfig["id"] && s.Seed.BrandAssets.Contains(parts[3])))
                    return Results.NotFound();
                var extension = Path.GetExtension(path).ToLowerInvariant();
                if (extension is ".png" or ".jpg" or ".jpeg" or ".gif") return Results.Bytes(Png, "image/png");
                var type = extension switch { ".pdf" => "application/pdf", ".mp4" => "video/mp4", ".mp3" => "audio/mpeg", _ => "application/octet-stream" };
                return Results.Bytes(Encoding.UTF8.GetBytes("PrivoDex placeholder for " + path), type);
            });
        }

        private static string ETag(S3Object obj) => "\"" + Convert.ToHexString(MD5.HashData(obj.Bytes)).ToLowerInvariant() + "\"";

        /// <summary>Decodes an aws-chunked body: "hex-size[;chunk-signature=...]\r\n" + data + "\r\n", ending
        /// with a zero-size chunk and optional trailers.</summary>
        private static byte[] Unchunk(byte[] body)
        {
            using var output = new MemoryStream();
            var position = 0;
            while (position < body.Length)
            {
                var lineEnd = Array.IndexOf(body, (byte)'\n', position);
                if (lineEnd < 0) break;
                var header = Encoding.ASCII.GetString(body, position, lineEnd - position).Trim();
                var size = Convert.ToInt32(header.Split(';')[0], 16);
                if (size == 0) break;
                output.Write(body, lineEnd + 1, size);
                position = lineEnd + 1 + size + 2;
            }

            return output.ToArray();
        }

        private static IResult Error(int status, string code, string message, string key) => Results.Text(
            $"<?xml version=\"1.0\" encoding=\"UTF-8\"?><Error><Code>{code}</Code><Message>{message}</Message><Key>{System.Security.SecurityElement.Escape(key)}</Key></Error>",
            "application/xml", statusCode: status);
    }
}
