// Replaces the online OCR services (printed text at /ocr/general, handwriting at /ocr/handwriting):
// checks the header checksum MD5(apiKey + X-CurTime + X-Param), reads the base64 image of the form
// field image with Debian's tesseract (English for language "en", else Chinese and English), and
// answers its lines as blocks of lines of words.
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Web;

namespace StandInServer
{
    static class OcrService
    {
        // The API key the stand-in knows; it is the default of the program's ocr_api_key.
        const string ApiKey = "123456";

        public static async Task Handle(HttpListenerContext ctx)
        {
            var h = ctx.Request.Headers;
            string param = h["X-Param"] ?? "";
            string sum = Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(ApiKey + h["X-CurTime"] + param)));
            if (sum != h["X-CheckSum"])
            {
                await Answer(ctx, "10105", "illegal access|illegal X-CheckSum", "");
                return;
            }
            string language = JsonDocument.Parse(Convert.FromBase64String(param)).RootElement.GetProperty("language").GetString();
            var form = HttpUtility.ParseQueryString(await Http.BodyText(ctx));
            string image = Path.Combine(Path.GetTempPath(), "standin-" + Guid.NewGuid().ToString("N"));
            string text;
            try
            {
                File.WriteAllBytes(image, Convert.FromBase64String(form["image"]));
                text = Recognizer.Run("tesseract", $"\"{image}\" stdout -l {(language == "en" ? "eng" : "chi_sim+eng")}");
            }
            finally
            {
                File.Delete(image);
            }
            // tesseract leaves a blank line between paragraphs: each paragraph is one block.
            var blocks = text.Split("\n\n", StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)
                .Select(b => new
                {
                    type = "text",
                    line = b.Split('\n', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)
                        .Select(l => new { word = l.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(w => new { content = w }) }),
                });
            await Answer(ctx, "0", "success", new { block = blocks });
        }

        static Task Answer(HttpListenerContext ctx, string code, string desc, object data)
        {
            return Http.Reply(ctx, 200, JsonSerializer.Serialize(new { code, desc, data }), "application/json; charset=utf-8");
        }
    }
}
