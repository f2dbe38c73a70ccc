using System;

namespace DazzleUI2.Demo.ifly.ocr
{
    public static class OcrHandwritingRequest
    {
        public static string Request(string imagePath)
        {
            throw new NotImplementedException();
        }
    }
}
