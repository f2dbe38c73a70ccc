/*
 * Lets the user pick audio files, transcribes each one in fixed-length time slices through a
 * native speech_to_text export, and shows and saves the text. startBtn_Click checks the trial or
 * registration rules and then runs forSpeech2Text on a background thread. For each file,
 * forSpeech2TextOne resamples it to 16 kHz 16-bit mono WAV when needed and getSplitPoint cuts its
 * duration into slices. doSpeech2TextPart then cuts out each slice with FFmpegUtil, passes it to
 * the native call and reports the text and progress. The worker makes every UI change through
 * Dispatcher.BeginInvoke at SystemIdle priority. The _li list and the language and slice-length
 * fields are shared by the UI handlers and the worker.
 */
using DazzleUI2.Demo.log;
using DazzleUI2.Demo.util;
using DazzleUI2.Demo.Properties;
using DazzleUI2.Demo.result;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Threading;
using UIShell.WpfShellPlugin;
using Util;
using WpfSplit;

/*
 * 功能：录音转写
 */
namespace DazzleUI2.Demo.pages
{
    /// <summary>
    /// LYZXPage.xaml 的交互逻辑
    /// </summary>
    public partial class LYZXPage : Page
    {
        /// <summary>
        /// Created with no free slot and a maximum count of one.
        /// </summary>
        public static Semaphore sem = new Semaphore(0, 1);

        /// <summary>
        /// Native export with stdcall convention and ANSI strings; it returns a pointer to ANSI
        /// text, which doSpeech2TextPart reads with Marshal.PtrToStringAnsi.
        /// </summary>
        [DllImport("Win32Project2.dll",
        EntryPoint = "speech_to_text",
        CharSet = CharSet.Ansi,
        SetLastError = true,
        CallingConvention = CallingConvention.StdCall)]
        static extern IntPtr speech_to_text(string login_params, string session_begin_params, string filePath);

        [DllImport("Win32Project2.dll",
            EntryPoint = "test1",
            CharSet = CharSet.Ansi,
            SetLastError = true,
            CallingConvention = CallingConvention.StdCall)]
        static extern int test1(int a, int b, int c);

        /// <summary>
        /// The current batch: filled by chooseFilesBtn_Click, bound to the grid, and read by the
        /// worker thread during a batch.
        /// </summary>
        private ObservableCollection<VoiceFileInfo> _li = new ObservableCollection<VoiceFileInfo>();
        /// <summary>
        /// Passed unchanged as the first argument of every speech_to_text call.
        /// </summary>
        private string login_params = "appid = YOUR_APP_ID, work_dir = .";

        /// <summary>
        /// Default session settings, equal to the mandarin radio button's string; the language
        /// handlers replace the whole string, and each slice reads the value current at its call.
        /// </summary>
        private string session_begin_params = "sub = iat, domain = iat, language = zh_cn, accent = mandarin, sample_rate = 16000, result_type = plain, result_encoding = gb2312";

        /// <summary>
        /// Only startBtn_Click reads this, to block unregistered use of Intelligence; getSplitPoint
        /// always cuts by time.
        /// </summary>
        private SplitType splitType = SplitType.Timer;

        /// <summary>
        /// 断句秒数
        /// </summary>
        private int splitSecond = 5;

        public LYZXPage()
        {
            InitializeComponent();

            // The progress bar stays hidden until a batch starts.
            this.statusProgressbar.Visibility = Visibility.Hidden;
            this.msgTextBlock.Text = "";
        }

