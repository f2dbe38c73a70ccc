// Replaces the long-audio transcription service (its web API at /lfasr): /prepare opens a task,
// /upload takes its slices, /merge joins them into the task's audio, which is kept, and recognises
// it with Debian's pocketsphinx; /getProgress answers the status (9 when done) and /getResult the
// segments. Every call is checked against signa = Base64(HmacSHA1(MD5(app_id + ts), secret key)).
using System.Collections.Concurrent;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.RegularExpressions;
using System.Web;

namespace StandInServer
{
    static class LfasrService
    {
        // The accounts the stand-in knows: the defaults of the program's appid_standard and
        // secret_key_standard, and of appid_phone and secret_key_phone.
        static readonly Dictionary<string, string> Keys = new() { ["123"] = "123456", ["123456"] = "123" };

        // Words the answer marks as modal (wp "s"), which the program may leave out.
        static readonly HashSet<string> ModalWords = new() { "ah", "eh", "er", "hmm", "oh", "uh", "um" };

        class LfasrTask
        {
            public string AppId, Audio, Failed, Result;
            public Dictionary<string, string> Options;
            public int SliceNum, FileLen, Status;
            public SortedDictionary<string, byte[]> Slices = new(StringComparer.Ordinal);
        }

        static readonly ConcurrentDictionary<string, LfasrTask> Tasks = new();

        public static async Task Handle(HttpListenerContext ctx)
        {
            byte[] body = await Http.Body(ctx);
            string type = ctx.Request.ContentType ?? "";
            var form = type.StartsWith("multipart/form-data") ? Multipart(type, body) : Form(body);
            string appId = form.GetValueOrDefault("app_id") ?? "";
            if (!Keys.TryGetValue(appId, out string key) || Signa(appId + form.GetValueOrDefault("ts"), key) != form.GetValueOrDefault("signa"))
            {
                await Answer(ctx, 10105, "illegal access: wrong app_id or signa", null);
                return;
            }
            string action = ctx.Request.Url.AbsolutePath.Substring("/lfasr".Length);
            if (action == "/prepare")
            {
                string id = Guid.NewGuid().ToString("N");
                Tasks[id] = new LfasrTask
                {
                    AppId = appId,
                    Options = form,
                    SliceNum = int.Parse(form["slice_num"]),
                    FileLen = int.Parse(form["file_len"]),
                    Audio = Path.Combine(Path.GetTempPath(), "standin-lfasr-" + id + Path.GetExtension(form["file_name"])),
                };
                await Answer(ctx, 0, null, id);
                return;
            }
            if (!Tasks.TryGetValue(form.GetValueOrDefault("task_id") ?? "", out LfasrTask task) || task.AppId != appId)
            {
                await Answer(ctx, 26605, "task not found", null);
                return;
            }
            switch (action)
            {
                case "/upload":
                    task.Slices[form["slice_id"]] = Encoding.Latin1.GetBytes(form["content"]);
                    await Answer(ctx, 0, null, null);
                    break;
                case "/merge":
                    byte[] audio = task.Slices.Values.SelectMany(b => b).ToArray();
                    if (task.Slices.Count != task.SliceNum || audio.Length != task.FileLen)
                    {
                        await Answer(ctx, 26604, $"{task.Slices.Count} slices of {audio.Length} bytes, not {task.SliceNum} of {task.FileLen}", null);
                        return;
                    }
                    File.WriteAllBytes(task.Audio, audio);
                    task.Status = 2;
                    _ = Task.Run(() => Transcribe(task));
                    await Answer(ctx, 0, null, null);
                    break;
                case "/getProgress":
                    if (task.Failed != null)
                    {
                        await Answer(ctx, 26601, task.Failed, null);
                        return;
                    }
                    await Answer(ctx, 0, null, JsonSerializer.Serialize(new { desc = task.Status == 9 ? "done" : "transcribing", status = task.Status }));
                    break;
                case "/getResult":
                    await (task.Status == 9 ? Answer(ctx, 0, null, task.Result) : Answer(ctx, 26602, "task not finished", null));
                    break;
                default:
                    await Http.Reply(ctx, 404, "not found");
                    break;
            }
        }

        /// <summary>
        /// One segment per utterance, times in milliseconds. With has_participle its words follow,
        /// their times in 10 ms frames from the segment's start; with has_seperate speakers are
        /// numbered from 1, else speaker is "0". Audio that cannot be recognised fails the task.
        /// </summary>
        static void Transcribe(LfasrTask task)
        {
            try
            {
                var utterances = Recognizer.Recognize(task.Audio);
                string[] speakers = task.Options.GetValueOrDefault("has_seperate") == "true" ? Speakers(task.Audio, utterances) : null;
                bool words = task.Options.GetValueOrDefault("has_participle") == "true";
                task.Result = JsonSerializer.Serialize(utterances.Select((u, i) => new
                {
                    bg = Ms(u.Start),
                    ed = Ms(u.End),
                    onebest = u.Text,
                    speaker = speakers?[i] ?? "0",
                    wordsResultList = !words ? null : u.Words.Select(w => new
                    {
                        wc = "1.0000",
                        wordBg = ((int)Math.Round((w.Start - u.Start) * 100)).ToString(),
                        wordEd = ((int)Math.Round((w.End - u.Start) * 100)).ToString(),
                        wordsName = w.Text,
                        wp = ModalWords.Contains(w.Text) ? "s" : "n",
                    }),
                }), new JsonSerializerOptions { DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull, Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping });
                task.Status = 9;
            }
            catch (Exception ex)
            {
                task.Failed = ex.Message.Trim();
            }
        }

