// Stands in for the account server (setting apiUrl) that ApiUtil.get asks for the paid time left
// on a registration code. No code has paid time here: /api/xfYun/getTime answers
// {"seconds":0,"secretKey":""}, the shape the callers cut the seconds out of.
using System.Net;

namespace StandInServer
{
    static class AccountService
    {
        public static Task Handle(HttpListenerContext ctx)
        {
            if (ctx.Request.Url.AbsolutePath != "/api/xfYun/getTime")
            {
                return Http.Reply(ctx, 404, "not found");
            }
            if (ctx.Request.QueryString["registerCode"] == null)
            {
                return Http.Reply(ctx, 400, "registerCode missing");
            }
            return Http.Reply(ctx, 200, "{\"seconds\":0,\"secretKey\":\"\"}", "application/json; charset=utf-8");
        }
    }
}
