using System;
using System.Windows.Controls;
using DazzleUI2.Demo.util;

namespace DazzleUI2.Demo.pages
{
    /// <summary>
    /// WaveFormatUserControl.xaml 的交互逻辑
    /// </summary>
    public partial class WaveFormatUserControl : UserControl
    {
        public event EventHandler<TimeEventArgs> TimeChanged;

        public WaveFormatUserControl()
        {
            InitializeComponent();
        }

        public void InitWaveFormat(VoiceFileInfo vfi)
        {
            throw new NotImplementedException();
        }

        public void play(DataResult dr)
        {
            throw new NotImplementedException();
        }

        public void playOrPause()
        {
            throw new NotImplementedException();
        }

        public void fast()
        {
            throw new NotImplementedException();
        }

        public void fastback()
        {
            throw new NotImplementedException();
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
