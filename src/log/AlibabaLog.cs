using System;
using System.Collections.Generic;
using DazzleUI2.Demo.Properties;
using LOGSDK;

namespace DazzleUI2.Demo.log
{
    public static class AlibabaLog
    {
        public const string Login = "login";
        public const string Logout = "logout";
        public const string Zxzx = "zxzx";
        public const string Lyzx = "lyzx";
        public const string Lyzx2 = "lyzx2";

        /// <summary>
        /// Sends one usage entry with this installation's Guid. A log that cannot be sent is dropped.
        /// </summary>
        public static void PutData(string topic, string json, string source)
        {
            try
            {
                LogClient client = new LogClient(Settings.Default.logUrl);
                client.PutLogs(topic, source, new Dictionary<string, string> { { "guid", Settings.Default.Guid }, { "data", json } });
            }
            catch (Exception)
            {
            }
        }
    }
}
