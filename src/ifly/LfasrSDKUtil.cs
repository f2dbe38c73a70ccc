using System;
using DazzleUI2.Demo.ifly.dto;
using DazzleUI2.Demo.util;

namespace DazzleUI2.Demo.ifly
{
    public static class LfasrSDKUtil
    {
        public static bool SendS2T(VoiceFileInfo vfi, S2TParam param)
        {
            throw new NotImplementedException();
        }

        public static string GetS2TResult(VoiceFileInfo vfi, bool flag)
        {
            throw new NotImplementedException();
        }
    }
}
