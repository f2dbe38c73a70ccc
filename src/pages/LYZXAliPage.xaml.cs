/*
 * Takes up to ten chosen recordings through four stages on a background thread: format conversion,
 * upload to object storage (split into hour-long pieces for the multi-domain and telephone models),
 * submission to the recognition service, and result retrieval, after which the uploaded objects are
 * deleted. The field appKeyAli, set by the model radio buttons, selects the branch taken in every
 * stage. The list _li carries each entry's paths, object keys and task ids from one stage to the
 * next. The worker thread writes _status while a 100 ms dispatcher timer on the UI thread reads it
 * to redraw the four-step progress display and elapsed time. Trial limits for unregistered users
 * are checked before a run and enforced again inside the stages by trimming audio to five minutes.
 */
using Aliyun.OSS.Samples;
using DazzleUI2.Demo.log;
using DazzleUI2.Demo.Properties;
using DazzleUI2.Demo.util;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using WpfSplit;

namespace DazzleUI2.Demo.pages
{
    /// <summary>
    /// lyzxalipage.xaml 的交互逻辑
    /// </summary>
    public partial class LYZXAliPage : Page
    {
        /// <summary>
        /// Model identifier sent to the service and compared as a literal in every stage; its
        /// initial value matches the radio button checked in the markup.
        /// </summary>
        string appKeyAli = "nls-service-multi-domain";

        /// <summary>
        /// Entries for the current selection, filled by chooseFileBtn_Click, changed in place by
        /// each stage and bound to dataGrid.
        /// </summary>
        private List<VoiceFileInfo> _li = new List<VoiceFileInfo>();
        /// <summary>
        /// Current stage, written by the worker thread in forTranslate and read on each timer tick
        /// to choose the progress layout.
        /// </summary>
        private S2TStatus _status = S2TStatus.LoadingFile;
        /// <summary>
        /// Estimated run time, set to one sixth of the summed recording lengths when files are
        /// chosen.
        /// </summary>
        private TimeSpan _needTS = TimeSpan.Zero;
        /// <summary>
        /// Elapsed time shown on the page, advanced by one second for every ten timer ticks while
        /// the status is Loaded or S2Ting.
        /// </summary>
        private TimeSpan _PassedTS = TimeSpan.Zero;
        private System.Windows.Threading.DispatcherTimer dispatcherTimer;
        /// <summary>
        /// Tick counter cycling from 0 to 9; it drives both the elapsed-second count and the
        /// sliding offset of progressImg.
        /// </summary>
        int times = 0;
        public LYZXAliPage()
        {
            InitializeComponent();
        }

        private void generalZhBtn_Checked(object sender, RoutedEventArgs e)
        {
            appKeyAli = "通用中文识别模型";
        }

        private void generalEnBtn_Checked(object sender, RoutedEventArgs e)
        {
            appKeyAli = "通用英文识别模型";
        }

        private void multiDomainBtn_Checked(object sender, RoutedEventArgs e)
        {
            appKeyAli = "nls-service-multi-domain";
        }

        private void telephone8khzBtn_Checked(object sender, RoutedEventArgs e)
        {
            appKeyAli = "nls-service-telephone8khz";
        }

