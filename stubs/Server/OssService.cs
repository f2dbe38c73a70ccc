// Replaces the object storage service (REST API, path style /oss/<bucket>/<key>): objects are
// files in a folder. PUT and DELETE are signed in the header "Authorization: OSS keyId:signature",
// GET by a presigned query (OSSAccessKeyId, Expires, Signature); the signature is
// Base64(HMAC-SHA1(secret, VERB\nContent-MD5\nContent-Type\nDate or Expires\n/<bucket>/<key>)).
// Unsigned, wrongly signed or expired requests are refused with 403.
using System.Net;
using System.Security.Cryptography;
using System.Text;

namespace StandInServer
{
    static class OssService
    {
        // The access key the stand-ins know; it is the default of the program's accessKeyId and
        // accessKeySecret.
        public const string KeyId = "s2t-access-key-id", KeySecret = "s2t-access-key-secret";

        static readonly string Root = Path.Combine(Path.GetTempPath(), "standin-oss");

        public static async Task Handle(HttpListenerContext ctx)
        {
            var req = ctx.Request;
            string resource = req.Url.AbsolutePath.Substring("/oss".Length);
            string expires = req.QueryString["Expires"];
            string given = expires != null
                ? req.QueryString["OSSAccessKeyId"] + ":" + req.QueryString["Signature"]
                : req.Headers["Authorization"]?.Replace("OSS ", "");
            string time = expires ?? req.Headers["Date"];
            string expected = KeyId + ":" + Sign(KeySecret, string.Join("\n", req.HttpMethod, req.Headers["Content-MD5"], req.ContentType, time, resource));
            if (given != expected || expires != null && long.Parse(expires) < DateTimeOffset.UtcNow.ToUnixTimeSeconds())
            {
                await Http.Reply(ctx, 403, "AccessDenied");
                return;
            }
            string file = Path.Combine(Root, resource.TrimStart('/'));
            switch (req.HttpMethod)
            {
                case "PUT":
                    byte[] body = await Http.Body(ctx);
                    if (req.Headers["Content-MD5"] is string md5 && md5 != Convert.ToBase64String(MD5.HashData(body)))
                    {
                        await Http.Reply(ctx, 400, "BadDigest");
                        return;
                    }
                    Directory.CreateDirectory(Path.GetDirectoryName(file));
                    await File.WriteAllBytesAsync(file, body);
                    await Http.Reply(ctx, 200, "");
                    break;
                case "GET" when File.Exists(file):
                    await Http.ReplyBytes(ctx, 200, await File.ReadAllBytesAsync(file), "application/octet-stream");
                    break;
                case "GET":
                    await Http.Reply(ctx, 404, "NoSuchKey");
                    break;
                case "DELETE":
                    File.Delete(file);
                    await Http.Reply(ctx, 204, "");
                    break;
                default:
                    await Http.Reply(ctx, 405, "MethodNotAllowed");
                    break;
            }
        }

        public static string Sign(string secret, string text)
        {
            return Convert.ToBase64String(HMACSHA1.HashData(Encoding.UTF8.GetBytes(secret), Encoding.UTF8.GetBytes(text)));
        }
    }
}
