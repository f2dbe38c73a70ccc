/*
 * Deletes one stored object by key through the shared signed request, with no body.
 */
using System.Net.Http;

namespace Aliyun.OSS.Samples
{
    public static class DeleteObjectsSample
    {
        public static void DeleteObject(string key)
        {
            PutObjectSample.SendOss(HttpMethod.Delete, key, null);
        }
    }
}
