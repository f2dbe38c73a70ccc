using System;

namespace WpfSplit
{
    public static class CommonTools
    {
        public static string[] chooseFile(string filter)
        {
            throw new NotImplementedException();
        }
    }
}
