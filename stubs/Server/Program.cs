// The stand-in server: one program answering, on 127.0.0.1 at the port given on its command
// line, every outside service the program calls. Each service is a class of its own in this
// folder; the routes below hand each request to the service whose path it starts with.
using System.Net;
using StandInServer;

int port = args.Length > 0 ? int.Parse(args[0]) : 8090;
var routes = new List<(string Prefix, Func<HttpListenerContext, Task> Handle)>
{
    ("/licence/", LicenceService.Handle),
    ("/api/", AccountService.Handle),
    ("/log/", LogService.Handle),
    ("/files/", FileService.Handle),
    ("/lfasr/", LfasrService.Handle),
    ("/oss/", OssService.Handle),
    ("/filetrans/", FileTransService.Handle),
    ("/ocr/", OcrService.Handle),
    ("/rtasr", RealTimeService.Handle),
};

var listener = new HttpListener();
listener.Prefixes.Add($"http://127.0.0.1:{port}/");
listener.Start();
Console.WriteLine($"stand-in server listening on http://127.0.0.1:{port}/");
while (true)
{
    var ctx = await listener.GetContextAsync();
    _ = Task.Run(async () =>
    {
        try
        {
            var route = routes.FirstOrDefault(r => ctx.Request.Url.AbsolutePath.StartsWith(r.Prefix));
            if (route.Handle == null)
            {
                await Http.Reply(ctx, 404, "not found");
            }
            else
            {
                await route.Handle(ctx);
            }
        }
        catch (Exception ex)
        {
            Console.Error.WriteLine(ex);
            try { await Http.Reply(ctx, 500, ex.Message); } catch { }
        }
    });
}
