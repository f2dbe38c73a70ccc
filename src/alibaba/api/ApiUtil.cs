using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using DazzleUI2.Demo.Properties;

namespace DazzleUI2.Demo.alibaba.api
{
    public static class ApiUtil
    {
        /// <summary>
        /// GET of the account server's service with the parameters as query; the reply text.
        /// </summary>
        public static string get(string serviceName, Dictionary<string, string> parameters)
        {
            string query = string.Join("&", parameters.Select(p => Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(p.Value ?? "")));
            using (WebClient client = new WebClient())
            {
                client.Encoding = Encoding.UTF8;
                return client.DownloadString(Settings.Default.apiUrl + serviceName + "?" + query);
            }
        }
    }
}
