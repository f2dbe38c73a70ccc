/*
 * Draws a recording's waveform and plays it with a MediaPlayer, moving a cursor and raising
 * TimeChanged every 100 ms while it plays. InitWaveFormat must run first: it picks a WAV file,
 * converting other formats once into temp\, and builds the outline from 1000 requested peaks. It
 * then opens the player and starts the timer. play(dr) plays one sentence and stops at its end
 * through _end, which is checked on each tick. playOrPause toggles playback of the whole file.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using DazzleUI2.Demo.util;

namespace DazzleUI2.Demo.pages
{
    /// <summary>
    /// WaveFormatUserControl.xaml 的交互逻辑
    /// </summary>
    public partial class WaveFormatUserControl : UserControl
    {
        public event EventHandler<TimeEventArgs> TimeChanged;

        private MediaPlayer player = new MediaPlayer();
        private DispatcherTimer timer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(100) };
        private bool _playing;
        /// <summary>
        /// play(dr) pauses here at the line's end; playOrPause plays on to the end of the file.
        /// </summary>
        private TimeSpan _end = TimeSpan.MaxValue;

        public WaveFormatUserControl()
        {
            InitializeComponent();
            timer.Tick += Timer_Tick;
            // Stops the sound when the edit window closes.
            Unloaded += (s, e) => { timer.Stop(); player.Close(); };
        }

        public void InitWaveFormat(VoiceFileInfo vfi)
        {
            // Other formats are drawn and played from a 16 kHz mono WAV copy under temp\, named as
            // LYZXPage names its converted copy.
            string path = vfi.Path;
            if (!path.EndsWith(".wav", StringComparison.OrdinalIgnoreCase))
            {
                // For "talk.mp3" this gives temp\talktemp.wav. An existing copy is reused rather
                // than converted again.
                path = string.Format("temp\\{0}temp.wav", vfi.Name.Substring(0, vfi.Name.LastIndexOf('.')));
                if (!File.Exists(path))
                {
                    FFmpegUtil.Convert(vfi.Path, path, 16000, 16, 1, false);
                }
            }
            float[] peaks = WavePeaks.Read(path, 1000);
            PointCollection points = new PointCollection();
            for (int i = 0; i < peaks.Length; i++)
            {
                // Each peak becomes a vertical stroke centred on y = 1. For example, a peak of 0.5
                // joins 0.5 and 1.5 at x = i.
                points.Add(new Point(i, 1 - peaks[i]));
                points.Add(new Point(i, 1 + peaks[i]));
            }
            wave.Points = points;
            player.Open(new Uri(Path.GetFullPath(path)));
            timer.Start();
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            // The timer keeps running while paused, but a paused tick changes nothing, so the
            // cursor stays where it is.
            if (!_playing)
            {
                return;
            }
            // Checked only once per tick, so a sentence can play up to about 100 ms past Ed.
            if (player.Position >= _end)
            {
                player.Pause();
                _playing = false;
            }
            // The duration is unknown until the media has opened, so the cursor is not moved
            // before then.
            if (player.NaturalDuration.HasTimeSpan)
            {
                // The cursor sits at the fraction played times the width. For example, 30 s of 120
                // s on an 800-wide control gives 200.
                cursor.Margin = new Thickness(ActualWidth * player.Position.TotalMilliseconds / player.NaturalDuration.TimeSpan.TotalMilliseconds, 0, 0, 0);
            }
            TimeChanged?.Invoke(this, new TimeEventArgs { TimeSpan = player.Position });
        }

        public void play(DataResult dr)
        {
            _end = TimeSpan.FromMilliseconds(dr.Ed);
            player.Position = TimeSpan.FromMilliseconds(dr.Bg);
            player.Play();
            _playing = true;
        }

        public void playOrPause()
        {
            // Clears any sentence limit left by play, so playback runs on to the end of the file.
            _end = TimeSpan.MaxValue;
            if (_playing)
            {
                player.Pause();
            }
            else
            {
                player.Play();
            }
            _playing = !_playing;
        }

        public void fast()
        {
            // Rises by 0.25 on each call with no upper limit.
            player.SpeedRatio += 0.25;
        }

        public void fastback()
        {
            // Never drops below 0.25; from 0.5, two calls give 0.25 and then 0.25 again.
            player.SpeedRatio = Math.Max(0.25, player.SpeedRatio - 0.25);
        }
    }

    /// <summary>
    /// The playing position, raised as the recording plays.
    /// </summary>
    public class TimeEventArgs : EventArgs
    {
        public TimeSpan TimeSpan { get; set; }
    }
}
