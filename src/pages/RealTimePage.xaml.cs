/*
 * Records the microphone as 16 kHz, 16-bit mono and sends each buffer both to a timestamped WAV
 * file under record\ and to the real-time transcription client, so text appears while the user
 * speaks. Clicking start connects the client before recording begins, and the page changes its
 * controls only when every start step succeeded. Results are moved onto the UI thread through the
 * dispatcher. Final pieces build up in finalText, and each interim piece is shown after them.
 * Stopping is asynchronous: RecordingStopped releases the file and device, ends the client off the
 * UI thread, then re-enables start.
 */
using DazzleUI2.Demo.ifly;
using DazzleUI2.Demo.Model;
using NAudio.Wave;
using System;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;

/*
 * 功能：实时转写，录音同时送实时转写服务，边说边出文字
 */
namespace DazzleUI2.Demo.pages
{
    /// <summary>
    /// RealTimePage.xaml 的交互逻辑
    /// </summary>
    public partial class RealTimePage : Page
    {
        private WaveInEvent waveIn;
        private WaveFileWriter writer;
        private RtasrClient client;

        /// <summary>
        /// 已确定的文字（最终结果）；中间结果只接在其后显示
        /// </summary>
        private StringBuilder finalText = new StringBuilder();

        public RealTimePage()
        {
            InitializeComponent();
        }

        private void startBtn_Click(object sender, RoutedEventArgs e)
        {
            // The path is built before the try block so it can be shown at the end. The format
            // gives record\ followed by fourteen digits, from the year down to the second.
            string path = Path.GetFullPath(string.Format("record\\{0:yyyyMMddHHmmss}.wav", DateTime.Now));
            try
            {
                client = new RtasrClient();
                client.ResultReceived += client_ResultReceived;
                // The client connects before recording starts, so no buffer is sent before a
                // connection exists.
                client.Connect();
                // The folder must exist before WaveFileWriter creates the file.
                Directory.CreateDirectory("record");
                waveIn = new WaveInEvent();
                waveIn.WaveFormat = new WaveFormat(16000, 16, 1);
                writer = new WaveFileWriter(path, waveIn.WaveFormat);
                waveIn.DataAvailable += (s, a) =>
                {
                    // Only BytesRecorded bytes are valid; the rest of the buffer is not written or
                    // sent.
                    writer.Write(a.Buffer, 0, a.BytesRecorded);
                    client.Send(a.Buffer, a.BytesRecorded);
                };
                // 录音线程结束后在界面线程上触发；发送出错也会停止录音到这里
                waveIn.RecordingStopped += waveIn_RecordingStopped;
                waveIn.StartRecording();
            }
            catch (Exception ex)
            {
                MessageBox.Show("无法开始实时转写：" + ex.GetBaseException().Message);
                return;
            }
            // Reached only when connecting, creating the file and starting the recording all
            // succeeded.
            App.programStatus = ProgramStatus.Audio;
            finalText.Clear();
            this.resultTextBox.Text = "";
            this.startBtn.IsEnabled = false;
            this.stopBtn.IsEnabled = true;
            this.msgTextBlock.Text = "正在转写，录音文件：";
            this.pathTextBox.Text = path;
        }

        private void stopBtn_Click(object sender, RoutedEventArgs e)
        {
            // Disabled first so a second click cannot call StopRecording again; start is
            // re-enabled only once the client has ended.
            this.stopBtn.IsEnabled = false;
            waveIn.StopRecording();
        }

        private void client_ResultReceived(Cn cn)
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                // Type "0" marks a final result, which is appended for good.
                if (cn.st.type == "0")
                {
                    finalText.Append(cn.result);
                    this.resultTextBox.Text = finalText.ToString();
                }
                else
                {
                    // The text is rebuilt from finalText each time, so a new interim result
                    // replaces the previous one instead of piling up.
                    this.resultTextBox.Text = finalText + cn.result;
                }
                this.resultTextBox.ScrollToEnd();
            }));
        }

        private void waveIn_RecordingStopped(object sender, StoppedEventArgs e)
        {
            writer.Dispose();
            waveIn.Dispose();
            this.msgTextBlock.Text = "正在等待最后的结果，录音文件：";
            string error = e.Exception == null ? null : e.Exception.GetBaseException().Message;
            // Kept in a local so the background work ends this session's client.
            RtasrClient c = client;
            new Action(() =>
            {
                try
                {
                    // End runs off the UI thread so the window stays responsive while the last
                    // results arrive. An error here replaces any recording error in the message.
                    c.End();
                }
                catch (Exception ex)
                {
                    error = ex.GetBaseException().Message;
                }
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    App.programStatus = ProgramStatus.None;
                    this.startBtn.IsEnabled = true;
                    this.msgTextBlock.Text = error == null ? "转写结束，录音文件：" : "转写出错（" + error + "），录音文件：";
                }));
            }).BeginInvoke(null, null);
        }
    }
}
