using DazzleUI2.Demo.Properties;

namespace DazzleUI2.Demo.ifly.ocr
{
    public static class OcrGeneralRequest
    {
        /// <summary>
        /// Sends the image to the printed-text service (Chinese and English) and returns its JSON
        /// reply; the authentication travels in the request headers.
        /// </summary>
        public static string Request(string imagePath)
        {
            return IFlyOcrUtil.post(Settings.Default.ocrGeneralUrl, imagePath);
        }
    }
}
