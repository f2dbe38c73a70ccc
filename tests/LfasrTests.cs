using System;
using System.IO;
using System.Linq;
using System.Threading;
using DazzleUI2.Demo.ifly;
using DazzleUI2.Demo.ifly.dto;
using DazzleUI2.Demo.Properties;
using DazzleUI2.Demo.util;
using Newtonsoft.Json.Linq;
using UIShell.WpfShellPlugin;
using Xunit;

namespace DazzleUI2.Demo.Tests
{
    [Collection("Server")]
    public class LfasrTests
    {
        public LfasrTests(StandInServer server)
        {
        }

        private static VoiceFileInfo Voice(string path)
        {
            return new VoiceFileInfo { Path = path, tempPath = path, Len = TimeSpan.FromSeconds(10) };
        }

        /// <summary>
        /// Sends the file and polls, as JSZXPage does, until it is no longer progressing.
        /// </summary>
        private static string Transcribe(VoiceFileInfo vfi, S2TParam param)
        {
            Assert.True(LfasrSDKUtil.SendS2T(vfi, param));
            for (int i = 0; i < 120; i++)
            {
                string result = LfasrSDKUtil.GetS2TResult(vfi, true);
                if (!result.StartsWith("progressing"))
                {
                    return result;
                }
                Thread.Sleep(500);
            }
            throw new TimeoutException();
        }

        [Fact]
        public void SpokenWavComesBackAsSegmentsInsideTheAudioAndIsSaved()
        {
            string wav = Media.Speech(Media.NewFolder(), "the weather is nice today");
            int audioMs;
            using (var reader = new NAudio.Wave.WaveFileReader(wav))
            {
                audioMs = (int)reader.TotalTime.TotalMilliseconds;
            }
            VoiceFileInfo vfi = Voice(wav);
            string data = Transcribe(vfi, null);
            JArray segments = JArray.Parse(data);

            Assert.NotEmpty(segments);
            foreach (JToken seg in segments)
            {
                Assert.InRange((int)seg["bg"], 0, (int)seg["ed"]);
                Assert.InRange((int)seg["ed"], 0, audioMs + 50);
                Assert.Equal("0", (string)seg["speaker"]);
                Assert.Null(seg["wordsResultList"]);
            }
            Assert.NotEmpty(string.Join("", segments.Select(s => (string)s["onebest"])).Trim());

            OperateSaveFile.saveResult(data, vfi, Settings.Default.isRegistered);
            Assert.Contains((string)segments[0]["onebest"], File.ReadAllText(wav + "-文稿-转写结果.doc"));
            Assert.Contains(" --> ", File.ReadAllText(wav + "-字幕.srt"));
        }

        [Fact]
        public void DroppingModalWordsAsksForWordsAndSeparationNumbersSpeakers()
        {
            VoiceFileInfo vfi = Voice(Media.Speech(Media.NewFolder(), "the weather is nice today"));
            S2TParam param = new S2TParam { RetentiveModalWords = false, DistinguishSpeaker = true, Keywords = "weather" };
            JToken seg = JArray.Parse(Transcribe(vfi, param)).First;

            Assert.Same(param, vfi.s2TParam);
            Assert.Equal("1", (string)seg["speaker"]);
            var words = seg["wordsResultList"].ToObject<Participle[]>();
            Assert.Equal((string)seg["onebest"], string.Join(" ", words.Select(w => w.wordsName)));
            int length = ((int)seg["ed"] - (int)seg["bg"]) / 10;
            Assert.All(words, w => Assert.InRange(int.Parse(w.wordBg), 0, int.Parse(w.wordEd)));
            Assert.InRange(int.Parse(words.Last().wordEd), 1, length);
        }

        [Fact]
        public void AudioThatCannotBeDecodedAnswersFail()
        {
            string path = Path.Combine(Media.NewFolder(), "broken.wav");
            File.WriteAllText(path, "this is not audio");

            Assert.StartsWith("fail", Transcribe(Voice(path), null));
        }

        [Fact]
        public void PhoneTypeSignsWithThePhoneAccount()
        {
            string wav = Path.Combine(Media.NewFolder(), "any.wav");
            File.WriteAllBytes(wav, new byte[100]);
            string key = Settings.Default.secret_key_standard;
            try
            {
                Settings.Default.secret_key_standard = "wrong";
                Settings.Default.jszx_type = "phone";
                Assert.True(LfasrSDKUtil.SendS2T(Voice(wav), null));
                Settings.Default.jszx_type = "standard";
                Assert.False(LfasrSDKUtil.SendS2T(Voice(wav), null));
            }
            finally
            {
                Settings.Default.secret_key_standard = key;
                Settings.Default.jszx_type = "standard";
            }
        }
    }
}
