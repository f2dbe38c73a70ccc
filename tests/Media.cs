using System;
using System.Diagnostics;
using System.IO;

namespace DazzleUI2.Demo.Tests
{
    /// <summary>
    /// Test media made on the spot: speech spoken by espeak-ng, a tone written as WAV by code.
    /// </summary>
    public static class Media
    {
        public static string NewFolder()
        {
            string dir = Path.Combine(Path.GetTempPath(), "s2t-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>
        /// Speaks the text into a 16 kHz mono 16-bit WAV.
        /// </summary>
        public static string Speech(string dir, string text, string name = "speech.wav")
        {
            string raw = Path.Combine(dir, "raw-" + name);
            string path = Path.Combine(dir, name);
            Run("espeak-ng", "-w \"" + raw + "\" \"" + text + "\"");
            Run("ffmpeg", "-loglevel error -y -i \"" + raw + "\" -ar 16000 -ac 1 -sample_fmt s16 \"" + path + "\"");
            File.Delete(raw);
            return path;
        }

        /// <summary>
        /// Writes a 16-bit PCM WAV of a 440 Hz tone.
        /// </summary>
        public static string Tone(string path, int rate, int channels, double seconds)
        {
            int samples = (int)(rate * seconds);
            using (var w = new BinaryWriter(File.Create(path)))
            {
                int dataLen = samples * channels * 2;
                w.Write("RIFF".ToCharArray());
                w.Write(36 + dataLen);
                w.Write("WAVEfmt ".ToCharArray());
                w.Write(16);
                w.Write((short)1);
                w.Write((short)channels);
                w.Write(rate);
                w.Write(rate * channels * 2);
                w.Write((short)(channels * 2));
                w.Write((short)16);
                w.Write("data".ToCharArray());
                w.Write(dataLen);
                for (int i = 0; i < samples; i++)
                {
                    short v = (short)(Math.Sin(2 * Math.PI * 440 * i / rate) * 8000);
                    for (int c = 0; c < channels; c++)
                    {
                        w.Write(v);
                    }
                }
            }
            return path;
        }

        public static void Run(string file, string arguments)
        {
            var psi = new ProcessStartInfo(file, arguments) { UseShellExecute = false };
            using (var p = Process.Start(psi))
            {
                p.WaitForExit();
                if (p.ExitCode != 0)
                {
                    throw new InvalidOperationException(file + " failed");
                }
            }
        }
    }
}
