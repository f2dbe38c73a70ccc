using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using NAudio.Wave;

namespace DazzleUI2.Demo.util
{
    /// <summary>
    /// Media work done by ffmpeg: bin\ffmpeg.exe when MainWindow.DownLoadFFmpeg has filled bin,
    /// otherwise the ffmpeg on PATH.
    /// </summary>
    public static class FFmpegUtil
    {
        /// <summary>
        /// Reads the length ffmpeg reports. A file without an audio stream (text, images, silent
        /// video) makes ffmpeg fail and this throw.
        /// </summary>
        public static TimeSpan GetVideoDuration(string path)
        {
            string log = Run(string.Format("-i \"{0}\" -map 0:a -t 0 -f null -", Local(path)));
            Match m = Regex.Match(log, @"Duration: (\d+:\d+:\d+\.\d+)");
            if (!m.Success)
            {
                throw new InvalidDataException("no duration in " + path);
            }
            return TimeSpan.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture);
        }

        public static bool IsWaveFormat(string path, int rate, int bits, int channels)
        {
            try
            {
                using (WaveFileReader reader = new WaveFileReader(path))
                {
                    WaveFormat f = reader.WaveFormat;
                    return f.SampleRate == rate && f.BitsPerSample == bits && f.Channels == channels;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        // keepVideo (the last bool of Convert and GetSegment): true keeps any video stream, false writes audio only.
        public static void Convert(string src, string dst, int rate, int bits, int channels, bool keepVideo)
        {
            // A .wav gets PCM of the asked sample size; other outputs take their own codec.
            string codec = dst.EndsWith(".wav", StringComparison.OrdinalIgnoreCase) ? " -acodec " + (bits == 8 ? "pcm_u8" : "pcm_s" + bits + "le") : "";
            Run(string.Format("-y -i \"{0}\"{1} -ar {2} -ac {3}{4} \"{5}\"", Local(src), keepVideo ? "" : " -vn", rate, channels, codec, Local(dst)));
        }

        public static void GetSegment(string src, string dst, TimeSpan bg, TimeSpan ed, bool keepVideo)
        {
            Run(string.Format(CultureInfo.InvariantCulture, "-y -ss {0} -i \"{1}\" -t {2}{3} \"{4}\"",
                bg.TotalSeconds, Local(src), (ed - bg).TotalSeconds, keepVideo ? "" : " -vn", Local(dst)));
        }

        /// <summary>
        /// Paths in the pages use backslashes, as in temp\x.mp3; ffmpeg elsewhere than on Windows
        /// needs them as slashes.
        /// </summary>
        private static string Local(string path)
        {
            return path.Replace('\\', Path.DirectorySeparatorChar);
        }

        /// <summary>
        /// Runs ffmpeg and returns what it wrote to stderr; throws with that text when it fails.
        /// </summary>
        private static string Run(string arguments)
        {
            string exe = File.Exists(@"bin\ffmpeg.exe") ? @"bin\ffmpeg.exe" : "ffmpeg";
            ProcessStartInfo psi = new ProcessStartInfo(exe, "-hide_banner -nostdin " + arguments);
            psi.UseShellExecute = false;
            psi.CreateNoWindow = true;
            psi.RedirectStandardError = true;
            using (Process p = Process.Start(psi))
            {
                string log = p.StandardError.ReadToEnd();
                p.WaitForExit();
                if (p.ExitCode != 0)
                {
                    // The last line names the fault, e.g. "x.txt: Invalid data found when processing input".
                    string[] lines = log.Trim().Split('\n');
                    throw new InvalidDataException(lines[lines.Length - 1]);
                }
                return log;
            }
        }
    }
}
