using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using DazzleUI2.Demo.Properties;
using DazzleUI2.Demo.util;
using Newtonsoft.Json.Linq;

namespace Aliyun.OSS.Samples
{
    /// <summary>
    /// Object storage (REST, "OSS keyId:signature" requests and presigned URLs) and file
    /// transcription (RPC actions SubmitTask and GetTaskResult) spoken over plain HTTP, both signed
    /// with HMAC-SHA1 of the access key in the settings.
    /// </summary>
    public static class PutObjectSample
    {
        static readonly HttpClient client = new HttpClient();

        public static string PutObjectWithHeader(string filePath)
        {
            // Every upload gets a new key, since the segment files reuse the same few names.
            string key = Guid.NewGuid().ToString("N") + Path.GetExtension(filePath);
            SendOss(HttpMethod.Put, key, File.ReadAllBytes(filePath));
            return key;
        }

        public static Uri PresignedUri(string key)
        {
            // A day, long enough for a queued task to fetch the object.
            string expires = DateTimeOffset.UtcNow.AddDays(1).ToUnixTimeSeconds().ToString();
            string signature = Sign(Settings.Default.accessKeySecret, "GET\n\n\n" + expires + "\n/" + Settings.Default.ossBucket + "/" + key);
            return new Uri(OssUrl(key) + "?OSSAccessKeyId=" + Uri.EscapeDataString(Settings.Default.accessKeyId)
                + "&Expires=" + expires + "&Signature=" + Uri.EscapeDataString(signature));
        }

        /// <summary>
        /// Sends one object request signed in its Authorization header; the body, if any, goes
        /// with its Content-MD5.
        /// </summary>
        internal static void SendOss(HttpMethod method, string key, byte[] body)
        {
            var request = new HttpRequestMessage(method, OssUrl(key));
            string md5 = "", type = "", date = DateTime.UtcNow.ToString("r");
            if (body != null)
            {
                md5 = Convert.ToBase64String(MD5.Create().ComputeHash(body));
                type = "application/octet-stream";
                request.Content = new ByteArrayContent(body);
                request.Content.Headers.TryAddWithoutValidation("Content-MD5", md5);
                request.Content.Headers.TryAddWithoutValidation("Content-Type", type);
            }
            string signature = Sign(Settings.Default.accessKeySecret, string.Join("\n", method.Method, md5, type, date, "/" + Settings.Default.ossBucket + "/" + key));
            request.Headers.TryAddWithoutValidation("Date", date);
            request.Headers.TryAddWithoutValidation("Authorization", "OSS " + Settings.Default.accessKeyId + ":" + signature);
            client.SendAsync(request).Result.EnsureSuccessStatusCode();
        }

        static string OssUrl(string key)
        {
            // A domain endpoint is addressed with the bucket as its first label, an IP address
            // with the bucket as the first part of the path.
            var endpoint = new Uri(Settings.Default.ossEndpoint);
            string path = endpoint.AbsolutePath.TrimEnd('/') + "/";
            return endpoint.HostNameType == UriHostNameType.Dns
                ? endpoint.Scheme + "://" + Settings.Default.ossBucket + "." + endpoint.Authority + path + key
                : endpoint.Scheme + "://" + endpoint.Authority + path + Settings.Default.ossBucket + "/" + key;
        }

        static string Sign(string secret, string text)
        {
            using (var hmac = new HMACSHA1(Encoding.UTF8.GetBytes(secret)))
            {
                return Convert.ToBase64String(hmac.ComputeHash(Encoding.UTF8.GetBytes(text)));
            }
        }

        public static string sendFile(string appKey, string url)
        {
            return Submit(new JObject { ["appkey"] = appKey, ["file_link"] = url, ["version"] = "4.0" });
        }

        public static List<DataResult> getResult(string taskId)
        {
            // The task runs on the service; it is asked again every five seconds until it ends.
            while (true)
            {
                JObject reply = CallFiletrans(HttpMethod.Get, "GetTaskResult", "TaskId", taskId);
                string status = (string)reply["StatusText"];
                if (status != "RUNNING" && status != "QUEUEING")
                {
                    return (reply["Result"]?["Sentences"] ?? new JArray()).OrderBy(s => (int)s["BeginTime"])
                        .Select(s => new DataResult { Bg = (int)s["BeginTime"], Ed = (int)s["EndTime"], Onebest = (string)s["Text"] }).ToList();
                }
                Thread.Sleep(5000);
            }
        }

        public static string sendFileDorbeMex(string appKey, string url, int seconds)
        {
            // The general models are named by appkey like the others and are told the length in
            // seconds, of which the service transcribes no more.
            return Submit(new JObject { ["appkey"] = appKey, ["file_link"] = url, ["version"] = "4.0", ["duration"] = seconds });
        }

        public static List<DataResult> getResultDorbeMex(string taskId)
        {
            return getResult(taskId);
        }

        static string Submit(JObject task)
        {
            return (string)CallFiletrans(HttpMethod.Post, "SubmitTask", "Task", task.ToString(Newtonsoft.Json.Formatting.None))["TaskId"];
        }

        /// <summary>
        /// Calls one action with the common parameters, signed over the sorted, percent-encoded
        /// query; a refusal or a StatusText other than success, running or queueing throws.
        /// </summary>
        static JObject CallFiletrans(HttpMethod method, string action, string name, string value)
        {
            var parameters = new SortedDictionary<string, string>(StringComparer.Ordinal)
            {
                ["AccessKeyId"] = Settings.Default.accessKeyId,
                ["Action"] = action,
                ["Format"] = "JSON",
                ["RegionId"] = "cn-shanghai",
                ["SignatureMethod"] = "HMAC-SHA1",
                ["SignatureNonce"] = Guid.NewGuid().ToString(),
                ["SignatureVersion"] = "1.0",
                ["Timestamp"] = DateTime.UtcNow.ToString("yyyy-MM-dd'T'HH:mm:ss'Z'", CultureInfo.InvariantCulture),
                ["Version"] = "2018-08-17",
                [name] = value,
            };
            string query = string.Join("&", parameters.Select(p => Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(p.Value)));
            string signature = Sign(Settings.Default.accessKeySecret + "&", method.Method + "&%2F&" + Uri.EscapeDataString(query));
            var response = client.SendAsync(new HttpRequestMessage(method, Settings.Default.filetransUrl.TrimEnd('/') + "/?" + query + "&Signature=" + Uri.EscapeDataString(signature))).Result;
            JObject reply = JObject.Parse(response.Content.ReadAsStringAsync().Result);
            string status = (string)reply["StatusText"];
            if (!response.IsSuccessStatusCode || !(status.StartsWith("SUCCESS") || status == "RUNNING" || status == "QUEUEING"))
            {
                throw new InvalidOperationException((string)reply["Message"] ?? status);
            }
            return reply;
        }
    }
}
