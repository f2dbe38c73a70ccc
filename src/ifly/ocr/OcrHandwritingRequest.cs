using DazzleUI2.Demo.Properties;

namespace DazzleUI2.Demo.ifly.ocr
{
    public static class OcrHandwritingRequest
    {
        /// <summary>
        /// Sends the image to the handwriting service (Chinese and English) and returns its JSON
        /// reply.
        /// </summary>
        public static string Request(string imagePath)
        {
            return IFlyOcrUtil.post(Settings.Default.ocrHandwritingUrl, imagePath);
        }
    }
}
