// Stands in for the usage log service (setting logUrl) that AlibabaLog's log client posts to.
// Every entry posted is recorded and answered "ok"; a GET lists what was recorded, one entry a line.
using System.Net;

namespace StandInServer
{
    static class LogService
    {
        static readonly List<string> Entries = new();

        public static Task Handle(HttpListenerContext ctx)
        {
            return Record(ctx, Entries);
        }

        /// <summary>
        /// A POST adds its body to the entries and is answered "ok"; a GET answers the entries.
        /// </summary>
        public static async Task Record(HttpListenerContext ctx, List<string> entries)
        {
            if (ctx.Request.HttpMethod == "POST")
            {
                string body = await Http.BodyText(ctx);
                lock (entries)
                {
                    entries.Add(body);
                }
                await Http.Reply(ctx, 200, "ok");
                return;
            }
            string list;
            lock (entries)
            {
                list = string.Join("\n", entries);
            }
            await Http.Reply(ctx, 200, list);
        }
    }
}
