using System;
using System.IO;
using System.Text;
using DazzleUI2.Demo.util;
using Xunit;

namespace DazzleUI2.Demo.Tests
{
    public class MediaTests
    {
        private readonly string _dir = Media.NewFolder();

        [Fact]
        public void DurationIsReadAndNonMediaThrows()
        {
            Assert.Equal(TimeSpan.FromSeconds(2.5), FFmpegUtil.GetVideoDuration(Media.Tone(Path.Combine(_dir, "t.wav"), 16000, 1, 2.5)));
            Assert.InRange(FFmpegUtil.GetVideoDuration(Media.Speech(_dir, "hello world")).TotalSeconds, 0.5, 5);
            string text = Path.Combine(_dir, "notes.txt");
            File.WriteAllText(text, "not a recording");
            Assert.ThrowsAny<Exception>(() => FFmpegUtil.GetVideoDuration(text));
        }

        [Fact]
        public void WaveFormatIsCheckedAndOtherFilesAreNotWaves()
        {
            string tone = Media.Tone(Path.Combine(_dir, "t.wav"), 16000, 1, 1);
            Assert.True(FFmpegUtil.IsWaveFormat(tone, 16000, 16, 1));
            Assert.False(FFmpegUtil.IsWaveFormat(tone, 8000, 16, 1));
            string mp3 = Path.Combine(_dir, "t.mp3");
            FFmpegUtil.Convert(tone, mp3, 16000, 16, 1, false);
            Assert.False(FFmpegUtil.IsWaveFormat(mp3, 16000, 16, 1));
        }

        [Fact]
        public void ConvertWritesTheAskedFormat()
        {
            string tone = Media.Tone(Path.Combine(_dir, "stereo.wav"), 44100, 2, 2);
            // Backslashes as the pages write them, e.g. temp\talktemp.wav.
            string wav = _dir + "\\mono.wav";
            FFmpegUtil.Convert(tone, wav, 16000, 16, 1, false);
            Assert.True(FFmpegUtil.IsWaveFormat(wav, 16000, 16, 1));
            Assert.Equal(TimeSpan.FromSeconds(2), FFmpegUtil.GetVideoDuration(wav));

            string speech = Media.Speech(_dir, "good morning everyone");
            string mp3 = _dir + "\\speechtemp.mp3";
            FFmpegUtil.Convert(speech, mp3, 16000, 16, 1, false);
            Assert.Equal("ID3", Encoding.ASCII.GetString(File.ReadAllBytes(mp3), 0, 3));
            Assert.InRange((FFmpegUtil.GetVideoDuration(mp3) - FFmpegUtil.GetVideoDuration(speech)).TotalSeconds, -0.15, 0.15);
        }

        [Fact]
        public void SegmentHoldsThePartFromBgToEd()
        {
            string tone = Media.Tone(Path.Combine(_dir, "t.wav"), 16000, 1, 3);
            string wav = _dir + "\\0-0-1.wav";
            FFmpegUtil.GetSegment(tone, wav, TimeSpan.FromSeconds(1), TimeSpan.FromSeconds(2.5), false);
            Assert.True(FFmpegUtil.IsWaveFormat(wav, 16000, 16, 1));
            Assert.Equal(TimeSpan.FromSeconds(1.5), FFmpegUtil.GetVideoDuration(wav));

            string speech = Media.Speech(_dir, "one two three four five six seven eight nine ten");
            string mp3 = _dir + "\\0-0-0.mp3";
            FFmpegUtil.GetSegment(speech, mp3, TimeSpan.Zero, TimeSpan.FromSeconds(2), true);
            Assert.InRange(FFmpegUtil.GetVideoDuration(mp3).TotalSeconds, 1.9, 2.1);
        }
    }
}
