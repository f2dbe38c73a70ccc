using System;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using DazzleUI2.Demo.ifly.ocr.model;
using DazzleUI2.Demo.Properties;
using Newtonsoft.Json.Linq;

namespace DazzleUI2.Demo.ifly.ocr
{
    public static class IFlyOcrUtil
    {
        /// <summary>
        /// Posts the image, base64 in the form field image, to one of the OCR services. The headers
        /// carry the app id, the current UTC seconds, the parameters as base64 JSON and the
        /// checksum MD5(apiKey + curTime + param) in lower-case hex.
        /// </summary>
        internal static string post(string url, string imagePath)
        {
            string curTime = DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString();
            string param = Convert.ToBase64String(Encoding.UTF8.GetBytes("{\"language\":\"cn|en\",\"location\":\"false\"}"));
            string checkSum;
            using (MD5 md5 = MD5.Create())
            {
                checkSum = string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(Settings.Default.ocr_api_key + curTime + param)).Select(b => b.ToString("x2")));
            }
            using (WebClient client = new WebClient())
            {
                client.Headers.Add("X-Appid", Settings.Default.ocr_appid);
                client.Headers.Add("X-CurTime", curTime);
                client.Headers.Add("X-Param", param);
                client.Headers.Add("X-CheckSum", checkSum);
                NameValueCollection form = new NameValueCollection();
                form.Add("image", Convert.ToBase64String(File.ReadAllBytes(imagePath)));
                return Encoding.UTF8.GetString(client.UploadValues(url, form));
            }
        }

        /// <summary>
        /// Reads a reply: code "0" gives its blocks, and dataStr holds one line of text per line,
        /// in the order the service gives them. Any other code throws with the reply's desc.
        /// </summary>
        public static Data parse(string reply)
        {
            JObject jo = JObject.Parse(reply);
            if ((string)jo["code"] != "0")
            {
                throw new Exception((string)jo["desc"]);
            }
            Data data = jo["data"].ToObject<Data>();
            StringBuilder sb = new StringBuilder();
            foreach (Block block in data.block)
            {
                foreach (Line line in block.line)
                {
                    string text = string.Empty;
                    foreach (Word word in line.word)
                    {
                        // English words are spaced; Chinese characters are not.
                        if (text.Length > 0 && word.content.Length > 0 && text[text.Length - 1] < 0x2E80 && word.content[0] < 0x2E80)
                        {
                            text += " ";
                        }
                        text += word.content;
                    }
                    sb.AppendLine(text);
                }
            }
            data.dataStr = sb.ToString();
            return data;
        }
    }
}
