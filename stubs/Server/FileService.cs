// Stands in for the download site (setting downloadUrl) that OperateHttpWeb.HttpDownload fetches
// from: GET /files/NAME answers the file NAME from the folder named by the environment variable
// STANDIN_FILES, or else from standin-files in the temporary folder.
using System.Net;

namespace StandInServer
{
    static class FileService
    {
        static readonly string Folder = Environment.GetEnvironmentVariable("STANDIN_FILES")
            ?? Path.Combine(Path.GetTempPath(), "standin-files");

        public static async Task Handle(HttpListenerContext ctx)
        {
            string name = Uri.UnescapeDataString(ctx.Request.Url.AbsolutePath.Substring("/files/".Length));
            string path = Path.Combine(Folder, name);
            if (!File.Exists(path))
            {
                await Http.Reply(ctx, 404, "not found");
                return;
            }
            await Http.ReplyBytes(ctx, 200, await File.ReadAllBytesAsync(path), "application/octet-stream");
        }
    }
}
