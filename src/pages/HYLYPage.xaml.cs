/*
 * Records from the default input device into a 16 kHz, 16-bit mono WAV file named after the local
 * start time. Start opens the device and the writer and wires the handlers; Stop only asks the
 * device to stop, and the RecordingStopped handler closes both and restores the buttons and
 * program status.
 */
using NAudio.Wave;
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;

/*
 * 功能：会议录音，录成 16k 16位单声道 WAV，可在转写页转写
 */
namespace DazzleUI2.Demo.pages
{
    /// <summary>
    /// HYLYPage.xaml 的交互逻辑
    /// </summary>
    public partial class HYLYPage : Page
    {
        private WaveInEvent waveIn;
        private WaveFileWriter writer;

        public HYLYPage()
        {
            InitializeComponent();
        }

        private void startBtn_Click(object sender, RoutedEventArgs e)
        {
            // The name is the local time to the second, under a record folder relative to the
            // working directory.
            string path = Path.GetFullPath(string.Format("record\\{0:yyyyMMddHHmmss}.wav", DateTime.Now));
            try
            {
                Directory.CreateDirectory("record");
                waveIn = new WaveInEvent();
                waveIn.WaveFormat = new WaveFormat(16000, 16, 1);
                writer = new WaveFileWriter(path, waveIn.WaveFormat);
                // Each captured buffer is written as it arrives, about 32000 bytes per second of
                // audio.
                waveIn.DataAvailable += (s, a) => writer.Write(a.Buffer, 0, a.BytesRecorded);
                // 录音线程结束后在界面线程上触发
                waveIn.RecordingStopped += waveIn_RecordingStopped;
                waveIn.StartRecording();
            }
            catch (Exception ex)
            {
                // If any step fails, the status and buttons stay as they were.
                MessageBox.Show("无法录音：" + ex.Message);
                return;
            }
            App.programStatus = ProgramStatus.Audio;
            this.startBtn.IsEnabled = false;
            this.stopBtn.IsEnabled = true;
            this.msgTextBlock.Text = "正在录音，录音文件：";
            this.pathTextBox.Text = path;
        }

        private void stopBtn_Click(object sender, RoutedEventArgs e)
        {
            this.stopBtn.IsEnabled = false;
            waveIn.StopRecording();
        }

        private void waveIn_RecordingStopped(object sender, StoppedEventArgs e)
        {
            // Disposing the writer finalises the WAV header's lengths before the device is
            // released.
            writer.Dispose();
            waveIn.Dispose();
            App.programStatus = ProgramStatus.None;
            this.startBtn.IsEnabled = true;
            this.msgTextBlock.Text = "录音已保存：";
            if (e.Exception != null)
            {
                MessageBox.Show("录音中断：" + e.Exception.Message);
            }
        }
    }
}