        static string Ms(double seconds) => ((int)Math.Round(seconds * 1000)).ToString();

        /// <summary>
        /// Tells speakers apart by voice pitch: utterances are split at the widest gap (over 20%)
        /// between their sorted pitches, and the group of the first utterance is speaker "1".
        /// </summary>
        static string[] Speakers(string audio, List<Utterance> utterances)
        {
            string raw = Path.Combine(Path.GetTempPath(), "standin-" + Guid.NewGuid().ToString("N") + ".raw");
            short[] pcm;
            try
            {
                Recognizer.Run("ffmpeg", $"-loglevel error -y -i \"{audio}\" -ar 16000 -ac 1 -f s16le \"{raw}\"");
                byte[] bytes = File.ReadAllBytes(raw);
                pcm = new short[bytes.Length / 2];
                Buffer.BlockCopy(bytes, 0, pcm, 0, pcm.Length * 2);
            }
            finally
            {
                File.Delete(raw);
            }
            double[] pitch = utterances.Select(u => Pitch(pcm, (int)(u.Start * 16000), (int)(u.End * 16000))).ToArray();
            double[] sorted = pitch.OrderBy(p => p).ToArray();
            double cut = double.MaxValue, widest = 1.2;
            for (int i = 1; i < sorted.Length; i++)
            {
                if (sorted[i] > widest * sorted[i - 1])
                {
                    widest = sorted[i] / sorted[i - 1];
                    cut = sorted[i];
                }
            }
            return pitch.Select(p => (p >= cut) == (pitch[0] >= cut) ? "1" : "2").ToArray();
        }

        /// <summary>
        /// Median pitch in Hz of the voiced 40 ms frames between two samples: the lag of highest
        /// autocorrelation between 80 and 400 Hz, where it holds at least half the frame's energy.
        /// </summary>
        static double Pitch(short[] pcm, int from, int to)
        {
            var found = new List<double>();
            for (int s = from; s + 640 <= Math.Min(to, pcm.Length); s += 320)
            {
                double energy = 0, best = 0;
                int bestLag = 0;
                for (int i = 0; i < 640; i++)
                {
                    energy += (double)pcm[s + i] * pcm[s + i];
                }
                for (int lag = 40; lag <= 200; lag++)
                {
                    double r = 0;
                    for (int i = 0; i + lag < 640; i++)
                    {
                        r += (double)pcm[s + i] * pcm[s + i + lag];
                    }
                    if (r > best)
                    {
                        best = r;
                        bestLag = lag;
                    }
                }
                if (energy > 0 && best > 0.5 * energy)
                {
                    found.Add(16000.0 / bestLag);
                }
            }
            return found.Count == 0 ? 1 : found.OrderBy(f => f).ElementAt(found.Count / 2);
        }

        static string Signa(string text, string key)
        {
            string md5 = Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(text)));
            return Convert.ToBase64String(HMACSHA1.HashData(Encoding.UTF8.GetBytes(key), Encoding.UTF8.GetBytes(md5)));
        }

        static Dictionary<string, string> Form(byte[] body)
        {
            var q = HttpUtility.ParseQueryString(Encoding.UTF8.GetString(body));
            return q.AllKeys.Where(k => k != null).ToDictionary(k => k, k => q[k]);
        }

        /// <summary>
        /// The fields of a multipart form, each as Latin-1 text, so a file keeps its bytes.
        /// </summary>
        static Dictionary<string, string> Multipart(string contentType, byte[] body)
        {
            string boundary = "--" + contentType.Split("boundary=")[1].Trim('"');
            var form = new Dictionary<string, string>();
            foreach (string part in Encoding.Latin1.GetString(body).Split(boundary))
            {
                int head = part.IndexOf("\r\n\r\n");
                var name = Regex.Match(head < 0 ? "" : part.Substring(0, head), "name=\"?([^\";\r]+)");
                if (name.Success)
                {
                    form[name.Groups[1].Value] = part.Substring(head + 4, part.Length - head - 6);
                }
            }
            return form;
        }

        static Task Answer(HttpListenerContext ctx, int errNo, string failed, string data)
        {
            string body = JsonSerializer.Serialize(new { ok = errNo == 0 ? 0 : -1, err_no = errNo, failed, data });
            return Http.Reply(ctx, 200, body, "application/json; charset=utf-8");
        }
    }
}
