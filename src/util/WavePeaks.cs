using System;
using NAudio.Wave;

namespace DazzleUI2.Demo.util
{
    /// <summary>
    /// The waveform drawn by WaveFormatUserControl: a WAV cut into equal stretches, each given
    /// its loudest sample over all channels, from 0 to 1.
    /// </summary>
    public static class WavePeaks
    {
        public static float[] Read(string path, int columns)
        {
            float[] peaks = new float[columns];
            using (WaveFileReader reader = new WaveFileReader(path))
            {
                ISampleProvider samples = reader.ToSampleProvider();
                // SampleCount counts frames; the provider gives each channel's sample in turn.
                long total = reader.SampleCount * reader.WaveFormat.Channels;
                float[] buffer = new float[reader.WaveFormat.SampleRate * reader.WaveFormat.Channels];
                long n = 0;
                int read;
                while ((read = samples.Read(buffer, 0, buffer.Length)) > 0)
                {
                    for (int i = 0; i < read; i++, n++)
                    {
                        int c = (int)(n * columns / total);
                        peaks[c] = Math.Max(peaks[c], Math.Abs(buffer[i]));
                    }
                }
            }
            return peaks;
        }
    }
}