        private void translateBtn_Click(object sender, RoutedEventArgs e)
        {
            // The checks run in order: empty list, trial file count, trial run count, then online
            // verification, so the network call happens only when the cheaper checks pass.
            if (_li.Count < 1)
            {
                MessageBox.Show("请选择需要转写的文件");
                return;
            }
            // Unregistered users may run only one file at a time; chooseFileBtn_Click refuses
            // larger selections as well.
            if (!Settings.Default.isRegistered && _li.Count() > 1)
            {
                MessageBox.Show("未注册版一次只能选择一个文件");
                return;
            }
            // s2tNum counts started runs and is compared with "> 6", so counts 0 through 6 pass,
            // giving seven trials; the selection is cleared on refusal.
            if (!Settings.Default.isRegistered && Settings.Default.s2tNum > 6)
            {
                _li.Clear();
                MessageBox.Show("未注册版最多只能试用7次");
                return;
            }
            // Registered users are re-verified with the stored code on every run, and any reply
            // not containing "success" stops it; the call returns its reply directly, so the UI
            // thread waits for it.
            if (Settings.Default.isRegistered && !(Util.OperateHttpWeb.Verification(Settings.Default.RegisterCode).IndexOf("success") >= 0))
            {
                MessageBox.Show("您已经退出登录，请重新注册");
                return;
            }


            // The buttons stay disabled until the worker's completion callback re-enables them, so
            // a second run cannot start over the same list.
            chooseFileBtn.IsEnabled = false;
            translateBtn.IsEnabled = false;
            msgTb.Visibility = Visibility.Visible;
            msgTb.Text = "...";
            progressGrid.Visibility = Visibility.Visible;

            // Ticks every 100 ms at Render priority; ShowProgress counts these ticks to derive
            // elapsed seconds.
            dispatcherTimer = new System.Windows.Threading.DispatcherTimer(System.Windows.Threading.DispatcherPriority.Render) { Interval = new TimeSpan(0, 0, 0, 0, 100), IsEnabled = true };
            dispatcherTimer.Tick += ShowProgress;
            dispatcherTimer.Start();

            // The pipeline runs off the UI thread; every UI change made from inside it goes
            // through Dispatcher.BeginInvoke.
            Action action = () =>
            {
                try
                {
                    forTranslate();
                }
                catch (Exception exception)
                {
                    // Only exceptions that escape the stage methods arrive here, since each stage
                    // catches its own, reports it and returns false.
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        dispatcherTimer.Stop();
                        dispatcherTimer = null;
                        MessageBox.Show("出错了。" + exception.Message);
                    }), System.Windows.Threading.DispatcherPriority.SystemIdle, null);
                }
                // Queued whether the pipeline finished, stopped early or threw, so every started
                // run counts toward the trial limit; both callbacks use the same priority, so an
                // error message is queued ahead of this one.
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    chooseFileBtn.IsEnabled = true;
                    translateBtn.IsEnabled = true;

