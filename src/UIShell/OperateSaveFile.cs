using System;
using System.Collections.Generic;
using DazzleUI2.Demo.ifly.dto;
using DazzleUI2.Demo.util;

namespace UIShell.WpfShellPlugin
{
    public static class OperateSaveFile
    {
        public static void saveLog(string line)
        {
            throw new NotImplementedException();
        }

        public static void saveLog(VoiceFileInfo vfi)
        {
            throw new NotImplementedException();
        }

        public static void saveLog(VoiceFileInfo vfi, S2TParam param)
        {
            throw new NotImplementedException();
        }

        public static void saveResult(string path, List<DataResult> drs, string lfasrType)
        {
            throw new NotImplementedException();
        }

        public static void saveResult(string data, VoiceFileInfo vfi, bool isRegistered)
        {
            throw new NotImplementedException();
        }

        public static void saveResult20(string data, VoiceFileInfo vfi)
        {
            throw new NotImplementedException();
        }

        public static void save2File(string path, string text)
        {
            throw new NotImplementedException();
        }

        public static void append2File(string path, string text)
        {
            throw new NotImplementedException();
        }
    }
}
