using System;

namespace DazzleUI2.Demo.log
{
    public static class AlibabaLog
    {
        public const string Login = "login";
        public const string Logout = "logout";
        public const string Zxzx = "zxzx";
        public const string Lyzx = "lyzx";
        public const string Lyzx2 = "lyzx2";

        public static void PutData(string topic, string json, string source)
        {
            throw new NotImplementedException();
        }
    }
}
