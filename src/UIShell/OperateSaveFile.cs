using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using DazzleUI2.Demo;
using DazzleUI2.Demo.ifly.dto;
using DazzleUI2.Demo.Properties;
using DazzleUI2.Demo.util;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UIShell.WpfShellPlugin
{
    /// <summary>
    /// Local files: the program's log and the records 转写记录 lists, both beside the program, and
    /// the result files written beside each recording or image.
    /// </summary>
    public static class OperateSaveFile
    {
        private static readonly string LogPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "log.txt");

        /// <summary>
        /// One record per line, a VoiceFileInfo as JSON.
        /// </summary>
        private static readonly string RecordPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "records.txt");

        /// <summary>
        /// The pages write from their worker threads as well as from the UI thread.
        /// </summary>
        private static readonly object FileLock = new object();

        public static void saveLog(string line)
        {
            lock (FileLock)
            {
                File.AppendAllText(LogPath, line + Environment.NewLine, Encoding.UTF8);
            }
        }

        public static void saveLog(VoiceFileInfo vfi)
        {
            saveLog(vfi, null);
        }

        /// <summary>
        /// Keeps what the records page shows and the options; task ids and keys stay out.
        /// </summary>
        public static void saveLog(VoiceFileInfo vfi, S2TParam param)
        {
            VoiceFileInfo record = new VoiceFileInfo { Name = vfi.Name, Path = vfi.Path, type = vfi.type, Len = vfi.Len, Status = vfi.Status, operateTime = vfi.operateTime, s2TParam = param };
            string json = JsonConvert.SerializeObject(record, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });
            lock (FileLock)
            {
                File.AppendAllText(RecordPath, json + Environment.NewLine, Encoding.UTF8);
            }
        }

        /// <summary>
        /// The records saveLog(VoiceFileInfo…) wrote, oldest first; none before the first run.
        /// </summary>
        public static List<VoiceFileInfo> readLog()
        {
            lock (FileLock)
            {
                if (!File.Exists(RecordPath))
                {
                    return new List<VoiceFileInfo>();
                }
                return File.ReadAllLines(RecordPath, Encoding.UTF8).Where(l => l.Length > 0).Select(l => JsonConvert.DeserializeObject<VoiceFileInfo>(l)).ToList();
            }
        }

        /// <summary>
        /// Writes "&lt;path&gt;-文稿-转写结果.doc", one line per sentence, and "&lt;path&gt;-字幕.srt" in the
        /// 4-line blocks EditWindow.ReadDataResult reads. Null entries and empty text get no block,
        /// as EditWindow lists no line for them. Both job types (lfasrType) write the same files.
        /// </summary>
        public static void saveResult(string path, List<DataResult> drs, string lfasrType)
        {
            StringBuilder doc = new StringBuilder();
            StringBuilder srt = new StringBuilder();
            int index = 0;
            foreach (DataResult dr in drs.Where(d => d != null && !string.IsNullOrEmpty(d.Onebest)))
            {
                doc.AppendLine(dr.Onebest);
                srt.AppendLine((++index).ToString());
                srt.AppendLine(SrtTime(dr.Bg) + " --> " + SrtTime(dr.Ed));
                srt.AppendLine(dr.Onebest);
                srt.AppendLine();
            }
            File.WriteAllText(path + "-文稿-转写结果.doc", doc.ToString(), Encoding.UTF8);
            File.WriteAllText(path + "-字幕.srt", srt.ToString(), Encoding.UTF8);
        }

        public static void saveResult(string data, VoiceFileInfo vfi, bool isRegistered)
        {
            saveResult(vfi.Path, ToDataResults(data, vfi, isRegistered, seg => (string)seg["onebest"]), vfi.LfasrType);
        }

        /// <summary>
        /// Rebuilds each line from its words: modal words (wp "s") are dropped unless kept, and
        /// words are spaced when segmentation was asked for. A segment without words keeps its
        /// onebest.
        /// </summary>
        public static void saveResult20(string data, VoiceFileInfo vfi)
        {
            S2TParam p = vfi.s2TParam;
            saveResult(vfi.Path, ToDataResults(data, vfi, Settings.Default.isRegistered, seg => seg["wordsResultList"] == null ? (string)seg["onebest"]
                : string.Join(p.HasParticiple ? " " : "", seg["wordsResultList"].ToObject<List<Participle>>()
                    .Where(w => !string.IsNullOrEmpty(w.wordsName) && (p.RetentiveModalWords || w.wp != "s")).Select(w => w.wordsName))), vfi.LfasrType);
        }

        /// <summary>
        /// Reads the service's reply, a JSON list of segments with bg and ed in milliseconds.
        /// Unregistered, only segments starting in the first 5 minutes are kept, followed by the
        /// trial line at the recording's end or at 5 minutes, whichever is first.
        /// </summary>
        private static List<DataResult> ToDataResults(string data, VoiceFileInfo vfi, bool isRegistered, Func<JToken, string> text)
        {
            List<DataResult> drs = JArray.Parse(data).Select(seg => new DataResult { Bg = (int)seg["bg"], Ed = (int)seg["ed"], Onebest = text(seg) }).ToList();
            if (!isRegistered)
            {
                int trial = (int)TimeSpan.FromMinutes(5).TotalMilliseconds;
                int end = Math.Min((int)vfi.Len.TotalMilliseconds, trial);
                drs = drs.Where(d => d.Bg < trial).ToList();
                drs.Add(new DataResult { Bg = end, Ed = end, Onebest = "-----------未注册版为您试转前5分钟---------" });
            }
            return drs;
        }

        /// <summary>
        /// 62500 ms gives "00:01:02,500".
        /// </summary>
        private static string SrtTime(int ms)
        {
            TimeSpan t = TimeSpan.FromMilliseconds(ms);
            return string.Format("{0:00}:{1:00}:{2:00},{3:000}", (int)t.TotalHours, t.Minutes, t.Seconds, t.Milliseconds);
        }

        public static void save2File(string path, string text)
        {
            File.WriteAllText(path + "-文稿-识别结果.doc", text, Encoding.UTF8);
        }

        /// <summary>
        /// Starts the appended text on a new line.
        /// </summary>
        public static void append2File(string path, string text)
        {
            File.AppendAllText(path + "-文稿-识别结果.doc", Environment.NewLine + text, Encoding.UTF8);
        }
    }
}