        private void chooseFilesBtn_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // chooseFile returns null when nothing is chosen, and then the current list is
                // kept.
                string[] fileNames = CommonTools.chooseFile(null);
                //选择了文件
                if (null != fileNames)
                {
                    // Clearing happens before the trial checks, so a rejected selection leaves an
                    // empty list, which startBtn_Click then refuses.
                    this._li.Clear();
                    if (!Settings.Default.isRegistered)
                    {
                        if (fileNames.Count() > 1)
                        {
                            this._li.Clear();
                            MessageBox.Show("未注册版一次只能选择一个文件");
                            return;
                        }
                        // The count rises once per finished batch, so counts 0 to 6 are allowed:
                        // seven trial runs.
                        if (Settings.Default.s2tNum > 6)
                        {
                            this._li.Clear();
                            MessageBox.Show("未注册版最多只能试用7次");
                            return;
                        }
                    }

                    foreach (string path in fileNames)
                    {
                        VoiceFileInfo vfi = new VoiceFileInfo();
                        vfi.Path = path;
                        vfi.Status = "新添加";
                        // Duration comes from FFmpeg; getSplitPoint and showProgress both depend
                        // on it.
                        vfi.Len = util.FFmpegUtil.GetVideoDuration(path);
                        // Name is the text after the last backslash, e.g. C:\a\rec.mp3 gives
                        // rec.mp3.
                        vfi.Name = vfi.Path.Substring(vfi.Path.LastIndexOf("\\") + 1);
                        // tempPath and tempLen start equal to the original until ResamplerOne sets
                        // a converted path.
                        vfi.tempPath = vfi.Path;
                        vfi.tempLen = vfi.Len;
                        this._li.Add(vfi);
                    }
                    this.dataGrid.ItemsSource = this._li;
                }
            }
            catch (Exception ex)
            {
                // Any failure while reading the chosen files lands here; the message is shown, and
                // a help page is opened, and any error while opening it is ignored.
                MessageBox.Show(string.Format("Not a supported input file ({0})", ex.Message));
                try
                {
                    System.Diagnostics.Process.Start("https://www.speech-vendor.example/notsupport.html");
                }
                catch (Exception)
                { }
            }
        }

        private void startBtn_Click(object sender, RoutedEventArgs e)
        {
            if (this._li.Count < 1)
            {
                MessageBox.Show("请选择转写的文件");
                return;
            }

            if (!Settings.Default.isRegistered)
            {
                if (this.splitType == SplitType.Intelligence)
                {
                    //智能断句不能用
                    MessageBox.Show("智能断句不可用，请选择时长断句，原因未注册");
                    return;
                }
            }
            else
            {
                // Registered users are checked online each time; the reply must contain "success"
                // or the batch does not start.
                string resStr = OperateHttpWeb.Verification(Settings.Default.RegisterCode);
                if (resStr.IndexOf("success") == -1)
                {
                    MessageBox.Show("您已经退出登录，请重新注册");
                    return;
                }
            }

            if (!Directory.Exists("temp"))
            {
                Directory.CreateDirectory("temp");
            }

            // The buttons are disabled here, before the worker starts, so a second click cannot
            // start a second batch over the same list.
            this.chooseFilesBtn.IsEnabled = false;
            // The buttons come back only through one of the two dispatcher callbacks at the end of
            // the worker.
            this.startBtn.IsEnabled = false;
            // Invoking the delegate with BeginInvoke runs it on a thread-pool thread, so the click
            // handler returns at once and the UI stays responsive.
            new Action(
            () =>
            {
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    this.statusProgressbar.Visibility = Visibility.Visible;
                    this.statusProgressbar.Value = 0;
                    this.msgTextBlock.Text = "0%";
                }), DispatcherPriority.SystemIdle);

                try
                {
                    // Exceptions from resampling, saving or logging stop the batch here; a failing
                    // slice inside doSpeech2TextPart is caught there and does not reach this
                    // point.
                    forSpeech2Text();
                }
                catch (Exception ex)
                {
                    // A failed conversion or save ends the batch; it is shown and the buttons come
                    // back.
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        this.chooseFilesBtn.IsEnabled = true;
                        this.startBtn.IsEnabled = true;
                        MessageBox.Show("出错了：" + ex.Message);
                    }), DispatcherPriority.SystemIdle);
                    return;
                }

                //程序退出将会结束线程
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    this.chooseFilesBtn.IsEnabled = true;
                    this.startBtn.IsEnabled = true;
                    // The trial counter goes up only after a whole batch succeeds, not per file.
                    Settings.Default.s2tNum = Settings.Default.s2tNum + 1;
                    Settings.Default.Save();
                }), DispatcherPriority.SystemIdle);
            }
            ).BeginInvoke(null, null);
        }

        void forSpeech2Text()
        {
            // Files are handled one after another on the worker thread, in list order.
            foreach (VoiceFileInfo vfi in this._li)
            {
                forSpeech2TextOne(vfi);
            }
        }

        void forSpeech2TextOne(VoiceFileInfo vfi)
        {
            vfi.Status = "转写中...";
            // Setting ItemsSource to null and back makes the grid build its rows again from the
            // current property values, so the new status shows.
            this.Dispatcher.BeginInvoke(new Action(() => {
                this.dataGrid.ItemsSource = null;
                this.dataGrid.ItemsSource = this._li;
            }), DispatcherPriority.SystemIdle);

            ResamplerOne(vfi);
            List<DataResult> drs = doSpeech2TextOne(vfi);
            // The slice results are saved together after all slices of this file are done.
            OperateSaveFile.saveResult(vfi.Path, drs, "LFASR_STANDARD_RECORDED_AUDIO");

            vfi.Status = "转写完成";
            vfi.type = "录音转写";
            vfi.operateTime = DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToShortTimeString();
            this.Dispatcher.BeginInvoke(new Action(() => {
                this.dataGrid.ItemsSource = null;
                this.dataGrid.ItemsSource = this._li;

                // Saving the log and serializing the entry to JSON run on the UI thread, after the
                // status fields above are set.
                OperateSaveFile.saveLog(vfi);
                #region 阿里云日志
                string str = JsonConvert.SerializeObject(vfi);
                AlibabaLog.PutData(AlibabaLog.Lyzx, str, "s2t");


                #endregion

            }), DispatcherPriority.SystemIdle);
        }

        void ResamplerOne(VoiceFileInfo vfi)
        {
            // A WAV already at 16000 Hz, 16 bits and one channel is used directly; any other file
            // is converted.
            if ((vfi.Path.EndsWith(".wav") || vfi.Path.EndsWith(".WAV")) && util.FFmpegUtil.IsWaveFormat(vfi.Path, 16000, 16, 1))
            {
                vfi.tempPath = vfi.Path;
            }
            else
            {
                // E.g. rec.mp3 becomes temp\rectemp.wav; a name without a dot makes Substring
                // throw, which ends the batch in startBtn_Click.
                vfi.tempPath = string.Format("temp\\{0}temp.wav", vfi.Name.Substring(0, vfi.Name.LastIndexOf('.')));
                util.FFmpegUtil.Convert(vfi.Path, vfi.tempPath, 16000, 16, 1, false);
            }
        }

        List<DataResult> doSpeech2TextOne(VoiceFileInfo vfi)
        {
            List<DataResult> ret = new List<DataResult>();
            List<TimeSpan> splitPoints = getSplitPoint(vfi);
            // Each pair of neighbouring points is one slice, so n points give n-1 slices.
            for (int i = 1; i < splitPoints.Count; i++)
            {
                // An unregistered user's slice is transcribed only if it starts at or before 5:00.
                // With 5-second slices, 300-305 s is still transcribed. The slice starting at 305
                // s is replaced by a notice entry, and the loop stops.
                if (splitPoints.ElementAt(i - 1).CompareTo(TimeSpan.FromMinutes(5)) > 0 && !Settings.Default.isRegistered)
                {
                    DataResult dr = new DataResult();
                    dr.Bg = (int)(splitPoints.ElementAt(i - 1).TotalMilliseconds);
                    dr.Ed = (int)(splitPoints.ElementAt(i).TotalMilliseconds);
                    dr.Onebest = "-----------未注册版为您试转前5分钟---------";
                    showSpeech2TextPart(dr, vfi);
                    ret.Add(dr);
                    break;
                }
                ret.Add(doSpeech2TextPart(vfi, splitPoints.ElementAt(i - 1), splitPoints.ElementAt(i)));
            }
            return ret;
        }

        /// <summary>
        /// Example: a 12.5 s file with splitSecond 5 gives count 12/5 = 2, so points 0, 5 and 10.
        /// The remainder 2.5 then adds 12.5, giving slices 0-5, 5-10 and 10-12.5. A 10 s file gives
        /// 0, 5, 10 with nothing added. A file under one second gives only 0, so no slices.
        /// </summary>
        List<TimeSpan> getSplitPoint(VoiceFileInfo vfi)
        {
            List<TimeSpan> ret = new List<TimeSpan>();
            {
                //按时间分割
                int count = (int)vfi.Len.TotalSeconds / this.splitSecond;
                for (int i = 0; i < count + 1; i++)
                {
                    ret.Add(TimeSpan.FromSeconds(i * this.splitSecond));
                }
            }
            if (vfi.Len.TotalSeconds % this.splitSecond > 0)
            {
                ret.Add(vfi.Len);
            }
            return ret;
        }

        DataResult doSpeech2TextPart(VoiceFileInfo vfi, TimeSpan start, TimeSpan end)
        {
            try
            {
                // A start after the end yields a null entry without a native call.
                if (start.CompareTo(end) > 0)
                {
                    return null;
                }
                this.showProgress(vfi, start);
                DataResult dr = new DataResult();
                dr.Bg = (int)(start.TotalMilliseconds);
                dr.Ed = (int)(end.TotalMilliseconds);
                // The slice file is named after its start time, e.g. 1:02:05 gives temp\1-2-5.wav;
                // a later file with a slice at the same start overwrites it.
                string segFileName = string.Format("temp\\{0}-{1}-{2}.wav", start.Hours, start.Minutes, start.Seconds);

                DazzleUI2.Demo.util.FFmpegUtil.GetSegment(vfi.tempPath, segFileName, start, end, false);

                // Blocks the worker until the native call returns the text for this slice.
                dr.Onebest = Marshal.PtrToStringAnsi(speech_to_text(this.login_params, this.session_begin_params, segFileName));

                showSpeech2TextPart(dr, vfi);
                this.showProgress(vfi, end);
                return dr;
            }
            catch (Exception ex)
            {
                // A failing slice is reported and gives null, and the loop in doSpeech2TextOne
                // goes on with the next slice.
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    MessageBox.Show("出错了：" + ex.Message);
                }), DispatcherPriority.SystemIdle);
            }
            return null;
        }

        private void showProgress(VoiceFileInfo vfi, TimeSpan reached)
        {
            this.Dispatcher.BeginInvoke(new Action(() => {
                // Percentage of the file's duration reached, e.g. 5 s of 20 s gives 25.
                int progress = (int)(reached.TotalSeconds / vfi.Len.TotalSeconds * 100);
                this.statusProgressbar.Value = progress;
                this.msgTextBlock.Text = progress.ToString() + "%";
            }), DispatcherPriority.SystemIdle);
        }

        void showSpeech2TextPart(DataResult dr, VoiceFileInfo vfi)
        {
            // The text is appended to the on-screen box and to the per-file text file on the UI
            // thread, in slice order, since dispatcher callbacks at one priority run in the order
            // they were queued.
            this.Dispatcher.BeginInvoke(new Action(() => {
                this.richTextBox.AppendText(dr.Onebest);
                this.richTextBox.ScrollToEnd();

                AppendText(dr.Onebest, vfi);
            }), DispatcherPriority.SystemIdle);
        }

        /// <summary>
        /// FileMode.Append creates the file if missing, so results from earlier runs on the same
        /// audio stay and the new text is added after them.
        /// </summary>
        private void AppendText(string onebest, VoiceFileInfo vfi)
        {
            FileStream fs = new FileStream(vfi.Path + "-文稿-转写结果.txt", FileMode.Append);
            StreamWriter sw = new StreamWriter(fs);

            sw.Write(onebest);
            sw.Flush();
            sw.Close();
            fs.Close();
        }

        private void stopBtn_Click(object sender, RoutedEventArgs e)
        {

        }

        private void playBtn_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // When nothing is selected the first row is used; with an empty grid the null item
                // throws and the error is ignored.
                VoiceFileInfo vfi = (VoiceFileInfo)(this.dataGrid.SelectedItem);
                if (null == vfi)
                {
                    this.dataGrid.SelectedIndex = 0;
                    vfi = (VoiceFileInfo)(this.dataGrid.SelectedItem);
                }
                // Opens the audio with the program the shell associates with its type.
                Process.Start(vfi.Path);
            }
            catch (Exception)
            {
            }
        }

        private void openDocBtn_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                VoiceFileInfo vfi = (VoiceFileInfo)(this.dataGrid.SelectedItem);
                if (null == vfi)
                {
                    this.dataGrid.SelectedIndex = 0;
                    vfi = (VoiceFileInfo)(this.dataGrid.SelectedItem);
                }
                // Looks for a .doc result next to the audio file.
                string textPath = vfi.Path + "-文稿-转写结果.doc";
                if (File.Exists(textPath))
                {
                    Process.Start(textPath);
                }
                else
                {
                    MessageBox.Show("不存在该语音文件对应的转写结果");
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        private void openFolderBtn_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this.dataGrid.HasItems)
                {
                    // Only the first row's folder is opened, even when the files came from several
                    // folders.
                    FileInfo fi = new FileInfo(((VoiceFileInfo)(this.dataGrid.Items.GetItemAt(0))).Path);
                    Process.Start(fi.DirectoryName);
                }
                else
                {
                    MessageBox.Show("没有转写文件");
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        private void mandarinRBtn_Checked(object sender, RoutedEventArgs e)
        {
            // Each language handler replaces the whole session string; a change during a batch
            // applies to the slices that follow.
            session_begin_params = "sub = iat, domain = iat, language = zh_cn, accent = mandarin, sample_rate = 16000, result_type = plain, result_encoding = gb2312";
        }

        private void cantoneseRBtn_Checked(object sender, RoutedEventArgs e)
        {
            session_begin_params = "sub = iat, domain = iat, language = zh_cn, accent = cantonese, sample_rate = 16000, result_type = plain, result_encoding = gb2312";
        }

        private void enRBtn_Checked(object sender, RoutedEventArgs e)
        {
            session_begin_params = "sub = iat, domain = iat, language = en_us, sample_rate = 16000, result_type = plain, result_encoding = gb2312";
        }

        private void IntelligenceBtn_Checked(object sender, RoutedEventArgs e)
        {
            this.splitType = SplitType.Intelligence;
        }

        private void timerBtn_Checked(object sender, RoutedEventArgs e)
        {
            this.splitType = SplitType.Timer;
        }

        private void comboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            string s = e.AddedItems[0].ToString();
            // The item text must be a number followed by 秒, e.g. "10秒" gives 10; any other text
            // makes int.Parse throw.
            this.splitSecond = int.Parse(s.Replace("秒", ""));
        }

        private void editBtn_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Same fallback to the first row as the other buttons, but an empty grid gets a
                // message here instead of an error.
                VoiceFileInfo vfi = (VoiceFileInfo)(this.dataGrid.SelectedItem);
                if (null == vfi)
                {
                    this.dataGrid.SelectedIndex = 0;
                    vfi = (VoiceFileInfo)(this.dataGrid.SelectedItem);
                }
                if (null == vfi)
                {
                    MessageBox.Show("没有录音文件");
                    return;
                }
                // The edit window is modal, so this page waits until it closes.
                EditWindow edw = new EditWindow(vfi);
                edw.ShowDialog();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Chooses how a file is cut into slices; only Timer affects the cutting in getSplitPoint.
        /// </summary>
        private enum SplitType
        {
            Intelligence,
            Timer
        }
    }
}
