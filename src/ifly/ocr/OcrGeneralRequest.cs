using System;

namespace DazzleUI2.Demo.ifly.ocr
{
    public static class OcrGeneralRequest
    {
        public static string Headers(string imagePath)
        {
            throw new NotImplementedException();
        }
    }
}
