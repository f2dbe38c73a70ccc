// Stands in for the real-time recognition service (WebSocket at rtasrUrl). It checks the signed
// handshake (appid, ts, signa), collects the binary 16 kHz 16-bit mono PCM frames until the
// {"end": true} message, recognises them with pocketsphinx and sends one final result per
// utterance in the service's shape (cn.st with bg, ed, type and rt/ws/cw words), then closes.
using System.Net;
using System.Net.WebSockets;
using System.Text;
using System.Text.Json;

namespace StandInServer
{
    static class RealTimeService
    {
        public static async Task Handle(HttpListenerContext ctx)
        {
            if (!ctx.Request.IsWebSocketRequest)
            {
                await Http.Reply(ctx, 400, "websocket expected");
                return;
            }
            string refusal = CheckSignature(ctx.Request.QueryString);
            using var ws = (await ctx.AcceptWebSocketAsync(null)).WebSocket;
            string sid = "rta" + Guid.NewGuid().ToString("N").Substring(0, 16);
            if (refusal != null)
            {
                await SendJson(ws, new { action = "error", code = "10105", data = "", desc = refusal, sid });
                await ws.CloseAsync(WebSocketCloseStatus.PolicyViolation, refusal, CancellationToken.None);
                return;
            }
            await SendJson(ws, new { action = "started", code = "0", data = "", desc = "success", sid });

            using var pcm = new MemoryStream();
            using var text = new MemoryStream();
            var buffer = new byte[8192];
            while (true)
            {
                var r = await ws.ReceiveAsync(buffer, CancellationToken.None);
                if (r.MessageType == WebSocketMessageType.Close)
                {
                    return;
                }
                (r.MessageType == WebSocketMessageType.Binary ? pcm : text).Write(buffer, 0, r.Count);
                if (r.MessageType == WebSocketMessageType.Text && r.EndOfMessage)
                {
                    using var doc = JsonDocument.Parse(text.ToArray());
                    text.SetLength(0);
                    if (doc.RootElement.TryGetProperty("end", out var end) && end.ValueKind == JsonValueKind.True)
                    {
                        break;
                    }
                }
            }

            foreach (var u in pcm.Length > 0 ? Recognize(pcm.ToArray()) : new List<Utterance>())
            {
                var st = new
                {
                    bg = Ms(u.Start).ToString(),
                    ed = Ms(u.End).ToString(),
                    type = "0",
                    rt = new[]
                    {
                        new
                        {
                            // wb and we are 10 ms frames counted from the sentence's bg.
                            ws = u.Words.Select(w => new
                            {
                                cw = new[] { new { w = w.Text, wp = "n" } },
                                wb = (Ms(w.Start) - Ms(u.Start)) / 10,
                                we = (Ms(w.End) - Ms(u.Start)) / 10,
                            }),
                        },
                    },
                };
                string data = JsonSerializer.Serialize(new { cn = new { st }, seg_id = 0 });
                await SendJson(ws, new { action = "result", code = "0", data, desc = "success", sid });
            }
            await ws.CloseAsync(WebSocketCloseStatus.NormalClosure, "", CancellationToken.None);
        }

        /// <summary>
        /// The key is the account's and not known here, so the check is on what can be seen: an
        /// app id, a timestamp within five minutes, and a signa that is a Base64 HmacSHA1 (20 bytes).
        /// </summary>
        static string CheckSignature(System.Collections.Specialized.NameValueCollection q)
        {
            if (string.IsNullOrEmpty(q["appid"]))
            {
                return "illegal access|appid is empty";
            }
            if (!long.TryParse(q["ts"], out long ts) || Math.Abs(DateTimeOffset.UtcNow.ToUnixTimeSeconds() - ts) > 300)
            {
                return "illegal access|ts is missing or expired";
            }
            var sig = new byte[64];
            if (q["signa"] == null || !Convert.TryFromBase64String(q["signa"], sig, out int n) || n != 20)
            {
                return "illegal access|illegal signa";
            }
            return null;
        }

        static List<Utterance> Recognize(byte[] pcm)
        {
            string wav = Path.Combine(Path.GetTempPath(), "rtasr-" + Guid.NewGuid().ToString("N") + ".wav");
            try
            {
                using (var w = new BinaryWriter(File.Create(wav)))
                {
                    w.Write(Encoding.ASCII.GetBytes("RIFF"));
                    w.Write(36 + pcm.Length);
                    w.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
                    w.Write(16);
                    w.Write((short)1);
                    w.Write((short)1);
                    w.Write(16000);
                    w.Write(32000);
                    w.Write((short)2);
                    w.Write((short)16);
                    w.Write(Encoding.ASCII.GetBytes("data"));
                    w.Write(pcm.Length);
                    w.Write(pcm);
                }
                return Recognizer.Recognize(wav);
            }
            finally
            {
                File.Delete(wav);
            }
        }

        static long Ms(double seconds) => (long)Math.Round(seconds * 1000);

        static Task SendJson(WebSocket ws, object message)
        {
            return ws.SendAsync(JsonSerializer.SerializeToUtf8Bytes(message), WebSocketMessageType.Text, true, CancellationToken.None);
        }
    }
}
