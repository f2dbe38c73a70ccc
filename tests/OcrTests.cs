/*
 * Sends rendered text images through the OCR request classes and IFlyOcrUtil.parse against the
 * fixture shared by the Server collection, and also checks parse on a hand-built reply. Draw
 * writes each image into its own temp folder, so no two tests share output paths. The one-file
 * test depends on save2File running before append2File, both aimed at the first image's path.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using DazzleUI2.Demo.ifly.ocr;
using DazzleUI2.Demo.Properties;
using UIShell.WpfShellPlugin;
using Xunit;

namespace DazzleUI2.Demo.Tests
{
    [Collection("Server")]
    public class OcrTests
    {
        private const string First = "The quick brown fox jumps";
        private const string Second = "Seven lazy dogs sleep";

        /// <summary>
        /// xUnit injects the Server collection's shared fixture here; the parameter is unused, but
        /// it ties this class to that fixture's lifetime.
        /// </summary>
        public OcrTests(StandInServer server)
        {
        }

        /// <summary>
        /// Draws one line of black text on white and saves it as a PNG in a fresh folder.
        /// </summary>
        private static string Draw(string text)
        {
            // A new GUID folder on each call keeps the result document, which is written next to
            // the image, from colliding between tests or runs.
            string dir = Path.Combine(Path.GetTempPath(), "ocr-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string path = Path.Combine(dir, "scan.png");
            using (var bmp = new Bitmap(900, 100))
            using (var g = Graphics.FromImage(bmp))
            using (var font = new Font("DejaVu Sans", 28))
            {
                g.Clear(Color.White);
                g.DrawString(text, font, Brushes.Black, 20, 25);
                bmp.Save(path, ImageFormat.Png);
            }
            return path;
        }

        [Fact]
        public void PrintedTextComesBackThroughHeadersAndParse()
        {
            Assert.Equal(First, IFlyOcrUtil.parse(OcrGeneralRequest.Request(Draw(First))).dataStr.Trim());
        }

        [Fact]
        public void HandwritingComesBackThroughRequestAndParse()
        {
            Assert.Equal(Second, IFlyOcrUtil.parse(OcrHandwritingRequest.Request(Draw(Second))).dataStr.Trim());
        }

        [Fact]
        public void OneFileModeKeepsBothTextsInOrderUnderTheFirstImage()
        {
            string first = Draw(First);
            string second = Draw(Second);
            // save2File has to run first to create the document; append2File uses the same first
            // path, so the second image's text goes into the first image's document.
            OperateSaveFile.save2File(first, IFlyOcrUtil.parse(OcrGeneralRequest.Request(first)).dataStr);
            OperateSaveFile.append2File(first, IFlyOcrUtil.parse(OcrGeneralRequest.Request(second)).dataStr);
            string doc = File.ReadAllText(first + "-文稿-识别结果.doc");
            // The document text is passed as the failure message; First must be found and must
            // come before Second.
            Assert.True(doc.IndexOf(First) >= 0 && doc.IndexOf(First) < doc.IndexOf(Second), doc);
        }

        [Fact]
        public void ReplyWithAWrongChecksumMakesParseThrowWithTheServiceMessage()
        {
            // The key is a shared static setting, so finally restores it and later tests in the
            // collection keep a valid key.
            string key = Settings.Default.ocr_api_key;
            Settings.Default.ocr_api_key = "wrong";
            try
            {
                string reply = OcrGeneralRequest.Request(Draw(First));
                // The request still returns a reply; only parse throws, with a message that names
                // the checksum header.
                var ex = Assert.Throws<Exception>(() => IFlyOcrUtil.parse(reply));
                Assert.Contains("X-CheckSum", ex.Message);
            }
            finally
            {
                Settings.Default.ocr_api_key = key;
            }
        }

        [Fact]
        public void ParseGivesOneLinePerLineWithEnglishWordsSpacedAndChineseNot()
        {
            string reply = "{\"code\":\"0\",\"desc\":\"success\",\"data\":{\"block\":["
                + "{\"type\":\"text\",\"line\":[{\"word\":[{\"content\":\"你\"},{\"content\":\"好\"}]},{\"word\":[{\"content\":\"hello\"},{\"content\":\"world\"}]}]},"
                + "{\"type\":\"text\",\"line\":[{\"word\":[{\"content\":\"OCR\"},{\"content\":\"识别\"}]}]}]}}";
            // The expected text ends each line with a newline and puts a space only between
            // English words: 你+好 gives 你好, hello+world gives hello world, OCR+识别 gives OCR识别; CRLF
            // is normalized so either line ending passes.
            Assert.Equal("你好\nhello world\nOCR识别\n", IFlyOcrUtil.parse(reply).dataStr.Replace("\r\n", "\n"));
        }
    }
}
