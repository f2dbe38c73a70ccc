using System;

namespace DazzleUI2.Demo.util
{
    public static class FFmpegUtil
    {
        public static TimeSpan GetVideoDuration(string path)
        {
            throw new NotImplementedException();
        }

        public static bool IsWaveFormat(string path, int rate, int bits, int channels)
        {
            throw new NotImplementedException();
        }

        public static void Convert(string src, string dst, int rate, int bits, int channels, bool flag)
        {
            throw new NotImplementedException();
        }

        public static void GetSegment(string src, string dst, TimeSpan bg, TimeSpan ed, bool flag)
        {
            throw new NotImplementedException();
        }
    }
}