                    Settings.Default.s2tNum++;
                    Settings.Default.Save();
                }), System.Windows.Threading.DispatcherPriority.SystemIdle, null);
            };
            // Delegate BeginInvoke starts the action on a thread-pool thread and returns at once,
            // leaving the UI responsive.
            action.BeginInvoke(null, null);
        }

        private void ShowProgress(object sender, EventArgs e)
        {
            // Every tenth tick resets the counter and, only during the submission and retrieval
            // stages, adds one second to the elapsed time.
            times++;
            if (times >= 10)
            {
                times = 0;
                if (this._status == S2TStatus.Loaded || this._status == S2TStatus.S2Ting)
                {
                    this._PassedTS = this._PassedTS.Add(TimeSpan.FromSeconds(1));
                }
            }
            // The lambda reads the times field when it runs rather than when it is queued, and
            // SystemIdle priority lets other dispatcher work go first.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                DoShowProgress(times);
            }), System.Windows.Threading.DispatcherPriority.SystemIdle, null);
        }

        private void DoShowProgress(int times)
        {
            string tips = "";
            // The rerun suggestion is appended once elapsed passes the estimate; the ChangeFile,
            // LoadingFile and S2Ted cases replace the whole message, so it appears only in the
            // Init, Loaded and S2Ting layouts.
            if (_needTS.CompareTo(_PassedTS) < 0)
            {
                tips = "，超时，建议重转";
            }
            string msg = string.Format("转写预计需要时间：{0}  已经转写时间：{1}{2}", _needTS.ToString("hh\\:mm\\:ss"), _PassedTS.ToString("hh\\:mm\\:ss"), tips);
            // All bar geometry comes from the 600 px width of progressGrid with a 24 px inset on
            // each side; in the first stages, for example, the background bar starts at 200 px and
            // is 352 px wide while progressImg is 152 px wide.
            double whole = 600;
            switch (this._status)
            {
                case S2TStatus.Init:
                    progressBgImg.Margin = new Thickness(24, 0, 0, 0);
                    progressBgImg.Width = whole - 48;
                    progressImg.Width = 0;

                    num1Img.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("/Skin/num/gray1.jpg", UriKind.Relative));
                    num2Img.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("/Skin/num/gray2.jpg", UriKind.Relative));
                    num3Img.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("/Skin/num/gray3.jpg", UriKind.Relative));
                    num4Img.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("/Skin/num/gray4.jpg", UriKind.Relative));
                    break;
                case S2TStatus.ChangeFile:
                    msg = string.Format("转写预计需要时间：{0}  正在将文件转为合适的格式，如耗时较长，可手工处理", _needTS.ToString("hh\\:mm\\:ss"));
                    progressBgImg.Margin = new Thickness(whole / 3, 0, 0, 0);
                    progressBgImg.Width = whole / 3 * 2 - 48;
                    progressImg.Width = whole / 3 - 48;

                    num1Img.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("/Skin/num/blue1.jpg", UriKind.Relative));
                    break;
                case S2TStatus.LoadingFile:
                    msg = string.Format("转写预计需要时间：{0}  正在加载文件", _needTS.ToString("hh\\:mm\\:ss"));
                    progressBgImg.Margin = new Thickness(whole / 3, 0, 0, 0);
                    progressBgImg.Width = whole / 3 * 2 - 48;
                    progressImg.Width = whole / 3 - 48;

                    num1Img.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("/Skin/num/blue1.jpg", UriKind.Relative));
                    break;
                case S2TStatus.Loaded:
                    progressBgImg.Margin = new Thickness(whole / 3, 0, 0, 0);
                    progressBgImg.Width = whole / 3 * 2 - 48;
                    progressImg.Width = whole / 3 - 48;

                    num1Img.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("/Skin/num/blue1.jpg", UriKind.Relative));
                    num2Img.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("/Skin/num/blue2.jpg", UriKind.Relative));
                    break;
                case S2TStatus.S2Ting:
                    // From the recognition stage on, the background bar is hidden and the
                    // foreground bar spans 552 px.
                    progressBgImg.Width = 0;
                    progressImg.Width = whole - 48;

                    num1Img.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("/Skin/num/blue1.jpg", UriKind.Relative));
                    num2Img.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("/Skin/num/blue2.jpg", UriKind.Relative));
                    num3Img.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("/Skin/num/blue3.jpg", UriKind.Relative));
                    break;
                case S2TStatus.S2Ted:
                    progressBgImg.Width = 0;
                    progressImg.Width = whole - 48;

                    num1Img.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("/Skin/num/blue1.jpg", UriKind.Relative));
                    num2Img.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("/Skin/num/blue2.jpg", UriKind.Relative));
                    num3Img.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("/Skin/num/blue3.jpg", UriKind.Relative));
                    num4Img.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("/Skin/num/blue4.jpg", UriKind.Relative));

                    // The timer is stopped here on success; the null check covers a timer that an
                    // error path already stopped and cleared.
                    if (dispatcherTimer != null)
                    {
                        dispatcherTimer.Stop();
                        dispatcherTimer = null;
                    }

                    // Format "c" is the invariant constant format, so 12 minutes 30 seconds shows
                    // as 00:12:30.
                    msg = string.Format("转写完成  实际转写时间：{0}", _PassedTS.ToString("c"));
                    break;
            }

            msgTb.Text = msg;
            // With times between 0 and 9 the foreground bar shifts from 24 to 51 px, which gives
            // the sliding animation.
            progressImg.Margin = new Thickness(24 + times * 3, 0, 0, 0);
        }

        private void forTranslate()
        {
            // Each stage runs over every entry before the next stage begins; the first false
            // return ends the run with _status left at that stage.
            _status = S2TStatus.ChangeFile;
            for (int i = 0; i < _li.Count; i++)
            {
                if (!ChangeFile(_li.ElementAt(i)))
                {
                    return;
                }
            }
            _status = S2TStatus.LoadingFile;
            for (int i = 0; i < _li.Count; i++)
            {
                if (!upload(_li.ElementAt(i)))
                {
                    return;
                }
            }
            // The grid is rebound after a stage because List raises no change notifications;
            // setting null first forces the rows to be read again.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                dataGrid.ItemsSource = null;
                dataGrid.ItemsSource = _li;
            }), System.Windows.Threading.DispatcherPriority.SystemIdle, null);
            _status = S2TStatus.Loaded;
            for (int i = 0; i < _li.Count; i++)
            {
                if (!sendFile(_li.ElementAt(i)))
                {
                    return;
                }
            }
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                dataGrid.ItemsSource = null;
                dataGrid.ItemsSource = _li;
            }), System.Windows.Threading.DispatcherPriority.SystemIdle, null);

            _status = S2TStatus.S2Ting;
            for (int i = 0; i < _li.Count; i++)
            {
                if (!getResult(_li.ElementAt(i)))
                {
                    return;
                }
            }
            // Uploaded objects are deleted only after every entry's results were fetched.
            for (int i = 0; i < _li.Count; i++)
            {
                deleteOss(_li.ElementAt(i));
            }

            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                dataGrid.ItemsSource = null;
                dataGrid.ItemsSource = _li;
            }), System.Windows.Threading.DispatcherPriority.SystemIdle, null);

            // Setting S2Ted lets the next timer tick draw the finished layout and stop the timer.
            _status = S2TStatus.S2Ted;

        }

        private void deleteOss(VoiceFileInfo voiceFileInfo)
        {
            try
            {
                // ossid holds one object key or several joined by ';'; each is deleted in turn,
                // and the first failure ends the loop and is written only to the console.
                if (string.IsNullOrWhiteSpace(voiceFileInfo.ossid))
                {
                    return;
                }
                string[] keys = voiceFileInfo.ossid.Split(';');
                foreach (var key in keys)
                {
                    DeleteObjectsSample.DeleteObject(key);
                }

            }
            catch (Exception exception)
            {
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    Console.Write(exception.Message);
                }), System.Windows.Threading.DispatcherPriority.SystemIdle, null);
            }
        }
        private bool ChangeFile(VoiceFileInfo voiceFileInfo)
        {
            try
            {
                // Recordings longer than five hours are rejected; the catch below reports it and
                // returns false, which stops forTranslate before any upload.
                if (voiceFileInfo.Len.CompareTo(TimeSpan.FromHours(5)) > 0)
                {
                    voiceFileInfo.Status = "超过5小时";
                    throw new Exception(voiceFileInfo.Status);
                }
                // The telephone model is checked for 8 kHz, 16-bit mono wave and every other model
                // for 16 kHz; only a failed check calls ResamplerOne, otherwise tempPath keeps the
                // original path set at selection.
                if ("nls-service-telephone8khz".Equals(appKeyAli))
                {
                    if (!FFmpegUtil.IsWaveFormat(voiceFileInfo.Path, 8000, 16, 1))
                    {
                        ResamplerOne(voiceFileInfo, 8000);
                    }
                }
                else
                {
                    if (!FFmpegUtil.IsWaveFormat(voiceFileInfo.Path, 16000, 16, 1))
                    {
                        ResamplerOne(voiceFileInfo, 16000);
                    }
                }
            }
            catch (Exception exception)
            {
                // The error path stops the timer so the message below stays on screen instead of
                // being overwritten on the next tick.
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    if (dispatcherTimer != null)
                    {
                        dispatcherTimer.Stop();
                        dispatcherTimer = null;
                    }
                    msgTb.Text = "出错了：" + voiceFileInfo.Name + exception.Message;
                }), System.Windows.Threading.DispatcherPriority.SystemIdle, null);
                return false;
            }
            return true;
        }

        private bool getResult(VoiceFileInfo voiceFileInfo)
        {
            try
            {
                // An empty Taskid means sendFile submitted nothing for this entry; the catch below
                // reports it and returns false, which ends the run at this entry.
                if (string.IsNullOrWhiteSpace(voiceFileInfo.Taskid))
                {
                    throw new Exception("没有生成对应的service任务id");
                }
                List<DataResult> results = new List<DataResult>();
                // The general models use a single task id; the multi-domain and telephone models
                // split Taskid on ';' and append each task's results in upload order, so hour
                // segments stay in sequence.
                if ("通用中文识别模型".Equals(appKeyAli) || "通用英文识别模型".Equals(appKeyAli))
                {
                    results.AddRange(PutObjectSample.getResultDorbeMex(voiceFileInfo.Taskid));
                }
                else if ("nls-service-multi-domain".Equals(appKeyAli) || "nls-service-telephone8khz".Equals(appKeyAli))
                {
                    string[] taskids = voiceFileInfo.Taskid.Split(';');
                    foreach (var id in taskids)
                    {
                        results.AddRange(PutObjectSample.getResult(id));
                    }
                }

                // The trial marker sits at the trimmed length: with Len set to five minutes by
                // upload, Bg and Ed are both 300000 ms.
                if (!Settings.Default.isRegistered)
                {
                    // 未注册 添加试用结束提示
                    DataResult endStr = new DataResult();
                    endStr.Bg = (int)voiceFileInfo.Len.TotalMilliseconds;
                    endStr.Ed = (int)voiceFileInfo.Len.TotalMilliseconds;
                    endStr.Onebest = "-----------未注册版为您试转前5分钟---------";
                    results.Add(endStr);
                }
                // Results are saved against the recording's path; openDocBtn_Click later looks for
                // a document named after that same path.
                UIShell.WpfShellPlugin.OperateSaveFile.saveResult(voiceFileInfo.Path, results, "LFASR_STANDARD_RECORDED_AUDIO");
                voiceFileInfo.Status = "转写完成";
                voiceFileInfo.type = "录音转写2";
                // Date and time text follows the current culture settings.
                voiceFileInfo.operateTime = DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToShortTimeString();
                UIShell.WpfShellPlugin.OperateSaveFile.saveLog(voiceFileInfo);
                string jsonString = JsonConvert.SerializeObject(voiceFileInfo);
                // The entry is logged locally twice, once as an object and once as JSON prefixed
                // with the registration code and time, and the JSON is also sent to the remote log
                // under the tag s2t.
                UIShell.WpfShellPlugin.OperateSaveFile.saveLog(Settings.Default.RegisterCode + "-" + DateTime.Now.ToString() + "-ali" + jsonString);
                DazzleUI2.Demo.log.AlibabaLog.PutData(DazzleUI2.Demo.log.AlibabaLog.Lyzx2, jsonString, "s2t");

            }
            catch (Exception exception)
            {
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    if (dispatcherTimer != null)
                    {
                        dispatcherTimer.Stop();
                        dispatcherTimer = null;
                    }
                    msgTb.Text = "出错了：" + voiceFileInfo.Name + exception.Message;
                }), System.Windows.Threading.DispatcherPriority.SystemIdle, null);
                return false;
            }
            return true;
        }

        private bool sendFile(VoiceFileInfo voiceFileInfo)
        {
            try
            {
                // An entry without object keys counts as success here, leaving Taskid empty so
                // getResult stops the run at that entry.
                if (string.IsNullOrWhiteSpace(voiceFileInfo.ossid))
                {
                    // 还未上传到oss
                    return true;
                }

                if ("通用中文识别模型".Equals(appKeyAli) || "通用英文识别模型".Equals(appKeyAli))
                {
                    // The service fetches audio by URL, so each object key becomes a presigned
                    // URI; the general models also receive the length in whole seconds.
                    var signedUrl = PutObjectSample.PresignedUri(voiceFileInfo.ossid);
                    string taskid = PutObjectSample.sendFileDorbeMex(appKeyAli, signedUrl.AbsoluteUri, (int)voiceFileInfo.Len.TotalSeconds);
                    voiceFileInfo.Taskid = taskid;
                }
                else if ("nls-service-multi-domain".Equals(appKeyAli) || "nls-service-telephone8khz".Equals(appKeyAli))
                {
                    // One task is submitted per hour segment and the ids are joined with ';' in
                    // the same order as the keys, which getResult depends on.
                    string[] keys = voiceFileInfo.ossid.Split(';');
                    List<string> taskids = new List<string>();
                    foreach (var key in keys)
                    {
                        var signedUrl = PutObjectSample.PresignedUri(key);
                        string taskid = PutObjectSample.sendFile(appKeyAli, signedUrl.AbsoluteUri);
                        taskids.Add(taskid);
                    }
                    voiceFileInfo.Taskid = string.Join(";", taskids.ToArray());
                }
                voiceFileInfo.Status = "转写中";
                string jsonString = JsonConvert.SerializeObject(voiceFileInfo);
                UIShell.WpfShellPlugin.OperateSaveFile.saveLog(Settings.Default.RegisterCode + "-" + DateTime.Now.ToString() + "-ali" + jsonString);
            }
            catch (Exception exception)
            {
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    if (dispatcherTimer != null)
                    {
                        dispatcherTimer.Stop();
                        dispatcherTimer = null;
                    }
                    msgTb.Text = "出错了：" + voiceFileInfo.Name + exception.Message;
                }), System.Windows.Threading.DispatcherPriority.SystemIdle, null);
                return false;
            }
            return true;
        }

        string ResamplerOne(VoiceFileInfo vfi, int rate)
        {
            // For a path ending in .mp3 in one of three spellings whose tempPath already passes
            // the wave check, the original path is kept and nothing is converted.
            if (vfi.Path.EndsWith(".mp3") || vfi.Path.EndsWith(".MP3") || vfi.Path.EndsWith(".Mp3"))
            {
                if (FFmpegUtil.IsWaveFormat(vfi.tempPath, rate, 16, 1))
                {
                    vfi.tempPath = vfi.Path;
                    return vfi.tempPath;
                }
            }
            // Otherwise output goes to the relative temp folder as the name minus its extension
            // plus "temp.mp3", so talk.wav becomes temp\talktemp.mp3; a name without a dot makes
            // Substring throw, which ChangeFile catches and reports.
            vfi.tempPath = string.Format("temp\\{0}temp.mp3", vfi.Name.Substring(0, vfi.Name.LastIndexOf('.')));
            FFmpegUtil.Convert(vfi.Path, vfi.tempPath, rate, 16, 1, false);
            return vfi.tempPath;
        }
        private bool upload(VoiceFileInfo voiceFileInfo)
        {
            try
            {
                if ("通用中文识别模型".Equals(appKeyAli) || "通用英文识别模型".Equals(appKeyAli))
                {
                    if (!Settings.Default.isRegistered)
                    {
                        // 未注册 时间限制
                        if (voiceFileInfo.Len.CompareTo(TimeSpan.FromMinutes(5)) > 0)
                        {
                            // Trial mode on the general models cuts out and uploads only the first
                            // five minutes, and Len is set to five minutes so sendFile and
                            // getResult use the trimmed length.
                            TimeSpan ed = TimeSpan.FromMinutes(5);
                            // All parts come from TimeSpan.Zero, so the trial segment is always
                            // written to temp\0-0-0.mp3.
                            string tempSegFilePath = string.Format("temp\\{0}-{1}-{2}.mp3",
                                TimeSpan.Zero.Hours, TimeSpan.Zero.Minutes, TimeSpan.Zero.Seconds);
                            FFmpegUtil.GetSegment(voiceFileInfo.tempPath, tempSegFilePath, TimeSpan.Zero, ed, true);

                            voiceFileInfo.ossid = PutObjectSample.PutObjectWithHeader(tempSegFilePath);
                            voiceFileInfo.Len = TimeSpan.FromMinutes(5);
                        }
                        else
                        {
                            voiceFileInfo.ossid = PutObjectSample.PutObjectWithHeader(voiceFileInfo.tempPath);
                        }
                    }
                    else
                    {
                        voiceFileInfo.ossid = PutObjectSample.PutObjectWithHeader(voiceFileInfo.tempPath);
                    }
                }
                else if ("nls-service-multi-domain".Equals(appKeyAli) || "nls-service-telephone8khz".Equals(appKeyAli))
                {
                    // Segment count is whole hours plus one for any minute or second remainder:
                    // 2:10:00 gives three segments (0–60, 60–120, 120–130 minutes) while exactly
                    // 1:00:00 gives one; the Hours part suffices because ChangeFile rejects
                    // anything over five hours.
                    int hour = voiceFileInfo.Len.Hours;
                    if (voiceFileInfo.Len.Minutes > 0 || voiceFileInfo.Len.Seconds > 0)
                    {
                        hour = hour + 1;
                    }
                    List<string> keys = new List<string>();
                    for (int i = 1; i < hour + 1; i++)
                    {
                        TimeSpan bg = TimeSpan.FromMinutes(60 * (i - 1));
                        TimeSpan ed = TimeSpan.FromMinutes(60 * i);
                        // The last segment ends at the recording length instead of a full hour.
                        if (ed.CompareTo(voiceFileInfo.Len) > 0)
                        {
                            ed = voiceFileInfo.Len;
                        }
                        // For unregistered users each segment end is capped at five minutes and
                        // Len becomes five minutes, which getResult uses for the trial marker.
                        if (!Settings.Default.isRegistered && ed.CompareTo(TimeSpan.FromMinutes(5)) > 0)
                        {
                            // 未注册 时间限制
                            ed = TimeSpan.FromMinutes(5);
                            voiceFileInfo.Len = TimeSpan.FromMinutes(5);
                        }
                        // A segment that would start at or after its end lies past the length to
                        // upload, as every hour after the first does once the trial cut applies.
                        if (bg.CompareTo(ed) >= 0)
                        {
                            break;
                        }
                        // Segment names come from the start offset, so the second hour is written
                        // to temp\1-0-0.mp3; each entry reuses these names, and each segment is
                        // uploaded before the next one is written.
                        string tempSegFilePath = string.Format("temp\\{0}-{1}-{2}.mp3", bg.Hours, bg.Minutes, bg.Seconds);
                        FFmpegUtil.GetSegment(voiceFileInfo.tempPath, tempSegFilePath, bg, ed, true);

                        keys.Add(PutObjectSample.PutObjectWithHeader(tempSegFilePath));
                    }

                    // Keys are joined with ';' in segment order; sendFile and deleteOss split on
                    // the same separator.
                    voiceFileInfo.ossid = string.Join(";", keys.ToArray());
                }

                voiceFileInfo.Status = "加载完成";
                string jsonString = JsonConvert.SerializeObject(voiceFileInfo);
                UIShell.WpfShellPlugin.OperateSaveFile.saveLog(Settings.Default.RegisterCode + "-" + DateTime.Now.ToString() + "-ali" + jsonString);

            }
            catch (Exception exception)
            {
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    if (dispatcherTimer != null)
                    {
                        dispatcherTimer.Stop();
                        dispatcherTimer = null;
                    }
                    msgTb.Text = "出错了：" + voiceFileInfo.Name + exception.Message;
                }), System.Windows.Threading.DispatcherPriority.SystemIdle, null);
                return false;
            }
            return true;
        }

        private void chooseFileBtn_Click(object sender, RoutedEventArgs e)
        {
            string[] files = CommonTools.chooseFile(null);
            // A null result from chooseFile leaves the current list and grid as they were.
            if (files == null)
            {
                return;
            }
            // More than ten files are refused before the list is touched.
            if (files.Length > 10)
            {
                MessageBox.Show("一次最大能选择10个文件");
                return;
            }
            if (!Settings.Default.isRegistered && files.Count() > 1)
            {
                _li.Clear();
                MessageBox.Show("未注册版一次只能选择一个文件");
                return;
            }
            if (!Settings.Default.isRegistered && Settings.Default.s2tNum > 6)
            {
                _li.Clear();
                MessageBox.Show("未注册版最多只能试用7次");
                return;
            }
            try
            {
                // The list and estimate are reset before durations are read; if a read throws,
                // entries added before it stay in _li but the grid is not rebound.
                _li.Clear();
                _needTS = TimeSpan.Zero;
                foreach (var file in files)
                {
                    VoiceFileInfo vfi = new VoiceFileInfo();
                    vfi.Path = file;
                    vfi.Status = "新添加";
                    vfi.Len = FFmpegUtil.GetVideoDuration(file);
                    // Name is everything after the last backslash, so C:\rec\talk.wav gives
                    // talk.wav.
                    vfi.Name = vfi.Path.Substring(vfi.Path.LastIndexOf("\\") + 1);
                    // tempPath starts as the original file and is replaced only when ResamplerOne
                    // converts it.
                    vfi.tempPath = vfi.Path;
                    vfi.tempLen = vfi.Len;
                    _li.Add(vfi);
                    _needTS = _needTS.Add(vfi.Len);
                }

                // The estimate is the summed length divided by six, so recordings of 30 and 90
                // minutes give 00:20:00.
                _needTS = TimeSpan.FromSeconds(_needTS.TotalSeconds / 6);
                this._status = S2TStatus.Init;
                this._PassedTS = TimeSpan.Zero;
                // Draws the Init layout with gray step images and an empty foreground bar, then
                // hides the panel until a run starts.
                this.DoShowProgress(0);
                this.progressGrid.Visibility = Visibility.Collapsed;
            }
            catch (Exception exc)
            {
                // A duration that cannot be read is treated as an unsupported file; failure to
                // open the help page is ignored.
                MessageBox.Show(string.Format(@"Not a supported input file ({0})", exc.Message));
                try
                {
                    Process.Start("https://www.s2t-help.example/notsupport.html");
                }
                catch (Exception)
                {
                }
                return;
            }

            dataGrid.ItemsSource = null;
            dataGrid.ItemsSource = _li;
        }

        private void openFolderBtn_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The folder of the first listed recording is opened in the shell; errors go only
                // to the console.
                if (dataGrid.HasItems)
                {
                    FileInfo fi = new FileInfo(((VoiceFileInfo)dataGrid.Items.GetItemAt(0)).Path);
                    Process.Start(fi.DirectoryName);
                }
                else
                {
                    MessageBox.Show("没有转写文件");
                }

            }
            catch (Exception exception)
            {
                Console.WriteLine(exception.Message);
            }
        }

        private void playBtn_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // With nothing selected the first row is selected and used; on an empty grid the
                // entry stays null and the resulting exception is only written to the console.
                VoiceFileInfo vfi = (VoiceFileInfo)(dataGrid.SelectedItem);
                if (vfi == null)
                {
                    dataGrid.SelectedIndex = 0;
                    vfi = (VoiceFileInfo)(dataGrid.SelectedItem);
                }

                // Process.Start with a file path opens it in the program associated with its type.
                Process.Start(vfi.Path);
            }
            catch (Exception exception)
            {
                Console.WriteLine(exception.Message);
            }
        }

        private void openDocBtn_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                VoiceFileInfo vfi = (VoiceFileInfo)(dataGrid.SelectedItem);
                if (vfi == null)
                {
                    dataGrid.SelectedIndex = 0;
                    vfi = (VoiceFileInfo)(dataGrid.SelectedItem);
                }


                // The transcript is looked up beside the recording by appending "-文稿-转写结果.doc" to
                // its full path.
                var fileName = vfi.Path + "-文稿-转写结果.doc";
                if (File.Exists(fileName))
                {
                    Process.Start(fileName);
                }
                else
                {
                    MessageBox.Show("不存在该语音文件对应的转写结果");
                }

            }
            catch (Exception exception)
            {
                Console.WriteLine(exception.Message);
            }
        }

        private void editBtn_Click(object sender, RoutedEventArgs e)
        {
            try
            {

                VoiceFileInfo vfi = (VoiceFileInfo)(dataGrid.SelectedItem);
                if (vfi == null)
                {
                    dataGrid.SelectedIndex = 0;
                    vfi = (VoiceFileInfo)(dataGrid.SelectedItem);
                }
                // The second check covers an empty grid, where selecting row 0 still leaves
                // nothing selected.
                if (vfi == null)
                {
                    MessageBox.Show("没有录音文件");
                    return;
                }
                // The edit window is modal and works on the same entry object held in _li; any
                // exception it raises is swallowed.
                EditWindow editWindow = new EditWindow(vfi);
                editWindow.ShowDialog();
            }
            catch (Exception)
            {
            }
        }
    }
}
