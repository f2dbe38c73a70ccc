// Stand-in for the log service's SDK (namespace LOGSDK), which no package registry serves.
// Only what AlibabaLog calls: a client for an endpoint that posts one entry as a form.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Net;

namespace LOGSDK
{
    public class LogClient
    {
        private readonly string _endpoint;

        public LogClient(string endpoint)
        {
            _endpoint = endpoint;
        }

        /// <summary>
        /// Posts one entry (topic, source, time in Unix seconds and the contents) to the
        /// endpoint's /logs. Throws when the service cannot be reached.
        /// </summary>
        public void PutLogs(string topic, string source, IDictionary<string, string> contents)
        {
            NameValueCollection form = new NameValueCollection
            {
                { "__topic__", topic },
                { "__source__", source },
                { "__time__", ((long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds).ToString() },
            };
            foreach (KeyValuePair<string, string> c in contents)
            {
                form.Add(c.Key, c.Value);
            }
            using (WebClient client = new WebClient())
            {
                client.UploadValues(_endpoint + "/logs", form);
            }
        }
    }
}
