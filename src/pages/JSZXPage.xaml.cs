/*
 * Runs the batch speech-to-text screen. Choosing files fills the shared _li list with
 * VoiceFileInfo entries, adds up their durations and asks the server whether enough paid time
 * remains. Starting a run copies the option checkboxes into one S2TParam and starts a 100 ms UI
 * timer for the progress bar. It then runs a background delegate that converts unsupported
 * formats, submits each file and polls every 15 seconds until no file is still in progress. The
 * worker and the UI share _li and _status, and the worker reaches controls only through
 * Dispatcher.BeginInvoke, mostly via ChangeUI.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using ICSharpCode.SharpZipLib.Zip;
using WpfSplit;

namespace DazzleUI2.Demo.pages
{
    /// <summary>
    /// JSZXPage.xaml 的交互逻辑
    /// </summary>
    public partial class JSZXPage : Page
    {
        /// <summary>
        /// Loads the saved option settings into the checkboxes. The keyword box is only filled when
        /// a non-blank value was saved, so otherwise it keeps its XAML default.
        /// </summary>
        public JSZXPage()
        {
            InitializeComponent();
            this.retentiveModalWordsCheckBox.IsChecked = Demo.Properties.Settings.Default.retentiveModalWords;
            this.distinguishSpeakerCheckBox.IsChecked = Demo.Properties.Settings.Default.distinguishSpeaker;
            this.srtCheckBox.IsChecked = Demo.Properties.Settings.Default.hasParticiple;
            if (!string.IsNullOrWhiteSpace(Demo.Properties.Settings.Default.keywords))
            {
                this.keywordsTextBox.Text = Demo.Properties.Settings.Default.keywords;
            }
        }

        /// <summary>
        /// Created anew for each run and set to null once stopped, either by DoShowProgress in the
        /// S2Ted case or by the worker's final callback. The null checks in both places keep the
        /// second stop from failing.
        /// </summary>
        private DispatcherTimer dispatcherTimer;
        /// <summary>
        /// Total seconds of the chosen audio, taken before _needTS is turned into an estimate.
        /// </summary>
        private int _seconds;
        /// <summary>
        /// Tick counter for ShowProgress. It runs from 0 to 9 and also sets the small sideways
        /// offset of the progress image.
        /// </summary>
        private int times;

        /// <summary>
        /// The chosen files. The same list is the DataGrid's DataContext and is changed in place by
        /// the background worker.
        /// </summary>
        private List<Demo.util.VoiceFileInfo> _li = new List<Demo.util.VoiceFileInfo>();
        /// <summary>
        /// Written by the worker thread and read by DoShowProgress on the UI thread to choose which
        /// stage of the progress bar to draw.
        /// </summary>
        private S2TStatus _status = S2TStatus.LoadingFile;
        /// <summary>
        /// Holds the summed audio length while files are chosen, then one fifth of it as the
        /// estimated run time shown to the user.
        /// </summary>
        private TimeSpan _needTS = TimeSpan.Zero;
        private TimeSpan _PassedTS = TimeSpan.Zero;
        /// <summary>
        /// One instance shared by all files in a run. translateBtn_Click fills it before the worker
        /// starts, and TransferFormat and SendS2t read it.
        /// </summary>
        private Demo.ifly.dto.S2TParam _s2TParam = new ifly.dto.S2TParam();
        /// <summary>
        /// Shows or hides the account and options panel (megrid), which starts out hidden.
        /// </summary>
        private void setBtn_Click(object sender, RoutedEventArgs e)
        {
            if (this.megrid.Visibility == Visibility.Visible)
            {
                this.megrid.Visibility = Visibility.Hidden;
            }
            else
            {
                this.megrid.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Saves the option checkboxes and the keyword text. Settings.Save also stores any other
        /// settings already changed, such as jszx_type set by the radio buttons.
        /// </summary>
        private void saveBtn_Click(object sender, RoutedEventArgs e)
        {
            Demo.Properties.Settings.Default.retentiveModalWords = this.retentiveModalWordsCheckBox.IsChecked == true;
            Demo.Properties.Settings.Default.distinguishSpeaker = this.distinguishSpeakerCheckBox.IsChecked == true;
            Demo.Properties.Settings.Default.hasParticiple = this.srtCheckBox.IsChecked == true;
            Demo.Properties.Settings.Default.keywords = this.keywordsTextBox.Text;
            Demo.Properties.Settings.Default.Save();
            MessageBox.Show("保存成功");
        }

        /// <summary>
        /// Both buttons are enabled first so that a new selection can be made after a run. A failed
        /// time check below turns the start button off again.
        /// </summary>
        private void chooseFileBtn_Click(object sender, RoutedEventArgs e)
        {
            chooseFileBtn.IsEnabled = true;
            translateBtn.IsEnabled = true;
            try
            {
                // A null result means no files were chosen; the previous list and grid stay as
                // they were.
                string[] ss = CommonTools.chooseFile(null);
                if (ss == null)
                {
                    return;
                }
                if (ss.Length > 100)
                {
                    MessageBox.Show("一次最大能选择100个文件");
                    return;
                }
                // Unregistered copies accept one file per run and are blocked once s2tNum is above
                // 6, that is from the seventh use on. Both limits are checked again when the run
                // starts.
                if (!Demo.Properties.Settings.Default.isRegistered && ss.Count() > 1)
                {
                    _li.Clear();
                    MessageBox.Show("未注册版一次只能选择一个文件");
                    return;
                }
                if (!Demo.Properties.Settings.Default.isRegistered && Demo.Properties.Settings.Default.s2tNum > 6)
                {
                    _li.Clear();
                    MessageBox.Show("未注册版最多只能试用7次");
                    return;
                }

                // The list is rebuilt from scratch on each selection, so earlier files are dropped
                // even if they were never sent.
                _li.Clear();
                _needTS = TimeSpan.Zero;
                foreach (string path in ss)
                {
                    Demo.util.VoiceFileInfo vfi = new Demo.util.VoiceFileInfo();
                    vfi.Path = path;
                    vfi.type = "在线转写";
                    vfi.Status = "新添加";
                    // Reads the duration from the media file. A file it cannot read throws, which
                    // ends up in the catch below.
                    vfi.Len = Demo.util.FFmpegUtil.GetVideoDuration(path);
                    vfi.Name = vfi.Path.Substring(vfi.Path.LastIndexOf(@"\") + 1);
                    // tempPath starts as the original path and is only replaced when
                    // TransferFormat converts the file.
                    vfi.tempPath = vfi.Path;
                    vfi.tempLen = vfi.Len;

                    _li.Add(vfi);

                    _needTS = _needTS.Add(vfi.Len);
                }
                // Compares the total length of all files with the remaining paid time. Any lookup
                // failure also counts as not enough time.
                if (!IsHaveEnoughTime(_needTS))
                {
                    chooseFileBtn.IsEnabled = true;
                    translateBtn.IsEnabled = false;
                    MessageBox.Show("剩余时长不足，请先充值");
                    return;
                }

                // Setting the DataContext to null first makes the grid read the same List again,
                // because a List gives no change notices.
                dataGrid.DataContext = null;
                dataGrid.DataContext = _li;
                _seconds = (int)_needTS.TotalSeconds;
                // The estimate is one fifth of the audio length: 10 minutes of audio gives
                // _seconds = 600 and an estimate of 00:02:00.
                _needTS = TimeSpan.FromSeconds(_needTS.TotalSeconds / 5);

                _status = S2TStatus.Init;
                _PassedTS = TimeSpan.Zero;
                DoShowProgress(0);
                progressGrid.Visibility = Visibility.Hidden;
            }
            catch (Exception ex)
            {
                // Any failure while reading the files shows the message and then tries to open a
                // help page in the browser. A failure to open the browser is ignored.
                System.Windows.MessageBox.Show(String.Format("Not a supported input file ({0})", ex.Message));
                try
                {
                    System.Diagnostics.Process.Start("https://www.speechtool.example/notsupport.html");
                }
                catch (Exception) { }
            }
        }

        /// <summary>
        /// Repeats the registration limits, because the settings may have changed since the files
        /// were chosen.
        /// </summary>
        private void translateBtn_Click(object sender, RoutedEventArgs e)
        {
            if (_li.Count < 1)
            {
                MessageBox.Show("请选择需要转写的文件");
                return;
            }
            if (!Demo.Properties.Settings.Default.isRegistered && _li.Count() > 1)
            {
                MessageBox.Show("未注册版一次只能选择一个文件");
                return;
            }
            if (!Demo.Properties.Settings.Default.isRegistered && Demo.Properties.Settings.Default.s2tNum > 6)
            {
                _li.Clear();
                MessageBox.Show("未注册版最多只能试用7次");
                return;
            }
            chooseFileBtn.IsEnabled = false;
            translateBtn.IsEnabled = false;

            this.progressGrid.Visibility = Visibility.Visible;
            // The timer runs on the UI thread and ticks every 100 ms. ShowProgress turns the ticks
            // into elapsed seconds and into the bar animation.
            this.dispatcherTimer = new DispatcherTimer(DispatcherPriority.Render);
            this.dispatcherTimer.Tick += new EventHandler(ShowProgress);
            this.dispatcherTimer.Interval = new TimeSpan(0, 0, 0, 0, 100);
            this.dispatcherTimer.IsEnabled = true;
            this.dispatcherTimer.Start();
            // These options must be copied before the worker starts, because the worker reads
            // _s2TParam and must not touch the checkboxes.
            this._s2TParam.RetentiveModalWords = this.retentiveModalWordsCheckBox.IsChecked == true;
            this._s2TParam.DistinguishSpeaker = this.distinguishSpeakerCheckBox.IsChecked == true;
            this._s2TParam.Keywords = this.keywordsTextBox.Text;
            this._s2TParam.HasParticiple = this.srtCheckBox.IsChecked == true;

            // The steps run in a fixed order: every file is converted before any is sent, and
            // polling starts only after all sends. GetResult loops only while _status is S2Ting,
            // so the status must be set before the call.
            Action worker = delegate()
            {
                try
                {
                    _status = S2TStatus.LoadingFile;
                    TransferFormat();
                    SendS2t();
                    _status = S2TStatus.Loaded;
                    _status = S2TStatus.S2Ting;
                    GetResult();
                }
                catch (Exception ex)
                {
                    // A failed step, such as a conversion, ends the run; the message is shown and
                    // the final callback below still stops the timer and brings the buttons back.
                    this.Dispatcher.BeginInvoke(DispatcherPriority.SystemIdle, (Action)delegate()
                    {
                        MessageBox.Show("出错了。" + ex.Message);
                    });
                }
                // The three-second pause leaves the final S2Ted state on screen before the buttons
                // come back.
                Thread.Sleep(3000);
                this.Dispatcher.BeginInvoke(DispatcherPriority.SystemIdle, (Action)delegate()
                {
                    if (this.dispatcherTimer != null)
                    {
                        this.dispatcherTimer.Stop();
                        this.dispatcherTimer = null;
                    }
                    chooseFileBtn.IsEnabled = true;
                    translateBtn.IsEnabled = true;
                });
            };
            // Runs the delegate asynchronously on a thread-pool thread, so the UI stays responsive
            // during conversion, upload and polling.
            worker.BeginInvoke(null, null);
        }

        /**
         * 根据转写状态，是否转写中，决定取转写结果文件。
         */
        private void GetResult()
        {
            // Each pass waits 15 seconds and then asks for results of the files still marked
            // "转写中...". The loop ends when no file in _li is still marked "转写中...", so files
            // that failed to send or to transcribe end it too.
            while (_status == S2TStatus.S2Ting)
            {
                Thread.Sleep(15 * 1000);
                bool end = true;
                foreach (Demo.util.VoiceFileInfo vfi in _li)
                {
                    if ("转写中...".Equals(vfi.Status))
                    {
                        // Each reply goes through ForResult, which changes the status only for a
                        // failure or a finished transcript.
                        string result = Demo.ifly.LfasrSDKUtil.GetS2TResult(vfi, true);
                        ForResult(vfi, result);
                    }
                    if ("转写中...".Equals(vfi.Status))
                    {
                        end = false;
                    }
                }
                if (end)
                {
                    _status = S2TStatus.S2Ted;
                }
            }
        }

        /**
         * 判断转写成功还是失败，并更新和保存
         */
        private void ForResult(Demo.util.VoiceFileInfo vfi, string data)
        {
            // An empty reply leaves the file in progress to be asked again next pass. A reply
            // starting with "fail" marks it failed, and "progressing" means not ready yet.
            if (string.IsNullOrWhiteSpace(data))
            {
                return;
            }
            if (data.StartsWith("fail"))
            {
                vfi.Status = "转写失败";
                ChangeUI(vfi.Path + data);
                return;
            }
            if (data.StartsWith("progressing"))
            {
                return;
            }
            // Any other non-empty reply is taken as the transcript text. It is marked done and
            // saved.
            vfi.Status = "转写完成";
            ChangeUI(vfi.Path + "转写完成");

            saveResult(vfi, data);
        }

        private void saveResult(Demo.util.VoiceFileInfo vfi, string data)
        {
            // Uses saveResult20 when the file carries parameters that either drop modal words or
            // ask for word segmentation. Otherwise, or when no parameters are attached, it uses
            // saveResult, which is also told whether the copy is registered.
            if (vfi.s2TParam != null)
            {
                if (!vfi.s2TParam.RetentiveModalWords || vfi.s2TParam.HasParticiple)
                {
                    UIShell.WpfShellPlugin.OperateSaveFile.saveResult20(data, vfi);
                    return;
                }
            }
            UIShell.WpfShellPlugin.OperateSaveFile.saveResult(data, vfi, Demo.Properties.Settings.Default.isRegistered);
        }

        /**
         * 发送转写请求
         */
        private void SendS2t()
        {
            // Sends files one after another. A file that fails to send is marked "加载失败" and the
            // rest are still sent.
            foreach (Demo.util.VoiceFileInfo vfi in _li)
            {
                vfi.Status = "加载中...";
                ChangeUI(vfi.Path + "加载中...");
                if (Demo.ifly.LfasrSDKUtil.SendS2T(vfi, _s2TParam))
                {
                    vfi.Status = "转写中...";
                    // Records the task on the server with the registration code, task id,
                    // credentials, length in whole seconds, job type and path. This happens right
                    // after a successful send, before any result exists.
                    Util.OperateHttpWeb.addS2TLog(Demo.Properties.Settings.Default.RegisterCode, vfi.Taskid, vfi.appid, vfi.secret_key, (int)vfi.Len.TotalSeconds, vfi.LfasrType, vfi.Path);
                    ChangeUI(vfi.Path + "转写中...");
                    // Runs on the UI thread. It stamps the time of the operation, writes the local
                    // log entry and sends the file's details as compact JSON to the log service.
                    this.Dispatcher.BeginInvoke(DispatcherPriority.SystemIdle, (Action)delegate()
                    {
                        vfi.operateTime = DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToShortTimeString();
                        UIShell.WpfShellPlugin.OperateSaveFile.saveLog(vfi, _s2TParam);
                        Newtonsoft.Json.Linq.JObject logObject = Newtonsoft.Json.Linq.JObject.FromObject(vfi);
                        // Removes the secret_key property from the JSON copy so the key is not
                        // included in the log entry.
                        logObject.Remove("secret_key");
                        string json = logObject.ToString(Newtonsoft.Json.Formatting.None);
                        Demo.log.AlibabaLog.PutData(Demo.log.AlibabaLog.Zxzx, json, "s2t");
                    });
                }
                else
                {
                    vfi.Status = "加载失败";
                    ChangeUI(vfi.Path + "加载失败");
                }
            }
        }

        /**
         * 转格式
         */
        private void TransferFormat()
        {
            // Every file gets a job type. The telephony type is used when speaker separation is
            // on, and the standard type otherwise.
            foreach (Demo.util.VoiceFileInfo vfi in _li)
            {
                vfi.LfasrType = "LFASR_STANDARD_RECORDED_AUDIO";
                if (this._s2TParam.DistinguishSpeaker == true)
                {
                    vfi.LfasrType = "LFASR_TELEPHONY_RECORDED_AUDIO";
                }
                vfi.Status = "转格式...";
                ChangeUI(vfi.Path + "转格式...");
                // tempPath is reset to the original path first, so a supported file is sent as it
                // is even if an earlier run had converted it.
                vfi.tempPath = vfi.Path;
                if (notSupported(vfi))
                {
                    DoTransferFormat(vfi);
                }
            }
        }
        /// <summary>
        /// Writes an mp3 under the relative temp folder, named from the file name without its
        /// extension plus "temp": "talk.wma" becomes temp\talktemp.mp3. A name with no dot makes
        /// LastIndexOf return -1, and Substring then throws.
        /// </summary>
        private void DoTransferFormat(Demo.util.VoiceFileInfo vfi)
        {
            vfi.tempPath = string.Format(@"temp\{0}temp.mp3", vfi.Name.Substring(0, vfi.Name.LastIndexOf('.')));
            Demo.util.FFmpegUtil.Convert(vfi.Path, vfi.tempPath, 16000, 16, 1, false);
        }
        /// <summary>
        /// Compares the lower-cased path with a fixed list of endings. "Talk.WAV" is sent as it is,
        /// while "talk.wma" or "clip.mp4" is converted.
        /// </summary>
        private bool notSupported(Demo.util.VoiceFileInfo vfi)
        {
            string path = vfi.Path.ToLower();
            if (path.EndsWith(".wav") || path.EndsWith(".flac") || path.EndsWith("mp3") || path.EndsWith(".opus") || path.EndsWith(".m4a"))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Safe to call from the worker because all work is queued to the UI thread. Each call
        /// writes the message to the local log, rebinds the grid so changed statuses appear and
        /// shows the message.
        /// </summary>
        private void ChangeUI(string msg)
        {
            this.Dispatcher.BeginInvoke(DispatcherPriority.SystemIdle, (Action)delegate()
            {
                UIShell.WpfShellPlugin.OperateSaveFile.saveLog(msg);
                dataGrid.DataContext = null;
                dataGrid.DataContext = _li;
                this.msgTb.Text = msg;
            });
        }
        /// <summary>
        /// The counter counts ticks 1 to 9, and on the tenth tick it goes back to 0 and adds one
        /// second to the elapsed time. The drawing is queued at idle priority behind other UI work.
        /// </summary>
        private void ShowProgress(object sender, EventArgs e)
        {
            times++;
            if (times >= 10)
            {
                times = 0;
                _PassedTS = _PassedTS.Add(TimeSpan.FromSeconds(1));
            }
            this.Dispatcher.BeginInvoke(DispatcherPriority.SystemIdle, (Action)delegate()
            {
                DoShowProgress(times);
            });
        }
        /// <summary>
        /// The bar is 600 wide with 24-pixel ends. Init shows the empty track from 24 with width
        /// 552. LoadingFile and Loaded start the track at 200 with width 352 and fill 152. S2Ting
        /// and S2Ted fill the full 552. The number images turn blue one by one as stages are
        /// reached.
        /// </summary>
        private void DoShowProgress(int times)
        {
            progressTb.Text = String.Format("转写预计需要时间：{0}  已经转写时间：{1}", _needTS.ToString(@"hh\:mm\:ss"), _PassedTS.ToString(@"hh\:mm\:ss"));
            double allwidth = 600;
            switch (_status)
            {
                case S2TStatus.Init:
                    progressBgImg.Margin = new Thickness(24, 0, 0, 0);
                    progressBgImg.Width = allwidth - 48;
                    progressImg.Width = 0;

                    num1Img.Source = new BitmapImage(new Uri("/Skin/num/gray1.jpg", System.UriKind.Relative));
                    num2Img.Source = new BitmapImage(new Uri("/Skin/num/gray2.jpg", System.UriKind.Relative));
                    num3Img.Source = new BitmapImage(new Uri("/Skin/num/gray3.jpg", System.UriKind.Relative));
                    num4Img.Source = new BitmapImage(new Uri("/Skin/num/gray4.jpg", System.UriKind.Relative));
                    break;
                case S2TStatus.LoadingFile:
                    progressBgImg.Margin = new Thickness(allwidth / 3, 0, 0, 0);
                    progressBgImg.Width = allwidth / 3 * 2 - 48;
                    progressImg.Width = allwidth / 3 - 48;

                    num1Img.Source = new BitmapImage(new Uri("/Skin/num/blue1.jpg", System.UriKind.Relative));
                    break;
                case S2TStatus.Loaded:
                    progressBgImg.Margin = new Thickness(allwidth / 3, 0, 0, 0);
                    progressBgImg.Width = allwidth / 3 * 2 - 48;
                    progressImg.Width = allwidth / 3 - 48;

                    num1Img.Source = new BitmapImage(new Uri("/Skin/num/blue1.jpg", System.UriKind.Relative));
                    num2Img.Source = new BitmapImage(new Uri("/Skin/num/blue2.jpg", System.UriKind.Relative));
                    break;
                case S2TStatus.S2Ting:
                    progressBgImg.Width = 0;
                    progressImg.Width = allwidth - 48;

                    num1Img.Source = new BitmapImage(new Uri("/Skin/num/blue1.jpg", System.UriKind.Relative));
                    num2Img.Source = new BitmapImage(new Uri("/Skin/num/blue2.jpg", System.UriKind.Relative));
                    num3Img.Source = new BitmapImage(new Uri("/Skin/num/blue3.jpg", System.UriKind.Relative));
                    break;
                case S2TStatus.S2Ted:
                    progressBgImg.Width = 0;
                    progressImg.Width = allwidth - 48;
                    num1Img.Source = new BitmapImage(new Uri("/Skin/num/blue1.jpg", System.UriKind.Relative));
                    num2Img.Source = new BitmapImage(new Uri("/Skin/num/blue2.jpg", System.UriKind.Relative));
                    num3Img.Source = new BitmapImage(new Uri("/Skin/num/blue3.jpg", System.UriKind.Relative));
                    num4Img.Source = new BitmapImage(new Uri("/Skin/num/blue4.jpg", System.UriKind.Relative));
                    // Reaching S2Ted stops the timer, so the elapsed time stops growing and the
                    // text below replaces the estimate with the actual time.
                    if (this.dispatcherTimer != null)
                    {
                        this.dispatcherTimer.Stop();
                        this.dispatcherTimer = null;
                    }
                    progressTb.Text = String.Format("转写完成  实际转写时间：{0}", _PassedTS.ToString("c"));
                    break;
            }
            // Shifts the filled image right by 3 pixels per tick: times 0 to 9 gives left margins
            // from 24 to 51, a small repeating motion.
            progressImg.Margin = new Thickness(24 + times * 3, 0, 0, 0);
        }

        /// <summary>
        /// Asks the server for the remaining seconds of the registration code. The answer is parsed
        /// by position: the digits are taken from nine characters after "seconds" up to two
        /// characters before "secretKey". In a reply such as "seconds":3600,"secretKey" that yields
        /// 3600. Missing keys, a bad number or a failed call all return false.
        /// </summary>
        private bool IsHaveEnoughTime(TimeSpan time)
        {
            try
            {
                string m = "/xfYun/getTime";
                Dictionary<string, string> dics = new Dictionary<string, string>();
                dics.Add("registerCode", Demo.Properties.Settings.Default.RegisterCode);
                string result = Demo.alibaba.api.ApiUtil.get(m, dics);
                int first = result.IndexOf("seconds");
                int third = result.IndexOf("secretKey");
                TimeSpan tempTS = TimeSpan.FromSeconds(int.Parse(result.Substring(first + 9, third - first - 11)));
                // Returns true when the requested time is equal to or less than the remaining
                // time.
                if (time.CompareTo(tempTS) > 0)
                {
                    return false;
                }
                return true;
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                return false;
            }
        }

        /// <summary>
        /// Opens the history window as a modal dialog.
        /// </summary>
        private void resultBtn_Click(object sender, RoutedEventArgs e)
        {
            HistoryWindow historyWindow = new HistoryWindow();
            historyWindow.ShowDialog();
        }

        /// <summary>
        /// Opens the folder of the first file in the grid, not of the selected one. Errors are only
        /// written to the console.
        /// </summary>
        private void openFolderBtn_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this.dataGrid.HasItems)
                {
                    Demo.util.VoiceFileInfo vfi = (Demo.util.VoiceFileInfo)this.dataGrid.Items.GetItemAt(0);
                    System.IO.FileInfo fi = new System.IO.FileInfo(vfi.Path);
                    System.Diagnostics.Process.Start(fi.DirectoryName);
                }
                else
                {
                    System.Windows.MessageBox.Show("没有转写文件");
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Plays the selected file, or selects and plays the first one when none is selected. If
        /// the grid is empty, vfi stays null and the exception ends up in the catch.
        /// </summary>
        private void playBtn_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Demo.util.VoiceFileInfo vfi = (Demo.util.VoiceFileInfo)this.dataGrid.SelectedItem;
                if (vfi == null && this.dataGrid.HasItems)
                {
                    this.dataGrid.SelectedIndex = 0;
                    vfi = (Demo.util.VoiceFileInfo)this.dataGrid.SelectedItem;
                }
                System.Diagnostics.Process.Start(vfi.Path);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        private void openDocBtn_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Demo.util.VoiceFileInfo vfi = (Demo.util.VoiceFileInfo)this.dataGrid.SelectedItem;
                if (vfi == null && this.dataGrid.HasItems)
                {
                    this.dataGrid.SelectedIndex = 0;
                    vfi = (Demo.util.VoiceFileInfo)this.dataGrid.SelectedItem;
                }
                // The transcript document is looked for next to the audio file, with
                // "-文稿-转写结果.doc" added to the full original path.
                string filepath = vfi.Path + "-文稿-转写结果.doc";
                if (System.IO.File.Exists(filepath))
                {
                    System.Diagnostics.Process.Start(filepath);
                }
                else
                {
                    System.Windows.MessageBox.Show("不存在该语音文件对应的转写结果");
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Opens the editor for the selected file, or for the first one when nothing is selected.
        /// </summary>
        private void editBtn_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Demo.util.VoiceFileInfo vfi = (Demo.util.VoiceFileInfo)this.dataGrid.SelectedItem;
                if (vfi == null && this.dataGrid.HasItems)
                {
                    this.dataGrid.SelectedIndex = 0;
                    vfi = (Demo.util.VoiceFileInfo)this.dataGrid.SelectedItem;
                }
                EditWindow editWindow = new EditWindow(vfi);
                editWindow.ShowDialog();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Changes only the in-memory setting and fills the account boxes from the stored standard
        /// credentials. The choice is written to disk only when saveBtn_Click calls Save.
        /// </summary>
        private void zhRadioBtn_Checked(object sender, RoutedEventArgs e)
        {
            Demo.Properties.Settings.Default.jszx_type = "standard";
            this.appidTBox.Text = Demo.Properties.Settings.Default.appid_standard;
            this.secret_keyTBox.Password = Demo.Properties.Settings.Default.secret_key_standard;
            this.tips.Text = "目前支持的格式有：mp3、wav、wma、aiff、aac、m4a、mp4、avi、mov、rmvb、rm、asf、wmv。";
        }

        /// <summary>
        /// Same as zhRadioBtn_Checked, but for the stored phone credentials and the "phone" type.
        /// </summary>
        private void enRadioBtn_Checked(object sender, RoutedEventArgs e)
        {
            Demo.Properties.Settings.Default.jszx_type = "phone";
            this.appidTBox.Text = Demo.Properties.Settings.Default.appid_phone;
            this.secret_keyTBox.Password = Demo.Properties.Settings.Default.secret_key_phone;
            this.tips.Text = "目前支持的格式有：mp3、wav、wma、aiff、aac、m4a、mp4、avi、mov、rmvb、rm、asf、wmv。";
        }

        /// <summary>
        /// Opens the recharge window as a modal dialog.
        /// </summary>
        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            window.RechargeWindow rechargeWindow = new window.RechargeWindow();
            rechargeWindow.ShowDialog();
        }
        /// <summary>
        /// Opens the account query page in the browser with the registration code appended as the
        /// query string. Any failure to start the browser is ignored.
        /// </summary>
        private void Hyperlink_Click_1(object sender, RoutedEventArgs e)
        {
            try
            {
                System.Diagnostics.Process.Start("https://www.speechtool.example/110.html?" + Demo.Properties.Settings.Default.RegisterCode);
            }
            catch (Exception) { }
        }

    }
}
