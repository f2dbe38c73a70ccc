// Stands in for the licence server (setting licenceUrl) that OperateHttpWeb calls. It knows no
// registration code or recharge card, so registration, the startup check and recharge are always
// refused: each reply holds "fail", never "success". Task records (addS2TLog) are recorded and
// answered "ok"; a GET on /licence/addS2TLog lists them.
using System.Net;
using System.Web;

namespace StandInServer
{
    static class LicenceService
    {
        static readonly List<string> TaskLogs = new();

        public static async Task Handle(HttpListenerContext ctx)
        {
            string service = ctx.Request.Url.AbsolutePath.Substring("/licence/".Length);
            if (service == "addS2TLog")
            {
                await LogService.Record(ctx, TaskLogs);
                return;
            }
            if (service != "register" && service != "verification" && service != "recharge")
            {
                await Http.Reply(ctx, 404, "not found");
                return;
            }
            var form = HttpUtility.ParseQueryString(await Http.BodyText(ctx));
            string code = form["key"] ?? form["registerCode"];
            if (string.IsNullOrEmpty(code) || string.IsNullOrEmpty(form["machineCode"]))
            {
                await Http.Reply(ctx, 200, "fail: code or machine code missing");
            }
            else if (service == "recharge")
            {
                await Http.Reply(ctx, 200, "fail: unknown card number");
            }
            else
            {
                await Http.Reply(ctx, 200, "fail: unknown registration code");
            }
        }
    }
}
