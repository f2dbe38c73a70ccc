using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using DazzleUI2.Demo.ifly.dto;
using DazzleUI2.Demo.Properties;
using DazzleUI2.Demo.result;
using DazzleUI2.Demo.util;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace DazzleUI2.Demo.ifly
{
    /// <summary>
    /// Client of the long-audio transcription web API at Settings.lfasrUrl: prepare creates a task,
    /// upload sends the audio in slices, merge starts the transcription, getProgress and getResult
    /// ask for it. Every call is a signed form.
    /// </summary>
    public static class LfasrSDKUtil
    {
        /// <summary>
        /// Size of one uploaded slice: 10 MB.
        /// </summary>
        private const int SliceSize = 10 * 1024 * 1024;

        private static readonly HttpClient client = new HttpClient();

        /// <summary>
        /// Sends vfi.tempPath with the account chosen by jszx_type ("phone" or else standard). The
        /// options ask for speaker separation, hot words, and the word list (wordsResultList) when
        /// segmentation is on or modal words are to be dropped. Any refusal or failed call
        /// returns false.
        /// </summary>
        public static bool SendS2T(VoiceFileInfo vfi, S2TParam param)
        {
            bool phone = "phone".Equals(Settings.Default.jszx_type);
            vfi.appid = phone ? Settings.Default.appid_phone : Settings.Default.appid_standard;
            vfi.secret_key = phone ? Settings.Default.secret_key_phone : Settings.Default.secret_key_standard;
            vfi.s2TParam = param;
            try
            {
                byte[] audio = File.ReadAllBytes(vfi.tempPath);
                int sliceNum = (audio.Length + SliceSize - 1) / SliceSize;
                Dictionary<string, string> form = Signed(vfi, null);
                form.Add("file_len", audio.Length.ToString());
                form.Add("file_name", Path.GetFileName(vfi.tempPath));
                form.Add("slice_num", sliceNum.ToString());
                if (param != null)
                {
                    form.Add("has_participle", (param.HasParticiple || !param.RetentiveModalWords) ? "true" : "false");
                    form.Add("has_seperate", param.DistinguishSpeaker ? "true" : "false");
                    if (!string.IsNullOrWhiteSpace(param.Keywords))
                    {
                        form.Add("hotWord", param.Keywords);
                    }
                }
                string taskId = Data("/prepare", new FormUrlEncodedContent(form));
                for (int i = 0; i < sliceNum; i++)
                {
                    MultipartFormDataContent content = new MultipartFormDataContent();
                    foreach (KeyValuePair<string, string> kv in Signed(vfi, taskId))
                    {
                        content.Add(new StringContent(kv.Value), kv.Key);
                    }
                    content.Add(new StringContent(SliceId(i)), "slice_id");
                    content.Add(new ByteArrayContent(audio, i * SliceSize, Math.Min(SliceSize, audio.Length - i * SliceSize)), "content", form["file_name"]);
                    Data("/upload", content);
                }
                Data("/merge", new FormUrlEncodedContent(Signed(vfi, taskId)));
                vfi.Taskid = taskId;
                return true;
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                return false;
            }
        }

        /// <summary>
        /// Asks once for the progress of vfi.Taskid: "progressing..." until its status is 9,
        /// "fail(err_no) reason" when the service refuses or the task failed, and then, with
        /// withResult, the segments (a JSON list), or without it the progress text. "" when no
        /// answer came.
        /// </summary>
        public static string GetS2TResult(VoiceFileInfo vfi, bool withResult)
        {
            try
            {
                LfasrResponse progress = Post("/getProgress", new FormUrlEncodedContent(Signed(vfi, vfi.Taskid)));
                if (progress.ok != 0)
                {
                    return Fail(progress);
                }
                if ((int)JObject.Parse(progress.data)["status"] != 9)
                {
                    return "progressing...";
                }
                if (!withResult)
                {
                    return progress.data;
                }
                LfasrResponse result = Post("/getResult", new FormUrlEncodedContent(Signed(vfi, vfi.Taskid)));
                return result.ok != 0 ? Fail(result) : result.data;
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                return "";
            }
        }

        private static string Fail(LfasrResponse r)
        {
            return string.Format("fail({0}) {1}", r.err_no, r.failed);
        }

        /// <summary>
        /// The fields every call carries: app_id, ts (UTC seconds), signa =
        /// Base64(HmacSHA1(MD5(app_id + ts) as lower-case hex, secret key)), and task_id once there
        /// is one.
        /// </summary>
        private static Dictionary<string, string> Signed(VoiceFileInfo vfi, string taskId)
        {
            string ts = DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString();
            string md5;
            using (MD5 m = MD5.Create())
            {
                md5 = string.Concat(m.ComputeHash(Encoding.UTF8.GetBytes(vfi.appid + ts)).Select(b => b.ToString("x2")));
            }
            string signa;
            using (HMACSHA1 h = new HMACSHA1(Encoding.UTF8.GetBytes(vfi.secret_key)))
            {
                signa = Convert.ToBase64String(h.ComputeHash(Encoding.UTF8.GetBytes(md5)));
            }
            Dictionary<string, string> form = new Dictionary<string, string> { { "app_id", vfi.appid }, { "signa", signa }, { "ts", ts } };
            if (taskId != null)
            {
                form.Add("task_id", taskId);
            }
            return form;
        }

        /// <summary>
        /// Slices are named in order "aaaaaaaaaa", "aaaaaaaaab", ...: slice 27 is "aaaaaaaabb".
        /// </summary>
        private static string SliceId(int index)
        {
            char[] id = "aaaaaaaaaa".ToCharArray();
            for (int p = id.Length - 1; index > 0; p--, index /= 26)
            {
                id[p] = (char)('a' + index % 26);
            }
            return new string(id);
        }

        private static LfasrResponse Post(string path, HttpContent content)
        {
            string reply = client.PostAsync(Settings.Default.lfasrUrl + path, content).Result.Content.ReadAsStringAsync().Result;
            return JsonConvert.DeserializeObject<LfasrResponse>(reply);
        }

        /// <summary>
        /// Posts and gives the reply's data; a refusal throws with its reason.
        /// </summary>
        private static string Data(string path, HttpContent content)
        {
            LfasrResponse r = Post(path, content);
            if (r.ok != 0)
            {
                throw new Exception(Fail(r));
            }
            return r.data;
        }
    }
}
