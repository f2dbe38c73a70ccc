/*
 * Lets the user pick audio files, checks the pick against the registration limits and the
 * account's remaining seconds, then on a background thread prepares, sends and fetches a result
 * for each file through LfasrSDKUtil. chooseFile fills VoiceFiles and the duration fields, so a
 * pick must come before translate. The background order is fixed: TransferFormat sets every file's
 * tempPath, then all files are sent, then all results are fetched. The two commands' IsEnabled
 * flags are the shared gate that stops a new pick or a second run from starting while one is in
 * progress.
 */
using DazzleUI2.Demo.pages.ViewModel;
using DazzleUI2.Demo.Properties;
using DazzleUI2.Demo.util;
using DazzleUI2.Demo.ifly;
using Microsoft.Win32;


using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Collections.ObjectModel;

using DazzleUI2.Demo.pages;
using System.Diagnostics;
using DazzleUI2.Demo.alibaba.api;
using Newtonsoft.Json;

namespace DazzleUI2.Demo.Model
{
    class Cn
    {
        public St st { get; set; }

        public string result { get; set; }
    }

    class JSZXViewModel : ViewModelBase, IDisposable
    {
        #region Property
        public List<string> Languages { get; private set; }
      
        /// <summary>
        /// Default is the same string as the first entry added to Languages, so the initial
        /// selection matches a list item.
        /// </summary>
        private string selectedLanguage = "中文普通话";
        private bool distinguishSpeaker = false;
        private bool retentiveModalWords = true;
        private string keywords = string.Empty;
      
        public ObservableCollection<VoiceFileInfo> VoiceFiles { get; set; }

        /// <summary>
        /// Total selected duration in whole seconds; the cast drops any fraction, e.g. 90.7 s
        /// becomes 90.
        /// </summary>
        int _seconds = 0;
        /// <summary>
        /// First the sum of all file durations, then replaced by one fifth of that sum once the
        /// time check passes; 1500 s total becomes 300 s.
        /// </summary>
        TimeSpan _needTS = TimeSpan.Zero; 
        TimeSpan _PassedTS = TimeSpan.Zero;
        /// <summary>
        /// Set to Init after a successful pick and back to LoadingFile when a run starts.
        /// </summary>
        S2TStatus _status = S2TStatus.LoadingFile;
        public DelegateCommand SaveCommand { get; private set; }
        public DelegateCommand ChooseFileCommand { get; private set; }
        public DelegateCommand TranslateCommand { get; private set; }

        #endregion

        #region Command
        public JSZXViewModel()
        {
            this.SaveCommand = new DelegateCommand(save);
            this.ChooseFileCommand = new DelegateCommand(chooseFile);
            this.TranslateCommand = new DelegateCommand(translate);
            Languages = new List<string>();
          
            Languages.Add("中文普通话");
            Languages.Add("英语");
            Languages.Add("日语");
            Languages.Add("韩语");
          

          
            this.VoiceFiles = new System.Collections.ObjectModel.ObservableCollection<VoiceFileInfo>();
        }

