// Replaces the file-transcription service (RPC API: Action=SubmitTask with a Task JSON holding
// appkey and file_link, Action=GetTaskResult with TaskId; signed with the access key as
// Base64(HMAC-SHA1(secret + "&", VERB&%2F&encoded sorted query))). A task fetches its file_link,
// recognises it with pocketsphinx and answers each utterance as a sentence with its times in
// milliseconds; a Task "duration" (seconds) keeps only what begins before it.
using System.Collections.Concurrent;
using System.Net;
using System.Text.Json;

namespace StandInServer
{
    static class FileTransService
    {
        static readonly ConcurrentDictionary<string, Task<(string Status, object[] Sentences)>> Tasks = new();
        static readonly HttpClient Client = new();

        public static async Task Handle(HttpListenerContext ctx)
        {
            var q = ctx.Request.QueryString;
            string query = string.Join("&", q.AllKeys.Where(k => k != "Signature").OrderBy(k => k, StringComparer.Ordinal)
                .Select(k => Uri.EscapeDataString(k) + "=" + Uri.EscapeDataString(q[k])));
            string signature = OssService.Sign(OssService.KeySecret + "&", ctx.Request.HttpMethod + "&%2F&" + Uri.EscapeDataString(query));
            // Only AccessKeyId and Signature are checked here; Timestamp and SignatureNonce go
            // unchecked, unlike the real service, which refuses expired timestamps and reused
            // nonces.
            if (q["AccessKeyId"] != OssService.KeyId || q["Signature"] != signature)
            {
                await Answer(ctx, 400, new { Code = "SignatureDoesNotMatch", Message = "Specified signature is not matched with our calculation." });
                return;
            }
            if (q["Action"] == "SubmitTask")
            {
                var task = JsonDocument.Parse(q["Task"] ?? "{}").RootElement;
                if (!task.TryGetProperty("appkey", out var appkey) || appkey.GetString() == "" || !task.TryGetProperty("file_link", out var link))
                {
                    await Answer(ctx, 200, new { StatusText = "REQUEST_INVALID_TASK_VALUE" });
                    return;
                }
                string id = Guid.NewGuid().ToString("N");
                double seconds = task.TryGetProperty("duration", out var d) ? d.GetDouble() : double.MaxValue;
                Tasks[id] = Task.Run(() => Transcribe(link.GetString(), seconds));
                await Answer(ctx, 200, new { TaskId = id, StatusText = "SUCCESS" });
            }
            else if (q["Action"] == "GetTaskResult" && Tasks.TryGetValue(q["TaskId"] ?? "", out var running))
            {
                var (status, sentences) = running.IsCompleted ? running.Result : ("RUNNING", null);
                await Answer(ctx, 200, new { TaskId = q["TaskId"], StatusText = status, Result = new { Sentences = sentences } });
            }
            else
            {
                await Answer(ctx, 200, new { StatusText = q["Action"] == "GetTaskResult" ? "REQUEST_INVALID_TASK_ID" : "REQUEST_INVALID_ACTION" });
            }
        }

        static async Task<(string, object[])> Transcribe(string link, double seconds)
        {
            string file = Path.Combine(Path.GetTempPath(), "standin-" + Guid.NewGuid().ToString("N"));
            try
            {
                await File.WriteAllBytesAsync(file, await Client.GetByteArrayAsync(link));
                var sentences = Recognizer.Recognize(file).Where(u => u.Start < seconds)
                    .Select(u => (object)new { BeginTime = (int)(u.Start * 1000), EndTime = (int)(Math.Min(u.End, seconds) * 1000), u.Text, ChannelId = 0 })
                    .ToArray();
                return (sentences.Length > 0 ? "SUCCESS" : "SUCCESS_WITH_NO_VALID_FRAGMENT", sentences);
            }
            catch (HttpRequestException)
            {
                return ("FILE_DOWNLOAD_FAILED", null);
            }
            catch (InvalidOperationException)
            {
                return ("FILE_CHECK_FAILED", null);
            }
            finally
            {
                File.Delete(file);
            }
        }

        static Task Answer(HttpListenerContext ctx, int status, object reply)
        {
            return Http.Reply(ctx, status, JsonSerializer.Serialize(reply), "application/json; charset=utf-8");
        }
    }
}
