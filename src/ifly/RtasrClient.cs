/*
 * Streams raw audio to a real-time transcription service over a WebSocket and raises
 * ResultReceived for each result. Connect must be called first, and End disposes the socket, so
 * one client serves one session. A background receive loop shares the socket and the error field
 * with callers: once the service reports an error, the next Send or End throws it.
 */
using DazzleUI2.Demo.Model;
using DazzleUI2.Demo.Properties;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Linq;
using System.Net.WebSockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace DazzleUI2.Demo.ifly
{
    /// <summary>
    /// 实时语音转写：把 16k 16位单声道 PCM 音频经 WebSocket 送到实时转写服务（rtasrUrl），
    /// 每个结果解析成 Cn 交给 ResultReceived。
    /// </summary>
    class RtasrClient
    {
        /// <summary>每帧1280字节，即40毫秒音频</summary>
        private const int FrameSize = 1280;

        /// <summary>
        /// 收到一个结果时触发（在接收线程上），Cn.result 为其中各词连起来的文字
        /// </summary>
        public event Action<Cn> ResultReceived;

        private ClientWebSocket ws;
        private Task receiveTask;
        private string error;

        /// <summary>
        /// 用设置中的标准版账号（appid_standard、secret_key_standard）签名并连接
        /// </summary>
        public void Connect()
        {
            string appid = Settings.Default.appid_standard;
            // Whole seconds since the Unix epoch in UTC; this one ts goes both into the URL and
            // into the signature, so the two always match.
            string ts = ((long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds).ToString();
            string url = string.Format("{0}?appid={1}&ts={2}&signa={3}", Settings.Default.rtasrUrl,
                Uri.EscapeDataString(appid), ts, Uri.EscapeDataString(Signa(appid, ts, Settings.Default.secret_key_standard)));
            ws = new ClientWebSocket();
            // Blocks until the handshake completes; the receive loop starts only after this, so
            // ResultReceived can fire from then on.
            ws.ConnectAsync(new Uri(url), CancellationToken.None).Wait();
            receiveTask = Task.Run(Receive);
        }

        /// <summary>
        /// signa = Base64(HmacSHA1(MD5(appid + ts) 的小写十六进制, apiKey))
        /// </summary>
        private static string Signa(string appid, string ts, string apiKey)
        {
            using (MD5 md5 = MD5.Create())
            using (HMACSHA1 hmac = new HMACSHA1(Encoding.UTF8.GetBytes(apiKey)))
            {
                string baseString = string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(appid + ts)).Select(b => b.ToString("x2")));
                return Convert.ToBase64String(hmac.ComputeHash(Encoding.UTF8.GetBytes(baseString)));
            }
        }

        /// <summary>
        /// 送出一段音频，按1280字节分帧
        /// </summary>
        public void Send(byte[] buffer, int count)
        {
            // The lock keeps frames from concurrent Send calls, and the end marker sent by End,
            // from interleaving on the socket.
            lock (this)
            {
                if (error != null)
                {
                    throw new InvalidOperationException(error);
                }
                // Each frame is its own binary message: a count of 3000 gives frames of 1280, 1280
                // and 440 bytes, and a count of 0 sends nothing.
                for (int i = 0; i < count; i += FrameSize)
                {
                    ws.SendAsync(new ArraySegment<byte>(buffer, i, Math.Min(FrameSize, count - i)), WebSocketMessageType.Binary, true, CancellationToken.None).Wait();
                }
            }
        }

        /// <summary>
        /// 发送结束标识，等服务送完最后的结果并关闭连接；服务报错时抛出其错误
        /// </summary>
        public void End()
        {
            try
            {
                lock (this)
                {
                    // The marker is sent only on an open socket, so End after the server has
                    // already closed still waits and disposes.
                    if (ws.State == WebSocketState.Open)
                    {
                        ws.SendAsync(new ArraySegment<byte>(Encoding.UTF8.GetBytes("{\"end\": true}")), WebSocketMessageType.Text, true, CancellationToken.None).Wait();
                    }
                }
                // Returns once the server closes the connection after its last result; an
                // exception thrown inside the receive loop surfaces here, wrapped by Wait.
                receiveTask.Wait();
            }
            finally
            {
                ws.Dispose();
            }
            if (error != null)
            {
                throw new InvalidOperationException(error);
            }
        }

        private async Task Receive()
        {
            byte[] buffer = new byte[8192];
            MemoryStream message = new MemoryStream();
            while (true)
            {
                WebSocketReceiveResult r = await ws.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None);
                if (r.MessageType == WebSocketMessageType.Close)
                {
                    await ws.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, "", CancellationToken.None);
                    return;
                }
                message.Write(buffer, 0, r.Count);
                if (!r.EndOfMessage)
                {
                    continue;
                }
                // Only complete messages are parsed: fragments collect in message until
                // EndOfMessage, then the stream is emptied for the next one.
                JObject json = JObject.Parse(Encoding.UTF8.GetString(message.ToArray()));
                message.SetLength(0);
                string action = (string)json["action"];
                if (action == "error")
                {
                    error = string.Format("{0} {1}", json["code"], json["desc"]);
                }
                else if (action == "result")
                {
                    // The data field is itself a JSON string, so it is parsed a second time before
                    // cn is read.
                    Cn cn = JObject.Parse((string)json["data"])["cn"].ToObject<Cn>();
                    // Every cw.w of every word in every rt is joined with no separator, e.g. "Hel"
                    // and "lo" give "Hello".
                    cn.result = string.Concat(cn.st.rt.SelectMany(rt => rt.ws).SelectMany(w => w.cw).Select(cw => cw.w));
                    ResultReceived?.Invoke(cn);
                }
            }
        }
    }
}