        /// <summary>
        /// Guards run in order: an empty list, more than one file when unregistered, then the usage
        /// count. The count allows s2tNum values 0 to 6, so seven runs, and this last guard also
        /// empties the list.
        /// </summary>
        private void translate()
        {
            if (VoiceFiles.Count < 1)
            {
                MessageBox.Show("请选择需要转写的文件");
                return;
            }
            if (!Settings.Default.isRegistered && VoiceFiles.Count() > 1)
            {
                MessageBox.Show("未注册版一次只能选择一个文件");
                return;
            }
            if (!Settings.Default.isRegistered && Settings.Default.s2tNum > 6)
            {
                VoiceFiles.Clear();

                MessageBox.Show("未注册版最多只能试用7次");
                return;
            }
          
            // Both commands stay disabled until the finally block below turns them back on, so
            // neither can start again mid-run.
            this.ChooseFileCommand.IsEnabled = false;
            this.TranslateCommand.IsEnabled = false;
            _status = S2TStatus.LoadingFile;
            Action action = new Action(() =>
            {
                try
                {
                    TransferFormat();
                    //1、发送
                    SendS2t();
                    //2、查询结果
                    GetResult();
                }
                finally
                {
                    // Finished or failed, both commands come back on the UI thread.
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        this.ChooseFileCommand.IsEnabled = true;
                        this.TranslateCommand.IsEnabled = true;
                    }));
                }
            });
            // Runs the work on a thread-pool thread so the UI stays responsive.
            action.BeginInvoke(null, null);  //异步执行
        }

        private void GetResult()
        {
            foreach (VoiceFileInfo vfi in VoiceFiles)
            {
                LfasrSDKUtil.GetS2TResult(vfi, true);
            }
        }

        private void SendS2t()
        {
            foreach (VoiceFileInfo vfi in VoiceFiles)
            {
                LfasrSDKUtil.SendS2T(vfi, null);
            }
        }

        /// <summary>
        /// 音频格式转为科大讯飞支持的格式
        /// </summary>
        private void TransferFormat()
        {
            foreach (VoiceFileInfo vfi in VoiceFiles)
            {
                // Resetting to Path on every run ensures a converted path from an earlier run does
                // not carry over to a file that needs no conversion.
                vfi.tempPath = vfi.Path;
                if (notSupported(vfi))
                {
                    DoTransferFormat(vfi);
                }
            }
        }
        /// <summary>
        /// 是否支持，注意格式流和后缀没对应
        /// </summary>
        /// <param name="vfi"></param>
        /// <returns></returns>
        private bool notSupported(VoiceFileInfo vfi)
        {
            // Lowercasing makes the check case-insensitive, so "A.WAV" is accepted. Only the
            // name's ending is checked.
            string path = vfi.Path.ToLower();
            if (path.EndsWith(".wav") || path.EndsWith(".flac") || path.EndsWith("mp3") || path.EndsWith(".opus") || path.EndsWith(".m4a"))
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// 其余格式全都转为mp3
        /// </summary>
        /// <param name="vfi"></param>
        private void DoTransferFormat(VoiceFileInfo vfi)
        {
            // For Name "talk.ogg" this gives "temp\talktemp.mp3", a path relative to the current
            // directory. A Name with no dot makes LastIndexOf return -1, and Substring then throws
            // ArgumentOutOfRangeException.
            vfi.tempPath = string.Format("temp\\{0}temp.mp3", vfi.Name.Substring(0, vfi.Name.LastIndexOf('.')));
            FFmpegUtil.Convert(vfi.Path, vfi.tempPath, 16000, 16, 1, false);
        }

        // 选择文件
        private void chooseFile()
        {
            try
            {
                // A null result ends the pick and leaves the current list unchanged.
                string[] result = WpfSplit.CommonTools.chooseFile(null);
                if (result == null)
                {
                    return;
                }
                // On each rejection below, the existing list is kept but translating is disabled
                // until a valid pick is made.
                if (!Settings.Default.isRegistered && result.Count()> 1)
                {
                    this.TranslateCommand.IsEnabled = false;
                    MessageBox.Show("未注册版一次只能选择一个文件");
                    return;
                }
                if (!Settings.Default.isRegistered && Settings.Default.s2tNum > 6)
                {
                    this.TranslateCommand.IsEnabled = false;
                    MessageBox.Show("未注册版最多只能试用7次");
                    return;
                }
                // This cap affects registered users, because unregistered ones are already limited
                // to one file.
                if (result.Count() > 100)
                {
                    this.TranslateCommand.IsEnabled = false;
                    MessageBox.Show("每次最多选择100个文件");
                    return;
                }
                this.ChooseFileCommand.IsEnabled = false;
                // The list and total are cleared so that the time check covers only this pick.
                VoiceFiles.Clear();
                _needTS = TimeSpan.Zero;
                foreach (string filename in result)
                {
                    VoiceFileInfo vfi = new VoiceFileInfo();
                    vfi.Path = filename;
                    vfi.Status = "新添加";
                    vfi.Len = FFmpegUtil.GetVideoDuration(filename);

                    // The text after the last backslash; with no backslash LastIndexOf gives -1,
                    // so the whole path is used.
                    vfi.Name = vfi.Path.Substring(vfi.Path.LastIndexOf("\\") + 1);
                    vfi.tempPath = vfi.Path;
                    vfi.tempLen = vfi.Len;
                    VoiceFiles.Add(vfi);
                    _needTS = _needTS.Add(vfi.Len);
                }
                // This also returns false when the account query fails, so a network error shows
                // the same insufficient-time message.
                if (!IsHaveEnoughTime(_needTS))
                {
                    this.ChooseFileCommand.IsEnabled = true;
                    this.TranslateCommand.IsEnabled = false;

                    MessageBox.Show("剩余时长不足，请先充值");
                    return;
                }
           
                // Example: three files totalling 1500 s set _seconds to 1500 and _needTS to 300 s.
                _seconds = (int)_needTS.TotalSeconds;
                _needTS = TimeSpan.FromSeconds(_needTS.TotalSeconds / 5);

                _status = S2TStatus.Init;
                _PassedTS = TimeSpan.Zero;
                this.ChooseFileCommand.IsEnabled = true;
                this.TranslateCommand.IsEnabled = true;
            }
            catch (Exception ex)
            {
                // Any failure while loading lands here, including reading a duration. Choosing
                // is enabled again so that another pick can be made.
                this.ChooseFileCommand.IsEnabled = true;
                MessageBox.Show(string.Format("Not a supported input file ({0})", ex.Message));
                try
                {
                     // Failure to open the page is ignored so that it cannot hide the message
                     // already shown.
                     Process.Start("https://www.vendor.example/notsupport.html");
                }
                catch (Exception)
                {
                 
                }
            }
        }

        public void save()
        {
            // The bools print as "True"/"False", so the defaults show "TrueFalse" followed by the
            // empty keywords and the language.
            MessageBox.Show(retentiveModalWords.ToString() + distinguishSpeaker.ToString() + keywords + selectedLanguage);
        }

        #endregion

       

        #region Notify
            
          
        /// <summary>
        /// Like the three properties below, PropertyChanged is raised only when the value actually
        /// changes.
        /// </summary>
        public string SelectedLanguage
        {
            get { return selectedLanguage; }
            set
            {
                if (selectedLanguage != value)
                {
                    selectedLanguage = value;
                    this.OnPropertyChanged("SelectedLanguage");
                }
            }
        }

        public bool DistinguishSpeaker
        {
            get { return distinguishSpeaker; }
            set
            {
                if (distinguishSpeaker != value)
                {
                    distinguishSpeaker = value;
                    this.OnPropertyChanged("DistinguishSpeaker");
                }
            }
        }

        public bool RetentiveModalWords
        {
            get { return retentiveModalWords; }
            set
            {
                if (retentiveModalWords != value)
                {
                    retentiveModalWords= value;
                    this.OnPropertyChanged("RetentiveModalWords");

                }
            }
        }

        public string Keywords
        {
            get { return keywords; }
            set
            {
                if (keywords != value)
                {
                    keywords = value;
                    this.OnPropertyChanged("Keywords");
                }
            }
        }

        #endregion
        #region Method
        /// <summary>
        /// Holds nothing to release.
        /// </summary>
        public void Dispose()
        {
        }

        /// <summary>
        /// 检测是否满足剩余时间
        /// </summary>
        /// <param name="time"></param>
        /// <returns></returns>
        private bool IsHaveEnoughTime(TimeSpan time)
        {
            // Any failure (network, missing keys, bad number) is caught and treated as not enough
            // time.
            try
            {
                string serviceName = "/xfYun/getTime";
                Dictionary<string, string> dParams = new Dictionary<string, string>();
                dParams.Add("registerCode", Settings.Default.RegisterCode);
                string result = ApiUtil.get(serviceName, dParams);

                // Expects the reply to contain "seconds":N followed directly by ,"secretKey".
                // Skipping 9 characters passes the key, its closing quote and the colon. Taking 11
                // less than the gap stops before the comma and quote. In
                // {"seconds":3600,"secretKey":...} the indexes are 2 and 17, giving Substring(11,
                // 4) = "3600".
                int startIndex = result.IndexOf("seconds");
                int endIndex = result.IndexOf("secretKey");
                TimeSpan ts = TimeSpan.FromSeconds(int.Parse(result.Substring(startIndex + 9, endIndex - startIndex - 11)));

                // Equal durations pass; only a need greater than the balance fails.
                if (time.CompareTo(ts) > 0)
                {
                    return false;  //需要的时间大于账户拥有的时间
                }
                return true;
            }
            catch (Exception ie)
            {
                Console.WriteLine(ie.Message);
                return false;
            }
        }

        #endregion
    }
}
