using System;
using System.Collections.Generic;

namespace DazzleUI2.Demo.alibaba.api
{
    public static class ApiUtil
    {
        public static string get(string serviceName, Dictionary<string, string> parameters)
        {
            throw new NotImplementedException();
        }
    }
}
