using System;

namespace dub.Util
{
    public class ZipHelper
    {
        public void UnZip(string zipPath, string folder)
        {
            throw new NotImplementedException();
        }
    }
}
