/*
 * Streams a speech WAV through RtasrClient and checks each result segment's timing and words, then
 * checks that a refused handshake ends in an exception. Results arrive through the ResultReceived
 * event between Connect and End, so they are gathered into a list and only asserted after End
 * returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DazzleUI2.Demo.ifly;
using DazzleUI2.Demo.Model;
using DazzleUI2.Demo.Properties;
using NAudio.Wave;
using Xunit;

namespace DazzleUI2.Demo.Tests
{
    [Collection("Server")]
    public class RealTimeTests
    {
        public RealTimeTests(StandInServer server)
        {
        }

        [Fact]
        public void StreamedSpeechComesBackAsWordsWithTimes()
        {
            string wav = Media.Speech(Media.NewFolder(), "hello world this is a test of the recording");
            var results = new List<Cn>();
            var client = new RtasrClient();
            client.ResultReceived += cn => results.Add(cn);
            client.Connect();
            double lengthMs;
            using (var reader = new WaveFileReader(wav))
            {
                lengthMs = reader.TotalTime.TotalMilliseconds;
                // Audio is sent in 1280-byte chunks, and n is passed so the last short read sends
                // only the bytes actually read.
                byte[] buffer = new byte[1280];
                int n;
                while ((n = reader.Read(buffer, 0, buffer.Length)) > 0)
                {
                    client.Send(buffer, n);
                }
            }
            client.End();

            Assert.NotEmpty(results);
            foreach (Cn cn in results)
            {
                // Every segment must have type "0", a start before its end, and an end no later
                // than the audio length plus 50 ms of slack.
                Assert.Equal("0", cn.st.type);
                Assert.InRange(cn.st.bg, 0, cn.st.ed - 1);
                Assert.InRange(cn.st.ed, 1, (long)lengthMs + 50);
                var words = cn.st.rt.SelectMany(r => r.ws).ToList();
                Assert.NotEmpty(words);
                // Each word start wb, times 10, must lie within the segment span ed minus bg; for
                // example, bg 1000 and ed 2500 allow wb from 0 to 150.
                Assert.All(words, w => Assert.InRange(w.wb * 10, 0, cn.st.ed - cn.st.bg));
                // The segment's result must equal every candidate word joined in order with no
                // separators.
                Assert.Equal(string.Concat(words.SelectMany(w => w.cw).Select(c => c.w)), cn.result);
            }
        }

        [Fact]
        public void RefusedHandshakeEndsWithTheServiceError()
        {
            string appid = Settings.Default.appid_standard;
            // Blanking the shared appid makes the handshake fail; finally restores it for the rest
            // of the collection.
            Settings.Default.appid_standard = "";
            try
            {
                var client = new RtasrClient();
                client.Connect();
                // Connect does not throw; the refusal is raised from End, and its message carries
                // the service's error code.
                var ex = Assert.Throws<InvalidOperationException>(() => client.End());
                Assert.Contains("10105", ex.Message);
            }
            finally
            {
                Settings.Default.appid_standard = appid;
            }
        }
    }
}
