using System.Net;

namespace StandInServer
{
    static class LicenceService
    {
        public static Task Handle(HttpListenerContext ctx)
        {
            return Http.Reply(ctx, 501, "not implemented");
        }
    }
}
