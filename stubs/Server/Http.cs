// Helpers shared by the stand-in services: reading a request and writing a reply.
using System.Net;
using System.Text;

namespace StandInServer
{
    static class Http
    {
        public static async Task Reply(HttpListenerContext ctx, int status, string body, string contentType = "text/plain; charset=utf-8")
        {
            var bytes = Encoding.UTF8.GetBytes(body);
            await ReplyBytes(ctx, status, bytes, contentType);
        }

        public static async Task ReplyBytes(HttpListenerContext ctx, int status, byte[] bytes, string contentType)
        {
            ctx.Response.StatusCode = status;
            ctx.Response.ContentType = contentType;
            ctx.Response.ContentLength64 = bytes.Length;
            await ctx.Response.OutputStream.WriteAsync(bytes);
            ctx.Response.Close();
        }

        public static async Task<byte[]> Body(HttpListenerContext ctx)
        {
            using var ms = new MemoryStream();
            await ctx.Request.InputStream.CopyToAsync(ms);
            return ms.ToArray();
        }

        public static async Task<string> BodyText(HttpListenerContext ctx)
        {
            return Encoding.UTF8.GetString(await Body(ctx));
        }
    }
}
