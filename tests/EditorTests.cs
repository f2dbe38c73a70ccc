using System.IO;
using DazzleUI2.Demo.util;
using Xunit;

namespace DazzleUI2.Demo.Tests
{
    public class EditorTests
    {
        [Fact]
        public void WaveformPeaksCoverEveryColumnOfAStereoTone()
        {
            // 8000 / 32768 is the tone's amplitude; 16000 frames do not split evenly into 300 columns.
            string wav = Media.Tone(Path.Combine(Media.NewFolder(), "tone.wav"), 16000, 2, 1.0);
            float[] peaks = WavePeaks.Read(wav, 300);
            Assert.Equal(300, peaks.Length);
            Assert.All(peaks, p => Assert.InRange(p, 0.24f, 0.245f));
        }
    }
}
