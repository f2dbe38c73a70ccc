using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using Aliyun.OSS.Samples;
using DazzleUI2.Demo.util;
using UIShell.WpfShellPlugin;
using Xunit;

namespace DazzleUI2.Demo.Tests
{
    [Collection("Server")]
    public class AliTests
    {
        public AliTests(StandInServer server)
        {
        }

        [Fact]
        public void UploadedPieceIsTranscribedByBothModelsThenDeleted()
        {
            string dir = Media.NewFolder();
            string speech = Media.Speech(dir, "Hello world. This is a test of the recording service. The weather is fine today.");
            // The first three seconds, cut as upload cuts the hour pieces.
            string piece = Path.Combine(dir, "0-0-0.mp3");
            TimeSpan len = TimeSpan.FromSeconds(3);
            FFmpegUtil.GetSegment(speech, piece, TimeSpan.Zero, len, true);
            string key = PutObjectSample.PutObjectWithHeader(piece);
            Uri signed = PutObjectSample.PresignedUri(key);
            Assert.Equal(File.ReadAllBytes(piece), new WebClient().DownloadData(signed));

            // Both tasks are sent before either result is asked for, as the page does.
            string multi = PutObjectSample.sendFile("nls-service-multi-domain", signed.AbsoluteUri);
            string general = PutObjectSample.sendFileDorbeMex("通用英文识别模型", signed.AbsoluteUri, (int)len.TotalSeconds);
            var all = new List<DataResult>();
            foreach (List<DataResult> sentences in new[] { PutObjectSample.getResult(multi), PutObjectSample.getResultDorbeMex(general) })
            {
                Assert.NotEmpty(sentences);
                Assert.All(sentences, s => Assert.True(0 <= s.Bg && s.Bg <= s.Ed && s.Ed <= len.TotalMilliseconds && s.Onebest != ""));
                all.AddRange(sentences);
            }
            OperateSaveFile.saveResult(piece, all, "LFASR_STANDARD_RECORDED_AUDIO");
            Assert.Equal(all.Select(s => s.Onebest), File.ReadAllLines(piece + "-文稿-转写结果.doc"));

            DeleteObjectsSample.DeleteObject(key);
            var gone = Assert.Throws<WebException>(() => new WebClient().DownloadData(signed));
            Assert.Equal(HttpStatusCode.NotFound, ((HttpWebResponse)gone.Response).StatusCode);
        }
    }
}
