using System;
using System.Collections.Generic;
using DazzleUI2.Demo.util;

namespace Aliyun.OSS.Samples
{
    public static class PutObjectSample
    {
        public static string PutObjectWithHeader(string filePath)
        {
            throw new NotImplementedException();
        }

        public static Uri PresignedUri(string key)
        {
            throw new NotImplementedException();
        }

        public static string sendFile(string appKey, string url)
        {
            throw new NotImplementedException();
        }

        public static List<DataResult> getResult(string taskId)
        {
            throw new NotImplementedException();
        }

        public static string sendFileDorbeMex(string appKey, string url, int seconds)
        {
            throw new NotImplementedException();
        }

        public static List<DataResult> getResultDorbeMex(string taskId)
        {
            throw new NotImplementedException();
        }
    }
}
