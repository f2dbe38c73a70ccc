using System;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;
using DazzleUI2.Demo;
using DazzleUI2.Demo.Properties;

namespace Util
{
    public static class OperateHttpWeb
    {
        /// <summary>
        /// Registers the code for this machine. The licence server's reply text, "" when none came.
        /// </summary>
        public static string Register(string key)
        {
            return Post("/register", new NameValueCollection { { "key", key }, { "machineCode", MachineCode.GetMachineCodeString() } });
        }

        /// <summary>
        /// Checks the stored code for this machine at start and before a registered run.
        /// </summary>
        public static string Verification(string key)
        {
            return Post("/verification", new NameValueCollection { { "key", key }, { "machineCode", MachineCode.GetMachineCodeString() } });
        }

        public static string Recharge(string registerCode, string cardNumber)
        {
            return Post("/recharge", new NameValueCollection { { "registerCode", registerCode }, { "cardNumber", cardNumber }, { "machineCode", MachineCode.GetMachineCodeString() } });
        }

        /// <summary>
        /// Records a sent transcription task on the licence server. A failed call is ignored.
        /// </summary>
        public static void addS2TLog(string registerCode, string taskid, string appid, string secretKey, int seconds, string lfasrType, string path)
        {
            Post("/addS2TLog", new NameValueCollection
            {
                { "registerCode", registerCode }, { "taskid", taskid }, { "appid", appid }, { "secretKey", secretKey },
                { "seconds", seconds.ToString() }, { "lfasrType", lfasrType }, { "path", path }
            });
        }

        /// <summary>
        /// Downloads url to path, creating its folder. True when the file arrived.
        /// </summary>
        public static bool HttpDownload(string url, string path)
        {
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
                using (WebClient client = new WebClient())
                {
                    client.DownloadFile(url, path);
                }
                return File.Exists(path);
            }
            catch (Exception)
            {
                return false;
            }
        }

        // Posts the form to the licence server; its reply text, or "" when no reply came.
        private static string Post(string service, NameValueCollection form)
        {
            try
            {
                using (WebClient client = new WebClient())
                {
                    return Encoding.UTF8.GetString(client.UploadValues(Settings.Default.licenceUrl + service, form));
                }
            }
            catch (Exception)
            {
                return "";
            }
        }
    }
}
