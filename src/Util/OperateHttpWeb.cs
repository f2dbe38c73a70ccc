using System;

namespace Util
{
    public static class OperateHttpWeb
    {
        public static string Register(string key)
        {
            throw new NotImplementedException();
        }

        public static string Verification(string key)
        {
            throw new NotImplementedException();
        }

        public static string Recharge(string registerCode, string cardNumber)
        {
            throw new NotImplementedException();
        }

        public static void addS2TLog(string registerCode, string taskid, string appid, string secretKey, int seconds, string lfasrType, string path)
        {
            throw new NotImplementedException();
        }

        public static bool HttpDownload(string url, string path)
        {
            throw new NotImplementedException();
        }
    }
}
