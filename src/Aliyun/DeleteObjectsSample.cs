using System;

namespace Aliyun.OSS.Samples
{
    public static class DeleteObjectsSample
    {
        public static void DeleteObject(string key)
        {
            throw new NotImplementedException();
        }
    }
}
