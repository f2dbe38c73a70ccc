using System.Net;

namespace StandInServer
{
    static class FileService
    {
        public static Task Handle(HttpListenerContext ctx)
        {
            return Http.Reply(ctx, 501, "not implemented");
        }
    }
}
